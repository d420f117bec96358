/*
 * Contract a filter must meet for the manager to store it under a per-user key and track unsaved
 * changes.
 */
namespace BRILATIA.Framework.Perfil.Filtros.Interfaces
{
    public interface IFiltroAutoguardable
    {
        int UsuarioId { get; set; }

        string FiltroPerfilClave { get; }

        void Reset();

        string Hash { get; }
        string HashAnterior { get; set; }

        void SetHash();

        bool EstaActualizado { get; }
    }
}

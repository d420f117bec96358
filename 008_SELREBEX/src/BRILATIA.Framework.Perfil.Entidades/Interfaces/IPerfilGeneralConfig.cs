/*
 * Declares one settable connection string that configuration consumers read.
 */
namespace BRILATIA.Framework.Perfil.Entidades.Interfaces
{
    public interface IPerfilGeneralConfig
    {
        string ConnectionString { get; set; }
    }
}

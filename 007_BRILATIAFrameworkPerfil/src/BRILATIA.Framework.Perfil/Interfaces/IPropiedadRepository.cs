/*
 * Declares creation, lookup by name and get-or-create by name for properties, each yielding a
 * single Propiedad.
 */
using BRILATIA.Framework.Perfil.Entidades;
using System.Threading.Tasks;

namespace BRILATIA.Framework.Perfil.Interfaces
{
    public interface IPropiedadRepository
    {
        Task<Propiedad> CrearAsync(Propiedad usuarioPropiedad);
        Task<Propiedad> CrearAsync(string nombrePropiedad);
        Task<Propiedad> ObtenerAsync(string nombrePropiedad);
        Task<Propiedad> ObtenerOCrearAsync(string nombrePropiedad);
    }
}

/*
 * Filter type lookup. Habilitado and SePuedeGenerarInstancias are ints here, unlike the bool
 * Habilitado in NotificacionFiltroDto.
 */
namespace BRILATIA.Melvanix.Core.Entities
{
    public class NotificacionFiltroTipoDto
    {


        public int NotificacionFiltroTipoId { get; set; }
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        public string Clave { get; set; }
        public int Habilitado { get; set; }
        public int SePuedeGenerarInstancias { get; set; }
    }
}

/*
 * Plain lookup record of an action type: id, name, description and key, with no behavior.
 */
namespace BRILATIA.Melvanix.Core.Entities
{
    public class NotificacionAccionTipo
    {
        public int NotificacionAccionTipoId { get; set; }
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        public string Clave { get; set; }
    }
}

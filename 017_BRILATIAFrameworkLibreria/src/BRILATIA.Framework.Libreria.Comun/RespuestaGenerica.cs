/*
 * Response with a success flag, a message and an optional long id.
 */
namespace BRILATIA.Framework.Libreria.Comun
{
    public class RespuestaGenerica
    {
        public long? Id { get; set; }

        public bool Exito { get; set; }

        public string Mensaje { get; set; }
    }
}

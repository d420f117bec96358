/*
 * Records whether a user is enabled and when that state last changed.
 */
using System;

namespace BRILATIA.Framework.Membresia.Entidades
{
    public class UsuarioEstado
    {
        public int MembresiaUsuarioEstadoId { get; set; }
        public int UsuarioId { get; set; }
        public bool Habilitado { get; set; }
        public DateTime FechaUltimaModificacion { get; set; }

        /// <summary>
        /// Returns true exactly when Habilitado is false.
        /// </summary>
        public bool EstaDadoDeBaja() {
            return !Habilitado;
        }
    }
}

/*
 * Holds a user id, an email and an optional recovery date.
 */
using System;

namespace BRILATIA.Framework.Membresia.Entidades
{
    public class UsuarioVerificarEmail
    {
        public int UsuarioId { get; set; }

        public DateTime? RecuperarFecha { get; set; }
        public string Email { get; set; }

    }
}

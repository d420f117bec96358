/*
 * Client record that combines identity, document, mobile phone and user-account data. A
 * completeness check and display strings are derived from these fields on each read.
 */
using System;

namespace RennoVik.Core.Entities.Usuario
{
    /// <summary>
    /// Representa el valor asociado a un cliente.
    /// </summary>
    public class Client
    {
        public int ClienteId { get; set; }
        public string NroDocumento { get; set; }
        public int SexoId { get; set; }
        public string Sexo { get; set; }
        public string TipoDocumento { get; set; }
        public string MovilCodigoArea { get; set; }
        public string MovilNumero { get; set; }
        public int UsuarioId { get; set; }
        public string Nombre { get; set; }
        public string Apellido { get; set; }
        public DateTime? FechaUltimaActividad { get; set; }
        public string Email { get; set; }
        public DateTime FechaCreacion { get; set; }
        public DateTime FechaUltimoLogin { get; set; }
        public bool Bloqueado { get; set; }
        public int UnidadesCantidad { get; set; }
        /// <summary>
        /// True only when name, surname, email, area code and mobile number are all non-empty; the
        /// document number is not checked.
        /// </summary>
        public bool EstaCompleto => !string.IsNullOrEmpty(Nombre)
                                && !string.IsNullOrEmpty(Apellido)
                                && !string.IsNullOrEmpty(Email)
                                && !string.IsNullOrEmpty(MovilCodigoArea)
                                && !string.IsNullOrEmpty(MovilNumero);
        /// <summary>
        /// A null part becomes empty, so a missing surname leaves a trailing space, e.g. Ana plus a
        /// null surname gives "Ana ".
        /// </summary>
        public string NombreCompleto => $"{Nombre} {Apellido}";
        /// <summary>
        /// Puts a space between area code and number, e.g. 351 and 5551234 give 351 5551234.
        /// </summary>
        public string TelefonoCompleto => $"{MovilCodigoArea} {MovilNumero}";
    }
}

/*
 * View model for creating or editing a user, extending Usuario with password fields, an enabled
 * flag, an expiry date and display and validation attributes. One constructor copies from an
 * existing Usuario. UsuarioArmar copies back into a fresh Usuario with a new membership, and
 * Validate checks the field used as the login name.
 */
using BRILATIA.Framework.Membresia.Entidades.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace BRILATIA.Framework.Membresia.Entidades.ViewModels
{
    public class UsuarioVm : Usuario
    {
        [DataType(DataType.Password)]
        [DisplayName("Contraseña")]
        public string Password { get; set; }

        [DataType(DataType.Password)]
        [DisplayName("Reingrese la contraseña")]
        [System.ComponentModel.DataAnnotations.Compare("Password", ErrorMessage = ("La contraseña y la confirmación de la contraseña no son iguales"))]
        public string PasswordRepetir { get; set; }

        [DisplayName("Habilitado")]
        public bool Habilitado { get; set; }

        [DisplayName("Nombre de usuario")]
        public string NombreUsuario { get; set; }

        [DisplayName("Dirección de correo electrónico")]
        [Required(ErrorMessage = ("Debe ingresar una dirección de correo electrónico valida"))]
        [EmailAddress(ErrorMessage = ("Ingrese una dirección de correo electrónico válida"))]
        public string Email { get;set;}

        [DisplayName("Es Temporal")]
        public bool EsTemporal { get; set; }

        [UIHint("Date")]
        [Display(Name = "Fecha de Caducidad")]
        public DateTime? FechaCaducidad { get; set; }

        public IMembresia Membresia { get; set; }
        
        /// <summary>
        /// Crea la instancia y la inicializa.
        /// </summary>
        public UsuarioVm()
        { 
            // Gives the form a fresh membership object so that Membresia is not null when it is
            // bound.
            Membresia = new Membresia();
        }

        /// <summary>
        /// Crea el objeto UsuarioVM a partir de un usuario
        /// </summary>
        /// <param name="usuario">El usuario original</param>
        public UsuarioVm(Usuario usuario)
        {
            // usuario must not be null, because its members are read without a check. This
            // constructor does not run the default one, so Membresia ends up as whatever usuario
            // holds, which may be null.
            this.NombreUsuario = usuario.NombreUsuario;
            this.UsuarioId = usuario.UsuarioId;
            this.Nombre = usuario.Nombre;
            this.Apellido = usuario.Apellido;
            this.Email = usuario.Email;

            // Habilitado and FechaCaducidad keep false and null when the user has no membership.
            if (usuario.Membresia != null)
            {
                this.Habilitado = usuario.Membresia.Habilitado;
                this.FechaCaducidad = usuario.Membresia.FechaCaducidad;
            }


            // The same IMembresia reference is shared, so changes made through the view model
            // reach the source user's membership.
            Membresia = usuario.Membresia;
        }

        internal Usuario UsuarioArmar()
        {
            // Only names, email and three membership values are carried over. Other members such
            // as UsuarioId and Permisos keep their defaults, 0 and null.
            Usuario ret = new Usuario();
            ret.NombreUsuario = this.NombreUsuario;
            ret.Nombre = this.Nombre;
            ret.Apellido = this.Apellido;
            ret.Email = this.Email;
            ret.Membresia = new Membresia();
            ret.Membresia.Habilitado = this.Habilitado;
            // Bloqueado is copied only when a membership exists; otherwise it keeps its default of
            // false.
            if (this.Membresia != null)
                ret.Membresia.Bloqueado = this.Membresia.Bloqueado;

            ret.Membresia.FechaCaducidad = this.FechaCaducidad;

            return ret;
        }

        #region Validacion
        /// <summary>Es para saber si el email se usa como usuario</summary>
        protected bool EmailComoNombreUsuario 
        { 
            get { return true; } 
        }

        /// <summary>
        /// Realza las validaciones del objeto
        /// </summary>
        /// <param name="validationContext">El contexto de la validaciíon</param>
        /// <returns>El enumerable de las validaciones</returns>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // EmailComoNombreUsuario returns true, so only the else branch runs. A null or empty
            // Email yields one result tied to the Email member, and any other value gives an empty
            // sequence, which is produced lazily as it is enumerated.
            if (!EmailComoNombreUsuario)
            {
                if (string.IsNullOrEmpty(NombreUsuario))
                {
                    yield return new ValidationResult("Debe ingresar un nombre de usuario asda sdasd", new[] { "NombreUsuario" });
                }
            }
            else
            {
                if (string.IsNullOrEmpty(Email))
                {
                    yield return new ValidationResult("Debe ingresar un email", new[] { "Email" });
                }
            }

        }
        #endregion
    }
    
}

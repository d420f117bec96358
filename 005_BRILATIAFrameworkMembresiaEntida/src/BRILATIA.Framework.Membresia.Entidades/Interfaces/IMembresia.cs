using System;

namespace BRILATIA.Framework.Membresia.Entidades.Interfaces
{
    /// <summary>
    /// Credential and account state of one user; Salt and Password are held as byte arrays rather
    /// than text.
    /// </summary>
    public interface IMembresia
    {

        /// <summary>
        /// El Id del usuario
        /// </summary>
        int UsuarioId { get; set; }
        /// <summary>
        /// El salt usado para el password
        /// </summary>
        byte[] Salt { get; set; }
        /// <summary>
        /// El pasword del usuario
        /// </summary>
        byte[] Password { get; set; }
        /// <summary>
        /// Saber si el usuario ha sido verificado
        /// </summary>
        bool Verificado { get; set; }
        /// <summary>
        /// El token usado para verificar el usuario.
        /// </summary>
        Guid? Verificador { get; set; }
        /// <summary>
        /// La fecha de caducidad de la membresia del usuario
        /// </summary>
        DateTime? FechaCaducidad { get; set; }
        /// <summary>
        /// La fecha en que se crea el usuario
        /// </summary>
        DateTime FechaCreacion { get; set; }
        /// <summary>
        /// La última vez que el usuario se logueo.
        /// </summary>
        DateTime FechaUltimoLogin { get; set; }
        /// <summary>
        /// Saber si el usuario esta habilitador.
        /// </summary>
        bool Habilitado { get; set; }
        /// <summary>
        /// Saber si el usuario esta bloqueado.
        /// </summary>
        bool Bloqueado { get; set; }
        /// <summary>
        /// Saber si el usuario debe cambiar el password.
        /// </summary>
        bool SolicitarCambioPassword { get; set; }
        /// <summary>
        /// La pregunta secreta del usuario.
        /// </summary>
        string PreguntaSecreta { get; set; }
        /// <summary>
        /// La respuesta a la pregunta secreta.
        /// </summary>
        string PreguntaSecretaRespuesta { get; set; }
        /// <summary>
        /// El numero de intentos fallidos de login en la ventana de tiempo.
        /// </summary>
        int IntentoFallidoLoginCantidad { get; set; }
        /// <summary>
        /// Start of the window in which IntentoFallidoLoginCantidad failures are counted.
        /// </summary>
        DateTime IntentoFallidoLoginVentana { get; set; }
        /// <summary>
        /// Failed secret-question attempts, counted within IntentoFallidoPreguntaVentana in the
        /// same way as login failures.
        /// </summary>
        int IntentoFallidoPreguntaCantidad { get; set; }
        DateTime IntentoFallidoPreguntaVentana { get; set; }
        string RecuperarToken { get; set; }
        DateTime? RecuperarFecha { get; set; }
        /// <summary>
        /// Both nullable, so a record with no recorded modification can leave date and user empty.
        /// </summary>
        DateTime? FechaUltimaModificacion { get; set; }
        int? UsuarioIdUltimaModificacion { get; set; }

        void Armar();
    }
}

/*
 * Input model for creating a notification filter. Data-annotation attributes feed annotation
 * validation, and IsValid adds a much narrower check that callers can run on their own.
 */
using RennoVik.Core.Entities.Notification.Enums;
using System;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;

namespace RennoVik.Core.Entities.Notification
{
    public class FilterCreate
    {
        [Required(ErrorMessage = "El Título es requerido.")]
        public string Title { get; set; }

        /// <summary>
        /// FilterTypeId is a non-nullable enum, so [Required] never fails for it; an unset value is
        /// simply the enum's default.
        /// </summary>
        [Required(ErrorMessage = "El tipo de filtro es requerido.")]
        public NotificationFilterTypeEnum FilterTypeId { get; set; }

        /// <summary>
        /// RequiredAttribute rejects only null here, so an empty DateTime?[] passes. DateDesde and
        /// DateHasta carry no validation.
        /// </summary>
        [Required(ErrorMessage = "La fecha es requerida.")]
        public DateTime?[] Date { get; set; }
        public DateTime? DateDesde { get; set; }
        public DateTime? DateHasta { get; set; }
        public string NameParameter { get; set; }
        public Dictionary<string, object> Parameters { get; set; } = new Dictionary<string, object>();

        #region Notificaciones con filtro particular

        [Required(ErrorMessage = "El tipo de filtro es requerido.")]
        public int NotificacionFiltroTipoId { get; set; }
        public string Descripcion { get; set; }
        [Required(ErrorMessage = "La lista de emails es requerida.")]
        public string UsuarioParticulares { get; set; }

        [Required(ErrorMessage = "La lista de unidades es requerida.")]
        public string UnidadesAsociadas { get; set; }

        [Required(ErrorMessage = "Tipo de periodicidad es requerido.")]
        public int? TipoPeriodicidad { get; set; }

        [Required(ErrorMessage = "El tiempo de periodicidad es requerido.")]
        public int? TiempoPeriodicidad { get; set; }

        [Required(ErrorMessage = "Login es requerido.")]
        public int? LoginEnSistema { get; set; }
        public int? TipoAppId { get; set; }
        public string TipoAppDescripcion { get; set; }

        #endregion

        /// <summary>
        /// Checks only Title and NotificacionFiltroTipoId; every other [Required] rule is enforced
        /// only by annotation validation. Example: Title "Promo" with NotificacionFiltroTipoId 0
        /// gives false, while Title "Promo" with 3 gives true even if UsuarioParticulares is null.
        /// </summary>
        public bool IsValid()
        {
            if (string.IsNullOrEmpty(Title)
                || NotificacionFiltroTipoId <= 0)
            {
                return false;
            }
            return true;
        }
    }
}

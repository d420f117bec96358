/*
 * Search filter for notifications with an optional state type and a date range, on the same
 * self-saving filter base. The constructor sets the default sort by last state change, newest
 * first. Reset restores the base state before clearing this class's own criteria. Hash, SetHash
 * and EstaActualizado hand this instance to the base helpers, and the explicit
 * IFiltroAutoguardable members forward to the inherited UsuarioId and HashAnterior.
 */
using BRILATIA.Framework.Perfil.Filtros.Entidades;
using BRILATIA.Framework.Perfil.Filtros.Interfaces;
using System;
using System.Text.Json.Serialization;


namespace BRILATIA.Melvanix.Core.Entities.Filters
{
    public class NotificacionFilter : FiltroAutoguardable<NotificacionFilter>, IFiltroAutoguardable
    {
        /// <summary>
        /// Reset does not clear this, unlike the three criteria below, so a reset keeps the filter
        /// id.
        /// </summary>
        public int NotificacionFiltroId { get; set; }
        public int? NotificacionEstadoTipoId { get; set; }
        public DateTime? FechaDesde { get; set; }
        public DateTime? FechaHasta { get; set; }

        public NotificacionFilter()
        {
            ColumnaAOrdenar = "NOTIFICACIONESTADOFECHAULTIMAMODIFICACION DESC";
        }

        public override void Reset()
        {
            base.Reset();
            NotificacionEstadoTipoId = null;
            FechaDesde = null;
            FechaHasta = null;
        }

        [JsonIgnore]
        public virtual string FiltroPerfilClave
        {
            get
            {
                throw new System.NotImplementedException("Se debe implementar FiltroPerfilClave");
            }
        }

        [JsonIgnore]
        public string Hash
        {
            get
            {
                return HashInternal(this);
            }
        }

        public void SetHash()
        {
            SetHashInternal(this);
        }

        [JsonIgnore]
        public bool EstaActualizado
        {
            get
            {
                return EstaActualizadoInternal(this);
            }
        }

        /// <summary>
        /// Explicit implementation: it is reachable only through the interface, and it reads and
        /// writes the inherited UsuarioId.
        /// </summary>
        int IFiltroAutoguardable.UsuarioId
        {
            get
            {
                return UsuarioId;
            }
            set
            {
                UsuarioId = value;
            }
        }

        string IFiltroAutoguardable.HashAnterior
        {
            get
            {
                return HashAnterior;
            }
            set
            {
                HashAnterior = value;
            }
        }
    }
}

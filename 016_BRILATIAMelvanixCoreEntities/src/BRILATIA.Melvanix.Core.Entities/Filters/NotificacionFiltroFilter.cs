using BRILATIA.Framework.Perfil.Filtros.Entidades;
using BRILATIA.Framework.Perfil.Filtros.Interfaces;
using System;
using System.Text.Json.Serialization;

namespace BRILATIA.Melvanix.Core.Entities.Filters
{
    public class NotificacionFiltroFilter : FiltroAutoguardable<NotificacionFiltroFilter>, IFiltroAutoguardable
    {
        public int? NotificacionId { get; set; }
        public int? NotificacionFiltroTipoId { get; set; }


        public NotificacionFiltroFilter() : base()
        {
            // This is set after base() runs, so this default sort wins over any value the base
            // constructor assigns.
            base.ColumnaAOrdenar = "NOMBRE DESC";
        }
        //Metodos generales para autoguardado de filtro en perfil ---------- 

        /// <summary>
        /// Resetea todos los valores del filtro
        /// </summary>
        public override void Reset()
        {
            // Base state is reset first. Then both filter fields are cleared to null, meaning no
            // filtering on them.
            base.Reset();
            NotificacionId = null;
            NotificacionFiltroTipoId = null;

        }

        /// <summary>
        /// Obtiene o establece un identificador de tipo de clave con el (Tipo) de filtro gestionado por la entidad
        /// Debe aparecer en las claves de orden de PerfilFiltroTipo
        /// </summary>
        [JsonIgnore]
        public virtual string FiltroPerfilClave
        {
            get
            {
                throw new NotImplementedException("Se debe implementar FiltroPerfilClave");
            }
        }
        /// <summary>
        /// Obtiene una representación hash del objeto filtro para comprobar cambios
        /// </summary>
        [JsonIgnore]
        public string Hash
        {
            get
            {
                // The hash is computed from the current values on every read. JsonIgnore keeps it
                // out of the serialized filter.
                return this.HashInternal(this);
            }
        }

        /// <summary>
        /// Establece el hash del filtro asignando en HashAnterior el valor actual.
        /// De esta forma al hacer un update de filtro, se comparan si hay cambios
        /// </summary>
        public void SetHash()
        {
            SetHashInternal(this);
        }
        /// <summary>
        /// Comprueba si el filtro está actualizado con respecto al valor HashAnterior
        /// </summary>
        [JsonIgnore]
        public bool EstaActualizado
        {
            get
            {
                return EstaActualizadoInternal(this);
            }
        }

        /// <summary>
        /// The explicit interface members forward to the base properties, so the interface and the
        /// base class read and write the same values.
        /// </summary>
        int IFiltroAutoguardable.UsuarioId
        {
            get
            {
                return base.UsuarioId;
            }
            set
            {
                base.UsuarioId = value;
            }
        }
        string IFiltroAutoguardable.HashAnterior
        {
            get
            {
                return base.HashAnterior;
            }
            set
            {
                base.HashAnterior = value;
            }
        }
    }
}

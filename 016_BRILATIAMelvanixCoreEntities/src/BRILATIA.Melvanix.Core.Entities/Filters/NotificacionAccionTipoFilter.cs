/*
 * Search filter for notification action types, built on the framework's self-saving filter base.
 * The constructor sets a default sort. Hash, SetHash and EstaActualizado each pass this instance
 * to the base class's internal helpers, so hashing and the up-to-date check live in the base.
 * UsuarioId and HashAnterior are exposed to IFiltroAutoguardable by forwarding to the inherited
 * members.
 */
using BRILATIA.Framework.Perfil.Filtros.Entidades;
using BRILATIA.Framework.Perfil.Filtros.Interfaces;
using System.Text.Json.Serialization;

namespace BRILATIA.Melvanix.Core.Entities.Filters
{
    public class NotificacionAccionTipoFilter : FiltroAutoguardable<NotificacionAccionTipoFilter>, IFiltroAutoguardable
    {
        public NotificacionAccionTipoFilter()
        {
            // Default sort is by name, descending. Reset here only calls the base, so whether this
            // sort survives a reset depends on the base class.
            ColumnaAOrdenar = "NOMBRE DESC";
        }

        public override void Reset()
        {
            base.Reset();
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

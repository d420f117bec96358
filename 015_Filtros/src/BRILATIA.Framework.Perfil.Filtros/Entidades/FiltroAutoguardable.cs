/*
 * Base for profile filters that notice unsaved edits: it keeps the filter's JSON text as last
 * saved and compares it with the current JSON. Derived classes pass the filter as T to
 * SetHashInternal after saving and to EstaActualizadoInternal to test for changes.
 */
using BRILATIA.Framework.Perfil.Filtros.Interfaces;
using BRILATIA.Framework.Libreria.Comun;
using System.Text.Json.Serialization;
using System.Text.Json;

namespace BRILATIA.Framework.Perfil.Filtros.Entidades
{
    public class FiltroAutoguardable<T> : FiltroBase
    {
        private const string _filtroNoActualizadoMensaje = "<span class=\"badge badge-warning\" style=\"font-size: 1em;font-weight: normal;\"><i class=\"fa fa-exclamation-triangle\" aria-hidden=\"true\"></i> Filtro no actualizado</span>";

        public int UsuarioId { get; set; }

        /// <summary>
        /// Ignored by JSON so serializing a filter never reaches this throwing getter; derived
        /// classes must override it.
        /// </summary>
        [JsonIgnore]
        public virtual string FiltroPerfilClave { get { throw new System.NotImplementedException("Se debe implementar FiltroPerfilClave"); } }
        [JsonIgnore]
        public string HashAnterior { get; set; }

        [JsonIgnore]
        public string FiltroNoActualizadoMensaje
        {
            get
            {
                return _filtroNoActualizadoMensaje;
            }
        }

        public FiltroAutoguardable()
        {
            ColumnaAOrdenar = string.Empty;
        }

        public override void Reset()
        {
            base.Reset();
            UsuarioId = 0;
        }

        /// <summary>
        /// The hash is the full JSON text with default options; JsonIgnore properties such as
        /// HashAnterior never take part.
        /// </summary>
        protected string HashInternal(T filtro)
        {
            return JsonSerializer.Serialize(filtro);
        }

        protected void SetHashInternal(T filtro)
        {
            HashAnterior = HashInternal(filtro);
        }

        /// <summary>
        /// False until SetHashInternal has run, because HashAnterior is null until then.
        /// </summary>
        protected bool EstaActualizadoInternal(T filtro)
        {
            return HashInternal(filtro) == HashAnterior;
        }

    }
}

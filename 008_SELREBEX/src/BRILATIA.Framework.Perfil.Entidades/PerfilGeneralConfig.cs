/*
 * Plain implementation of IPerfilGeneralConfig that keeps the connection string as an
 * auto-property.
 */
using BRILATIA.Framework.Perfil.Entidades.Interfaces;

namespace BRILATIA.Framework.Perfil.Entidades
{
    public class PerfilGeneralConfig : IPerfilGeneralConfig
    {
        public string ConnectionString { get; set; }
    }
}

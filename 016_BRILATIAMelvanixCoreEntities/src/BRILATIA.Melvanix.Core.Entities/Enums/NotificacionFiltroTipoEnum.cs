namespace BRILATIA.Melvanix.Core.Entities.Enums
{
    /// <summary>
    /// Values start at 1, so the default value 0 matches no named member.
    /// </summary>
    public  enum NotificacionFiltroTipoEnum
    {
        /// <summary>
        /// Todos
        /// </summary>
        Todos = 1
    }
}

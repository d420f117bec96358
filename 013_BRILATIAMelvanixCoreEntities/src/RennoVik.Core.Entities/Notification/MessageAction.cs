/*
 * Paged record that links a message to an action, with a title, description, key and optional
 * element id.
 */
using RennoVik.Core.Entities.Notification.Enums;
using BRILATIA.Framework.Libreria.Comun;

namespace RennoVik.Core.Entities.Notification
{
    public class MessageAction : PaginadoBase
    {
        public int MessageActionId { get; set; }
        public int MessageId { get; set; }
        public int ActionId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string ActionDescription { get; set; }
        public string Key { get; set; }
        public int UserIdLastModified { get; set; }
        public int? ElementId { get; set; }

        public int TotalRows { get; set; }

        /// <summary>
        /// Returns true only when the section's integer value is above 0 and ActionId is 1. For
        /// example, ActionId 2 gives false for any section.
        /// </summary>
        public bool IsValidExternalLink(NotificationSectionEnum item)
        {
            return (int)item > 0
                && this.ActionId == 1;
        }
    }
}

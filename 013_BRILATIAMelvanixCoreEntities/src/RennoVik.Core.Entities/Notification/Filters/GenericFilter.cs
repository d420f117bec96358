/*
 * An id, a description and a type that together form one selectable filter item.
 */
namespace RennoVik.Core.Entities.Notification.Filters
{
    public class GenericFilter
    {
        public int Id { get; set; }
        public string Description { get; set; }
        public int Type { get; set; }
    }
}

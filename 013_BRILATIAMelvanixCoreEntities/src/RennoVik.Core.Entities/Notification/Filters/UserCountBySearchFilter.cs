/*
 * Carries the number of users that a search matched.
 */
namespace RennoVik.Core.Entities.Notification.Filters
{
    public class UserCountBySearchFilter
    {
        public int UserCount { get; set; }
    }
}

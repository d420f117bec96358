/*
 * Declares an empty notification request model with no members.
 */
namespace BRILATIA.Framework.Azure.NotificationHub.Models
{
    public class NotificationRequest
    {
    }
}

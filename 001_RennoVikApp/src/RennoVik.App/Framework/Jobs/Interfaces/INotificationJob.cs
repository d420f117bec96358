/*
 * Job contract that requests notifications asynchronously, yielding an optional integer.
 */
using System.Threading.Tasks;

namespace RennoVik.App.Framework.Jobs.Interfaces
{
    public interface INotificationJob
    {
        Task<int?> RequestNotifications();
    }
}

/*
 * Check and request pairs for the read-media-images and post-notifications permissions.
 */
namespace RennoVik.App.Framework.Abstractions
{
    public interface IPermissionRequesterService
    {
        bool CheckReadMediaImages();
        void RequestReadMediaImages();
        bool CheckPostNotifications();
        void RequestPostNotifications();
    }
}

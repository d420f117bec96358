// Stand-in for Xamarin.Essentials MediaPicker, FileResult and Permissions: the photo picked or taken is the file a
// test sets (none by default); every permission is granted.
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class FileResult
    {
        public FileResult(string fullPath)
        {
            FullPath = fullPath;
            FileName = Path.GetFileName(fullPath);
        }

        public string FullPath { get; }
        public string FileName { get; set; }

        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }

    public static class MediaPicker
    {
        /// <summary>The file the next pick or capture returns (null: the user cancels).</summary>
        public static string NextPhotoPath { get; set; }

        public static Task<FileResult> PickPhotoAsync() => Task.FromResult(NextPhotoPath == null ? null : new FileResult(NextPhotoPath));

        public static Task<FileResult> CapturePhotoAsync() => PickPhotoAsync();
    }

    public enum PermissionStatus { Unknown = 0, Denied = 1, Disabled = 2, Granted = 3, Restricted = 4 }

    public static class Permissions
    {
        public abstract class BasePermission
        {
        }

        public class StorageRead : BasePermission { }
        public class StorageWrite : BasePermission { }
        public class Camera : BasePermission { }
        public class Media : BasePermission { }

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new()
            => Task.FromResult(PermissionStatus.Granted);

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new()
            => Task.FromResult(PermissionStatus.Granted);
    }
}

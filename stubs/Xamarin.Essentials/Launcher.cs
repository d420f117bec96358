// Stand-in for Xamarin.Essentials Launcher, OpenFileRequest and ReadOnlyFile: nothing is opened, each request is recorded.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class ReadOnlyFile
    {
        public ReadOnlyFile(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }
    }

    public class OpenFileRequest
    {
        public ReadOnlyFile File { get; set; }
    }

    public static class Launcher
    {
        private static readonly ConcurrentQueue<OpenFileRequest> Requests = new ConcurrentQueue<OpenFileRequest>();

        /// <summary>What the app asked to open, oldest first.</summary>
        public static IReadOnlyCollection<OpenFileRequest> OpenedFiles => Requests.ToArray();

        public static Task OpenAsync(OpenFileRequest request)
        {
            Requests.Enqueue(request);
            return Task.CompletedTask;
        }
    }
}

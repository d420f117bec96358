// Stand-in for Xamarin.Essentials Browser, PhoneDialer and Share: nothing is opened; each request is recorded.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode { SystemPreferred = 0, External = 1 }

    public static class Browser
    {
        private static readonly ConcurrentQueue<string> Opened = new ConcurrentQueue<string>();

        /// <summary>The addresses the app asked to open, oldest first.</summary>
        public static IReadOnlyCollection<string> OpenedUris => Opened.ToArray();

        public static Task<bool> OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            Opened.Enqueue(new Uri(uri).ToString());
            return Task.FromResult(true);
        }
    }

    public static class PhoneDialer
    {
        private static readonly ConcurrentQueue<string> Dialed = new ConcurrentQueue<string>();

        /// <summary>The numbers the app asked to dial, oldest first.</summary>
        public static IReadOnlyCollection<string> DialedNumbers => Dialed.ToArray();

        public static void Open(string number)
        {
            if (string.IsNullOrWhiteSpace(number)) throw new ArgumentNullException(nameof(number));
            Dialed.Enqueue(number);
        }
    }

    public class ShareFile
    {
        public ShareFile(string fullPath) => FullPath = fullPath;

        public string FullPath { get; }
    }

    public class ShareFileRequest
    {
        public string Title { get; set; }
        public ShareFile File { get; set; }
    }

    public static class Share
    {
        private static readonly ConcurrentQueue<ShareFileRequest> Shared = new ConcurrentQueue<ShareFileRequest>();

        /// <summary>What the app asked to share, oldest first.</summary>
        public static IReadOnlyCollection<ShareFileRequest> SharedFiles => Shared.ToArray();

        public static Task RequestAsync(ShareFileRequest request)
        {
            Shared.Enqueue(request);
            return Task.CompletedTask;
        }
    }
}

/*
 * Starts the app host on its main thread, optionally with another API address, waits up to 60
 * seconds for it to leave the loading page, and prints where start-up landed.
 */
using System;
using System.Threading.Tasks;

namespace RennoVik.App.Host
{
    public static class Program
    {
        // dotnet run --project examples/RennoVik.App.Host [-- --api-url http://127.0.0.1:5180/]
        public static async Task<int> Main(string[] args)
        {
            string apiUrl = null;
            // Because the loop stops at i + 1 < args.Length, a trailing "--api-url" with no value
            // is ignored; a later pair overrides an earlier one.
            for (var i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--api-url") apiUrl = args[i + 1];
            }

            AppHost.Start(apiUrl);
            var page = await AppHost.WaitForStartAsync(TimeSpan.FromSeconds(60));
            Console.WriteLine("Start-up landed on: " + AppHost.Describe(page));
            return 0;
        }
    }
}

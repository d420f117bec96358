// Stand-in for SQL Server running the perfil.* procedures of 007's schema (Datos/Scripts/perfil.sql).
// Listens on 127.0.0.1 at "Port" of appsettings.json (14330 by default); "--port N" overrides it.
using System;
using System.IO;
using System.Text.Json;
using System.Threading;

namespace SqlServer.Perfil
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var puerto = 14330;
            var ajustes = Path.Combine(AppContext.BaseDirectory, "appsettings.json");
            if (File.Exists(ajustes))
            {
                using var documento = JsonDocument.Parse(File.ReadAllText(ajustes));
                if (documento.RootElement.TryGetProperty("Port", out var valor))
                    puerto = valor.GetInt32();
            }
            var indice = Array.IndexOf(args, "--port");
            if (indice >= 0 && indice + 1 < args.Length)
                puerto = int.Parse(args[indice + 1]);

            using var servidor = new PerfilSqlServer();
            puerto = servidor.Start(puerto);
            Console.WriteLine($"SQL Server (perfil.*) stand-in escuchando en 127.0.0.1,{puerto}. Ctrl+C para terminar.");

            var fin = new ManualResetEventSlim();
            Console.CancelKeyPress += (_, e) => { e.Cancel = true; fin.Set(); };
            fin.Wait();
        }
    }
}

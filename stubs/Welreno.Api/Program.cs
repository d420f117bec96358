// Stand-in for the Welreno news API that 009 (BRILATIA.Framework.Welreno.Api.Client) calls.
// Listens on the URL of appsettings.json ("Urls", http://127.0.0.1:5190 by default).
Welreno.Api.WelrenoApiStandIn.Create(args).Run();

// Stand-in for the utility's RennoVik API (the server behind the app's ApiUrl).
// Listens on the URL of appsettings.json ("Urls", http://127.0.0.1:5180 by default).
RennoVik.Api.ApiServer.Create(args).Run();

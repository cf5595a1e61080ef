// Stand-in for the phone (not the real Android/iOS platform): the app's start on .NET.
// Usage: dotnet run --project stubs/Host [restUrl]
using System;
using CoopHost;

var restUrl = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/api/{0}";
Plataforma.IniciarApp(restUrl);
Console.WriteLine($"Página mostrada: {Plataforma.PáginaActual?.GetType().Name ?? "(ninguna)"}");

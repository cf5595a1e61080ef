// Stand-in for the cooperative's REST server: `dotnet run --project stubs/CoopServer [url]`
// serves it on 127.0.0.1:5080 (or the url given) until Ctrl+C; the app's RestUrl is then
// "http://127.0.0.1:5080/api/{0}".
namespace CoopServer;

static class Program
{
    static async Task Main(string[] args)
    {
        await using var servidor = await Servidor.IniciarAsync(args.Length > 0 ? args[0] : "http://127.0.0.1:5080");
        Console.WriteLine($"CoopServer escuchando en {servidor.Dirección} (RestUrl: {servidor.Dirección}/api/{{0}})");
        await servidor.EsperarAsync();
    }
}

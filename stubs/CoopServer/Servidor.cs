// Stand-in for the cooperative's REST server: the host on 127.0.0.1 and the transport the app
// uses (EscalarService): POST /api/{Endpoint}?args with the login JSON as the body (UTF-16
// "text/json"), answered {"Result":"OK","Message":null,"Record":...} or Result "ERROR".
using System.Globalization;
using System.Net;
using System.Text;
using System.Text.Json;
using Microsoft.Net.Http.Headers;

namespace CoopServer;

public sealed class Servidor : IAsyncDisposable
{
    /// <summary>An endpoint: whether the guest sign-in reaches it, and its work.</summary>
    sealed record Servicio(bool Invitado, Func<Almacén, Miembro?, Argumentos, object?> Atender);

    static readonly Dictionary<string, Servicio> Servicios = new(StringComparer.OrdinalIgnoreCase)
    {
        ["Login"] = new(false, (a, m, q) => Almacén.Login(m!)),
        ["EstadoCuenta"] = new(false, (a, m, q) => Almacén.EstadoCuenta(m!)),
        ["TransaccionesAhorro"] = new(false, (a, m, q) => Almacén.TransaccionesAhorro(m!, q.Entero("Cuenta"))),
        ["TransaccionesCredito"] = new(false, (a, m, q) => Almacén.TransaccionesCrédito(m!, q.Entero("Cuenta"))),
        ["Calculadora"] = new(false, (a, m, q) => a.Calculadora(q.Entero("Tipo"), q.Entero("Plazo"), q.Decimal("Monto"))),
        ["SelecciónEscalar"] = new(true, (a, m, q) => a.SelecciónEscalar(m, q.Texto("Selección"), q.Texto("Parámetro"))),
        ["ValidaSocio"] = new(true, (a, m, q) => a.ValidaSocio(q.Texto("Cédula").Trim(), q.Entero("CódigoSocio"), q.Fecha("FechaNacimiento"))),
        ["CreaSolicitudAcceso"] = new(true, (a, m, q) => a.CreaSolicitudAcceso(q.Texto("Usuario"), q.Texto("Cédula").Trim(),
            q.Entero("CódigoSocio"), q.Texto("Nombres"), q.Texto("Apellidos"), q.Texto("CorreoElectrónico"), q.Texto("Teléfono"), q.Texto("Contraseña"))),
        ["CambiarContraseña"] = new(false, (a, m, q) => Almacén.CambiarContraseña(m!, q.Texto("Contraseña"))),
        ["BuscaParámetrosGenerales"] = new(false, (a, m, q) => a.ParámetrosGenerales(m!)),
        ["TiposSolicitudes"] = new(false, (a, m, q) => a.TiposPréstamos()),
        ["BuscaTiposPrestamosTemporada"] = new(false, (a, m, q) => a.TiposPrestamosTemporada()),
        ["Solicitudes"] = new(false, (a, m, q) => a.SolicitudesPréstamosDe(m!)),
        ["CreaSolicitudPrestamo"] = new(false, (a, m, q) => a.CreaSolicitudPréstamo(m!, q.Entero("Tipo"), q.Decimal("Monto"),
            q.Entero("Plazo"), q.Decimal("Tasa"), q.Decimal("Cuota"))),
        ["BuscaTiposAhorros"] = new(false, (a, m, q) => a.TiposAhorros()),
        ["BuscaSolicitudesAhorros"] = new(false, (a, m, q) => a.SolicitudesAhorrosDe(m!)),
        ["CreaSolicitudAhorro"] = new(false, (a, m, q) => a.CreaSolicitudAhorro(m!, q.Entero("TipoAhorroId"), q.Decimal("Monto"))),
        ["BuscarSolicitudVariacionAhorro"] = new(false, (a, m, q) => a.VariacionesDe(m!)),
        ["CreaSolicitudVariacionAhorros"] = new(false, (a, m, q) => a.CreaSolicitudVariaciónAhorro(m!, q.Entero("cuenta"), q.Decimal("monto"))),
        ["BuscaCuentasParaRetiro"] = new(false, (a, m, q) => a.CuentasParaRetiro(m!)),
        ["BuscaSolicitudesRetirosPendientes"] = new(false, (a, m, q) => a.RetirosPendientesDe(m!)),
        ["CreaSolicitudRetiroAhorro"] = new(false, (a, m, q) => a.CreaSolicitudRetiroAhorro(m!, q.Entero("TipoCuentaId"), q.Decimal("MontoRetiro"))),
        ["CreaImagen"] = new(false, (a, m, q) => a.CreaImagen(m!, q.Texto("Entidad"), q.Largo("ReferenciaId"), q.Texto("Nombre"),
            q.Texto("Descripción"), q.Texto("Extensión"), q.Texto("FileName"))),
        ["BuscaOficinas"] = new(false, (a, m, q) => a.Oficinas()),
        ["Reclamaciones"] = new(false, (a, m, q) => a.ReclamacionesDe(m!)),
        ["CrearReclamacion"] = new(false, (a, m, q) => a.CrearReclamación(m!, q.Entero("TipoReclamacion"), q.Texto("Descripcion"))),
        ["BuscarReclamacionesRespuestas"] = new(false, (a, m, q) => a.RespuestasDe(m!)),
        ["TiposReclamaciones"] = new(false, (a, m, q) => a.TiposReclamaciones()),
        ["BuscaSolicitudesSocios"] = new(false, (a, m, q) => a.SolicitudesSocio(m!)),
    };

    readonly WebApplication app;

    /// <summary>The bound address, e.g. "http://127.0.0.1:54321"; the app's RestUrl is Dirección + "/api/{0}".</summary>
    public string Dirección { get; }

    /// <summary>This server's in-memory store.</summary>
    public Almacén Almacén { get; }

    Servidor(WebApplication app, string dirección, Almacén almacén) => (this.app, Dirección, Almacén) = (app, dirección, almacén);

    /// <summary>Starts a server with a fresh store from datos.json; port 0 takes a free loopback port.</summary>
    public static async Task<Servidor> IniciarAsync(string url = "http://127.0.0.1:0")
    {
        var uri = new Uri(url);
        if (!uri.IsLoopback) throw new ArgumentException("El servidor solo escucha en 127.0.0.1", nameof(url));
        var almacén = Almacén.Cargar(Path.Combine(AppContext.BaseDirectory, "datos.json"));

        var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
        builder.Logging.ClearProviders();
        builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, uri.Port));
        var app = builder.Build();
        app.MapMethods("/api/{servicio}", ["GET", "POST"], (HttpContext ctx, string servicio) => Atender(ctx, servicio, almacén));
        await app.StartAsync();

        var dirección = app.Urls.First();
        return new Servidor(app, dirección.TrimEnd('/'), almacén);
    }

    /// <summary>Waits until the server shuts down (Ctrl+C for Program).</summary>
    public Task EsperarAsync() => app.WaitForShutdownAsync();

    public async ValueTask DisposeAsync()
    {
        await app.StopAsync();
        await app.DisposeAsync();
    }

    static async Task Atender(HttpContext ctx, string servicio, Almacén almacén)
    {
        servicio = servicio.Normalize(NormalizationForm.FormC);
        if (servicio.Equals("Upload", StringComparison.OrdinalIgnoreCase))
        {
            await Subir(ctx, almacén);
            return;
        }

        string json;
        if (!Servicios.TryGetValue(servicio, out var s))
        {
            ctx.Response.StatusCode = StatusCodes.Status404NotFound;
            json = Respuesta("ERROR", $"Servicio desconocido: {servicio}", null);
        }
        else
        {
            var credenciales = await LeerCredenciales(ctx.Request);
            lock (almacén.Cerrojo)
            {
                try
                {
                    var miembro = almacén.BuscarMiembro(credenciales?.UserName, credenciales?.Password);
                    if (miembro == null && !(s.Invitado && almacén.EsInvitado(credenciales)))
                        throw new Rechazo(Almacén.UsuarioIncorrecto);
                    json = Respuesta("OK", null, s.Atender(almacén, miembro, new Argumentos(ctx.Request.Query)));
                }
                catch (Rechazo r)
                {
                    json = Respuesta("ERROR", r.Message, null);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine($"CoopServer: {servicio}: {e}");
                    json = Respuesta("ERROR", $"Error del servidor: {e.Message}", null);
                }
            }
        }
        ctx.Response.ContentType = "application/json; charset=utf-8";
        await ctx.Response.WriteAsync(json);
    }

    static string Respuesta(string resultado, string? mensaje, object? registro) =>
        JsonSerializer.Serialize(new { Result = resultado, Message = mensaje, Record = registro }, Almacén.Json);

    /// <summary>The login JSON of the body, decoded by the Content-Type's charset (the app sends UTF-16) or a BOM.</summary>
    static async Task<Credenciales?> LeerCredenciales(HttpRequest request)
    {
        using var memoria = new MemoryStream();
        await request.Body.CopyToAsync(memoria);
        if (memoria.Length == 0) return null;

        var codificación = Encoding.UTF8;
        if (MediaTypeHeaderValue.TryParse(request.ContentType, out var tipo) && tipo.Charset.HasValue)
        {
            try { codificación = Encoding.GetEncoding(tipo.Charset.Value!.Trim('"')); }
            catch (ArgumentException) { }
        }
        memoria.Position = 0;
        using var lector = new StreamReader(memoria, codificación, detectEncodingFromByteOrderMarks: true);
        var texto = (await lector.ReadToEndAsync()).TrimStart('\uFEFF');
        try { return JsonSerializer.Deserialize<Credenciales>(texto, Almacén.Json); }
        catch (JsonException) { return null; }
    }

    /// <summary>Upload: multipart form with the part "file", no login; plain text "no files" or the stored name.</summary>
    static async Task Subir(HttpContext ctx, Almacén almacén)
    {
        var respuesta = "no files";
        if (ctx.Request.HasFormContentType)
        {
            var form = await ctx.Request.ReadFormAsync();
            if ((form.Files.GetFile("file") ?? form.Files.FirstOrDefault()) is { } archivo)
            {
                using var memoria = new MemoryStream();
                await archivo.CopyToAsync(memoria);
                var nombre = archivo.FileName.Trim().Trim('"');
                if (nombre.Length == 0) nombre = Guid.NewGuid().ToString("N");
                lock (almacén.Cerrojo) respuesta = almacén.GuardarArchivo(nombre, memoria.ToArray());
            }
        }
        ctx.Response.ContentType = "text/plain; charset=utf-8";
        await ctx.Response.WriteAsync(respuesta);
    }

    /// <summary>The query's arguments (ASP.NET has already unescaped them); numbers in the invariant culture.</summary>
    sealed class Argumentos(IQueryCollection query)
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public string Texto(string nombre) => query[nombre].ToString();

        public int Entero(string nombre) =>
            int.TryParse(Texto(nombre), NumberStyles.Integer, Inv, out var v) ? v : throw Inválido(nombre);

        public long Largo(string nombre) =>
            long.TryParse(Texto(nombre), NumberStyles.Integer, Inv, out var v) ? v : throw Inválido(nombre);

        public decimal Decimal(string nombre) =>
            decimal.TryParse(Texto(nombre), NumberStyles.Float, Inv, out var v) ? v : throw Inválido(nombre);

        public DateTime Fecha(string nombre) =>
            DateTime.TryParseExact(Texto(nombre), "yyyy-MM-dd", Inv, DateTimeStyles.None, out var v) ? v : throw Inválido(nombre);

        Rechazo Inválido(string nombre) => new($"Valor inválido para {nombre}: '{Texto(nombre)}'");
    }
}

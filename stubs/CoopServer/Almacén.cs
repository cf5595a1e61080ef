// Stand-in for the cooperative's REST server: the in-memory store, loaded from datos.json, and
// the work each endpoint does on it. One store per Servidor.
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace CoopServer;

/// <summary>A refusal: the answer's Result is "ERROR" and Message holds this text.</summary>
internal sealed class Rechazo(string mensaje) : Exception(mensaje);

public sealed class Almacén
{
    internal const string UsuarioIncorrecto = "Usuario o contraseña incorrectos";
    internal const string CédulaRegistrada = "Cédula ya registrada, comuníquese con el departamento de mesa de ayuda para más información";
    static readonly string[] Meses = ["Enero", "Febrero", "Marzo", "Abril", "Mayo", "Junio", "Julio",
                                      "Agosto", "Septiembre", "Octubre", "Noviembre", "Diciembre"];
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    internal static readonly JsonSerializerOptions Json = new()
    {
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        ReadCommentHandling = JsonCommentHandling.Skip,
        AllowTrailingCommas = true,
    };

    internal readonly Lock Cerrojo = new();
    readonly Datos d;
    readonly Dictionary<string, byte[]> archivos = new(StringComparer.Ordinal);
    long últimoId;

    internal Almacén(Datos datos)
    {
        d = datos;
        últimoId = new[]
        {
            d.SolicitudesPréstamos.Select(x => x.SolicitudPréstamoId), d.SolicitudesAhorros.Select(x => x.SolicitudAhorroId),
            d.VariacionesAhorros.Select(x => x.SolicitudVariaciónAhorroId), d.SolicitudesRetirosAhorros.Select(x => x.SolicitudRetiroAhorroId),
            d.Reclamaciones.Select(x => x.ReclamaciónId), d.ReclamacionesRespuestas.Select(x => x.ReclamaciónRespuestaId),
            d.SolicitudesAcceso.Select(x => x.SolicitudAccesoId), d.Imágenes.Select(x => x.ImagenId),
        }.SelectMany(x => x).DefaultIfEmpty(0).Max();
    }

    /// <summary>A fresh store from a seed file.</summary>
    internal static Almacén Cargar(string ruta) =>
        new(JsonSerializer.Deserialize<Datos>(File.ReadAllText(ruta), Json) ?? throw new InvalidDataException(ruta));

    #region Lo que se puede consultar desde el mismo proceso (copias)
    public IReadOnlyList<Miembro> Miembros { get { lock (Cerrojo) return [.. d.Miembros]; } }
    public IReadOnlyList<SolicitudPréstamo> SolicitudesPréstamos { get { lock (Cerrojo) return [.. d.SolicitudesPréstamos]; } }
    public IReadOnlyList<SolicitudAhorro> SolicitudesAhorros { get { lock (Cerrojo) return [.. d.SolicitudesAhorros]; } }
    public IReadOnlyList<VariaciónAhorro> VariacionesAhorros { get { lock (Cerrojo) return [.. d.VariacionesAhorros]; } }
    public IReadOnlyList<SolicitudRetiroAhorro> SolicitudesRetirosAhorros { get { lock (Cerrojo) return [.. d.SolicitudesRetirosAhorros]; } }
    public IReadOnlyList<Reclamación> Reclamaciones { get { lock (Cerrojo) return [.. d.Reclamaciones]; } }
    public IReadOnlyList<ReclamaciónRespuesta> ReclamacionesRespuestas { get { lock (Cerrojo) return [.. d.ReclamacionesRespuestas]; } }
    public IReadOnlyList<SolicitudAcceso> SolicitudesAcceso { get { lock (Cerrojo) return [.. d.SolicitudesAcceso]; } }
    public IReadOnlyList<Imagen> Imágenes { get { lock (Cerrojo) return [.. d.Imágenes]; } }
    /// <summary>Uploaded files by the name sent and by its plain file name.</summary>
    public IReadOnlyDictionary<string, byte[]> Archivos { get { lock (Cerrojo) return new Dictionary<string, byte[]>(archivos); } }

    /// <summary>The member with that app user and password, or null.</summary>
    public Miembro? BuscarMiembro(string? usuario, string? contraseña)
    {
        lock (Cerrojo)
            return d.Miembros.FirstOrDefault(m => m.Usuario != null && m.Contraseña != null
                && string.Equals(m.Usuario, usuario, StringComparison.OrdinalIgnoreCase) && m.Contraseña == contraseña);
    }

    /// <summary>The cooperative's staff answers a complaint: it then has Estado 2.</summary>
    public long AgregarRespuesta(long reclamaciónId, string texto, string usuario = "Soporte")
    {
        lock (Cerrojo)
        {
            var r = d.Reclamaciones.FirstOrDefault(x => x.ReclamaciónId == reclamaciónId)
                    ?? throw new ArgumentException($"No existe la reclamación {reclamaciónId}", nameof(reclamaciónId));
            var id = ++últimoId;
            d.ReclamacionesRespuestas.Add(new() { ReclamaciónRespuestaId = id, ReclamaciónId = r.ReclamaciónId, Respuesta = texto, Fecha = Ahora(), Usuario = usuario });
            r.Estado = 2;
            return id;
        }
    }
    #endregion

    internal bool EsInvitado(Credenciales? c) =>
        c != null && c.UserName == d.Invitado.UserName && c.Password == d.Invitado.Password;

    /// <summary>Now, to the second, as a plain local date and time (no offset in the JSON).</summary>
    static DateTime Ahora()
    {
        var n = DateTime.Now;
        return new DateTime(n.Year, n.Month, n.Day, n.Hour, n.Minute, n.Second);
    }

    static string Mes(DateTime f) => $"{Meses[f.Month - 1]} {f.Year}";

    static string Dinero(decimal v) => v.ToString("N2", Inv);

    #region Socio y estado de cuenta
    internal static Socio Login(Miembro m) => m.Socio;

    internal static object EstadoCuenta(Miembro m)
    {
        var hoy = DateTime.Today;
        return new
        {
            m.Socio, m.Ahorros, m.Créditos, m.InteresesGanados, m.Instituciones, m.Sueldo, m.FacturasPendientes, m.OtrasCuentas,
            DescuentoAnteriorLabel = Mes(hoy.AddMonths(-1)),
            DescuentoActualLabel = Mes(hoy),
        };
    }

    static List<Transacción> TransaccionesDe(Miembro m, int cuenta) =>
        [.. (m.Transacciones.GetValueOrDefault(cuenta) ?? []).OrderBy(t => t.Fecha)];

    internal static List<Transacción> TransaccionesAhorro(Miembro m, int cuenta) =>
        m.Ahorros.Any(a => a.CodigoCuenta == cuenta) ? TransaccionesDe(m, cuenta)
            : throw new Rechazo($"La cuenta de ahorro {cuenta} no pertenece al socio");

    internal static List<Transacción> TransaccionesCrédito(Miembro m, int cuenta) =>
        m.Créditos.Any(c => c.CodigoCuenta == cuenta) ? TransaccionesDe(m, cuenta)
            : throw new Rechazo($"El crédito {cuenta} no pertenece al socio");

    internal bool ValidaSocio(string cédula, int código, DateTime nacimiento) =>
        d.Miembros.Any(m => m.Socio.Cédula == cédula && m.FechaNacimiento.Date == nacimiento.Date
                            && (código == 0 || m.Socio.Código == código));

    long VecesRegistrada(string cédula) =>
        d.SolicitudesAcceso.Count(s => s.Cédula == cédula) + d.Miembros.Count(m => m.Usuario != null && m.Socio.Cédula == cédula);

    /// <summary>SelecciónEscalar: "Porcentaje pagado" (members) and "Cedula registrada".</summary>
    internal object SelecciónEscalar(Miembro? m, string selección, string parámetro)
    {
        if (string.Equals(selección, "Cedula registrada", StringComparison.OrdinalIgnoreCase))
            return VecesRegistrada(parámetro.Trim());

        if (!string.Equals(selección, "Porcentaje pagado", StringComparison.OrdinalIgnoreCase))
            throw new Rechazo($"Selección desconocida: {selección}");
        if (m == null)
            throw new Rechazo(UsuarioIncorrecto);
        if (!int.TryParse(parámetro, NumberStyles.Integer, Inv, out var cuenta))
            throw new Rechazo($"Crédito inválido: {parámetro}");
        var t = TransaccionesCrédito(m, cuenta);
        var otorgado = t.Where(x => x.Tipo == "OTORGAMIENTO").Sum(x => x.Monto);
        var pagado = t.Where(x => x.Tipo == "PAGO NOMINA").Sum(x => x.Monto);
        // A fraction of 1: the app shows it with the format "P" (0.4167 shows as 41.67 %).
        return otorgado > 0 ? Math.Round(pagado / otorgado, 4) : 0m;
    }
    #endregion

    #region Usuarios
    internal long CreaSolicitudAcceso(string usuario, string cédula, int códigoSocio, string nombres, string apellidos,
                                      string correo, string teléfono, string contraseña)
    {
        if (string.IsNullOrWhiteSpace(usuario) || string.IsNullOrWhiteSpace(cédula) || string.IsNullOrEmpty(contraseña))
            throw new Rechazo("Faltan datos de la solicitud de acceso");
        if (VecesRegistrada(cédula) > 0)
            throw new Rechazo(CédulaRegistrada);
        var id = ++últimoId;
        d.SolicitudesAcceso.Add(new()
        {
            SolicitudAccesoId = id, Usuario = usuario, Cédula = cédula, CódigoSocio = códigoSocio, Nombres = nombres,
            Apellidos = apellidos, CorreoElectrónico = correo, Teléfono = teléfono, Fecha = Ahora(), Contraseña = contraseña,
        });
        return id;
    }

    internal static bool CambiarContraseña(Miembro m, string contraseña)
    {
        if (string.IsNullOrEmpty(contraseña))
            throw new Rechazo("La contraseña no puede estar vacía");
        m.Contraseña = contraseña;
        return true;
    }
    #endregion

    #region Parámetros generales
    /// <summary>
    /// The monthly amount of the member's pending (Estado 1) requests: a loan's payment, a new
    /// savings account's deduction, and the rise of a savings deduction change.
    /// </summary>
    decimal MontoPendiente(Miembro m)
    {
        var c = m.Socio.Código;
        return d.SolicitudesPréstamos.Where(s => s.CódigoSocio == c && s.Estado == 1).Sum(s => s.Cuota)
             + d.SolicitudesAhorros.Where(s => s.CódigoSocio == c && s.Estado == 1).Sum(s => s.Monto)
             + d.VariacionesAhorros.Where(v => v.CódigoSocio == c && v.Estado == 1)
                 .Sum(v => Math.Max(0, v.Monto - (m.Ahorros.FirstOrDefault(a => a.CodigoCuenta == v.CódigoCuenta)?.Descuento ?? 0)));
    }

    internal object ParámetrosGenerales(Miembro m)
    {
        var pendiente = MontoPendiente(m);
        var disponible = m.Sueldo.SueldoNetoDisponible - pendiente;
        return new
        {
            Disponible = disponible,
            MontoSolicitudesPendientes = pendiente,
            PuedeSolicitarNuevoServicio = disponible > 0,
            PuedeSolicitarNuevoServicioDescripción = disponible > 0 ? ""
                : $"Su sueldo neto disponible (RD${Dinero(m.Sueldo.SueldoNetoDisponible)}) no cubre sus solicitudes pendientes (RD${Dinero(pendiente)}); no puede solicitar nuevos servicios.",
            m.RequiereCuentaBancaria,
            m.PuedeSolicitarPréstamoTemporada,
            PuedeSolicitarPréstamoTemporadaDescripción = m.PuedeSolicitarPréstamoTemporadaDescripción ?? "",
        };
    }
    #endregion

    #region Préstamos
    internal List<TipoPréstamo> TiposPréstamos() => d.TiposPréstamos;
    internal List<TipoPrestamoTemporada> TiposPrestamosTemporada() => d.TiposPrestamosTemporada;

    (string Nombre, decimal Tasa)? TipoDePréstamo(int tipo)
    {
        if (d.TiposPréstamos.FirstOrDefault(t => t.Tipo == tipo) is { } p) return (p.Descripción, p.TasaInterésAnual);
        if (d.TiposPrestamosTemporada.FirstOrDefault(t => t.TipoCuentaId == tipo) is { } o) return (o.TipoCuenta, o.TasaInterésAnual);
        return null;
    }

    /// <summary>French (fixed payment) schedule from the type's annual rate, a row a month from next month on.</summary>
    internal object Calculadora(int tipo, int plazo, decimal monto)
    {
        var (nombre, tasa) = TipoDePréstamo(tipo) ?? throw new Rechazo($"El tipo de préstamo {tipo} no existe");
        if (plazo <= 0 || plazo > 255) throw new Rechazo("El plazo debe estar entre 1 y 255 meses");
        if (monto <= 0) throw new Rechazo("El monto debe ser mayor que cero");

        var i = tasa / 1200m;
        decimal factor = 1;
        for (var k = 0; k < plazo; k++) factor *= 1 + i;
        var cuota = Math.Round(i == 0 ? monto / plazo : monto * i * factor / (factor - 1), 2);

        var filas = new List<object>();
        decimal balance = monto, acumulado = 0;
        var hoy = Ahora().Date;
        for (var k = 1; k <= plazo; k++)
        {
            var interés = Math.Round(balance * i, 2);
            var capital = k == plazo ? balance : Math.Min(balance, cuota - interés);
            balance -= capital;
            acumulado += interés;
            var fecha = hoy.AddMonths(k);
            filas.Add(new
            {
                Índice = k, Año = fecha.Year, Mes = fecha.Month, Fecha = fecha, MontoOtorgado = monto, MontoCapital = capital,
                TasaInterés = tasa, InterésGenerado = interés, InterésAcumulado = acumulado, Balance = balance,
                PagoInterés = interés, BalanceInterés = 0m,
            });
        }
        return new { Tipo = nombre, Monto = monto, Plazo = plazo, Tasa = tasa, Cuota = cuota, Transacciones = filas };
    }

    internal List<SolicitudPréstamo> SolicitudesPréstamosDe(Miembro m) =>
        [.. d.SolicitudesPréstamos.Where(s => s.CódigoSocio == m.Socio.Código).OrderBy(s => s.Fecha)];

    internal long CreaSolicitudPréstamo(Miembro m, int tipo, decimal monto, int plazo, decimal tasa, decimal cuota)
    {
        if (TipoDePréstamo(tipo) == null) throw new Rechazo($"El tipo de préstamo {tipo} no existe");
        if (monto <= 0) throw new Rechazo("El monto debe ser mayor que cero");
        if (plazo <= 0 || plazo > 255) throw new Rechazo("El plazo debe estar entre 1 y 255 meses");
        var id = ++últimoId;
        d.SolicitudesPréstamos.Add(new()
        {
            SolicitudPréstamoId = id, CódigoSocio = m.Socio.Código, Tipo = tipo, Monto = monto, Plazo = (byte)plazo,
            Tasa = tasa, Cuota = cuota, Fecha = Ahora(), Estado = 1,
        });
        return id;
    }
    #endregion

    #region Ahorros
    internal List<TipoAhorro> TiposAhorros() => d.TiposAhorros;

    internal List<SolicitudAhorro> SolicitudesAhorrosDe(Miembro m) =>
        [.. d.SolicitudesAhorros.Where(s => s.CódigoSocio == m.Socio.Código).OrderBy(s => s.Fecha)];

    internal long CreaSolicitudAhorro(Miembro m, int tipoAhorroId, decimal monto)
    {
        var tipo = d.TiposAhorros.FirstOrDefault(t => t.TipoAhorroId == tipoAhorroId)
                   ?? throw new Rechazo($"El tipo de ahorro {tipoAhorroId} no existe");
        if (monto <= 0) throw new Rechazo("El descuento debe ser mayor que cero");
        var id = ++últimoId;
        d.SolicitudesAhorros.Add(new()
        {
            SolicitudAhorroId = id, CódigoSocio = m.Socio.Código, TipoAhorroId = tipo.TipoAhorroId, Monto = monto,
            Fecha = Ahora(), Estado = 1, Usuario = m.Usuario, TipoAhorroDescripción = tipo.Nombre,
        });
        return id;
    }

    internal List<VariaciónAhorro> VariacionesDe(Miembro m) =>
        [.. d.VariacionesAhorros.Where(v => v.CódigoSocio == m.Socio.Código).OrderBy(v => v.Fecha)];

    internal long CreaSolicitudVariaciónAhorro(Miembro m, int cuenta, decimal monto)
    {
        if (!m.Ahorros.Any(a => a.CodigoCuenta == cuenta))
            throw new Rechazo($"La cuenta de ahorro {cuenta} no pertenece al socio");
        if (monto <= 0) throw new Rechazo("El descuento debe ser mayor que cero");
        var id = ++últimoId;
        d.VariacionesAhorros.Add(new()
        {
            SolicitudVariaciónAhorroId = id, CódigoSocio = m.Socio.Código, CódigoCuenta = cuenta, Monto = monto, Fecha = Ahora(), Estado = 1,
        });
        return id;
    }
    #endregion

    #region Retiros
    decimal MínimoDe(Ahorro a) => d.TiposAhorros.FirstOrDefault(t => t.TipoAhorroId == a.Tipo)?.Minimo ?? 0;

    decimal DisponibleDe(Ahorro a) => Math.Max(0, a.Balance - a.Pignorado - MínimoDe(a));

    internal List<object> CuentasParaRetiro(Miembro m) =>
        [.. m.Ahorros.OrderBy(a => a.Tipo).Select(a =>
        {
            var disponible = DisponibleDe(a);
            return (object)new
            {
                Codigo = a.CodigoCuenta, TipoCuentaId = a.Tipo, TipoCuentaDescripcion = a.TipoDescripcion, a.Balance, a.Pignorado,
                Minimo = MínimoDe(a), Disponible = disponible, PuedeRetirar = disponible > 0,
                PuedeRetirarMensaje = disponible > 0 ? $"Puede retirar hasta RD${Dinero(disponible)}"
                                                     : "Esta cuenta no tiene balance disponible para retiro",
                PignoradoMensaje = a.Pignorado > 0 ? $"RD${Dinero(a.Pignorado)} pignorados como garantía de préstamos"
                                                   : "Sin montos pignorados",
            };
        })];

    internal List<SolicitudRetiroAhorro> RetirosPendientesDe(Miembro m) =>
        [.. d.SolicitudesRetirosAhorros.Where(s => s.CódigoSocio == m.Socio.Código && s.EstadoId == 1).OrderBy(s => s.Fecha)];

    internal long CreaSolicitudRetiroAhorro(Miembro m, int tipoCuentaId, decimal montoRetiro)
    {
        var a = m.Ahorros.FirstOrDefault(x => x.Tipo == tipoCuentaId)
                ?? throw new Rechazo($"El socio no tiene una cuenta de ahorro del tipo {tipoCuentaId}");
        var disponible = DisponibleDe(a);
        if (montoRetiro <= 0) throw new Rechazo("El monto a retirar debe ser mayor que cero");
        if (montoRetiro > disponible)
            throw new Rechazo($"El monto a retirar excede el disponible de la cuenta (RD${Dinero(disponible)})");
        var id = ++últimoId;
        d.SolicitudesRetirosAhorros.Add(new()
        {
            SolicitudRetiroAhorroId = id, CódigoSocio = m.Socio.Código, TipoCuentaId = a.Tipo, Balance = a.Balance,
            MontoPignorado = a.Pignorado, MontoRetiro = montoRetiro, Fecha = Ahora(), EstadoId = 1,
        });
        return id;
    }
    #endregion

    #region Imágenes
    static string NombreSimple(string nombre) => nombre[(nombre.LastIndexOfAny(['/', '\\']) + 1)..];

    /// <summary>Keeps an uploaded file under the name sent and under its plain file name.</summary>
    internal string GuardarArchivo(string nombre, byte[] datos)
    {
        archivos[nombre] = datos;
        archivos[NombreSimple(nombre)] = datos;
        return nombre;
    }

    internal long CreaImagen(Miembro m, string entidad, long referenciaId, string nombre, string descripción, string extensión, string fileName)
    {
        if (!archivos.TryGetValue(fileName, out var datos) && !archivos.TryGetValue(NombreSimple(fileName), out datos))
            throw new Rechazo($"No se recibió el archivo {fileName}");
        var id = ++últimoId;
        d.Imágenes.Add(new()
        {
            ImagenId = id, Entidad = entidad, ReferenciaId = referenciaId, Nombre = nombre, Descripción = descripción,
            Data = datos, Extensión = extensión, Fecha = Ahora(), Usuario = m.Usuario ?? "",
        });
        return id;
    }
    #endregion

    #region Oficinas y reclamaciones
    internal List<Oficina> Oficinas() => d.Oficinas;
    internal List<TipoReclamación> TiposReclamaciones() => d.TiposReclamaciones;

    internal List<Reclamación> ReclamacionesDe(Miembro m) =>
        [.. d.Reclamaciones.Where(r => r.CódigoSocio == m.Socio.Código).OrderBy(r => r.ReclamaciónId)];

    internal List<ReclamaciónRespuesta> RespuestasDe(Miembro m)
    {
        var propias = ReclamacionesDe(m).Select(r => r.ReclamaciónId).ToHashSet();
        return [.. d.ReclamacionesRespuestas.Where(r => propias.Contains(r.ReclamaciónId)).OrderBy(r => r.ReclamaciónRespuestaId)];
    }

    internal long CrearReclamación(Miembro m, int tipo, string descripción)
    {
        if (!d.TiposReclamaciones.Any(t => t.TipoReclamaciónId == tipo))
            throw new Rechazo($"El tipo de reclamación {tipo} no existe");
        if (string.IsNullOrWhiteSpace(descripción)) throw new Rechazo("La descripción es obligatoria");
        var id = ++últimoId;
        d.Reclamaciones.Add(new()
        {
            ReclamaciónId = id, TipoReclamación = (byte)tipo, CódigoSocio = m.Socio.Código, Descripción = descripción, Fecha = Ahora(), Estado = 1,
        });
        return id;
    }
    #endregion

    #region Solicitudes del socio
    static object SolicitudSocio(long id, string tipo, string? subTipo, string texto, Miembro m, DateTime fecha, byte estado, string? descripción = null) =>
        new
        {
            SolicitudSocioId = id, Tipo = tipo, SubTipo = subTipo ?? "", Texto = texto, CódigoSocio = m.Socio.Código,
            FechaSolicitada = fecha, Estado = estado, FechaCompletada = (DateTime?)null, Descripción = descripción,
        };

    /// <summary>Every stored request of the member (complaints, loans, savings changes, new savings) as a SolicitudSocio.</summary>
    internal List<object> SolicitudesSocio(Miembro m)
    {
        var c = m.Socio.Código;
        var lista = new List<(DateTime Fecha, object Registro)>();
        foreach (var r in d.Reclamaciones.Where(x => x.CódigoSocio == c))
            lista.Add((r.Fecha, SolicitudSocio(r.ReclamaciónId, "Reclamaciones",
                d.TiposReclamaciones.FirstOrDefault(t => t.TipoReclamaciónId == r.TipoReclamación)?.Nombre,
                r.Descripción, m, r.Fecha, r.Estado, r.Descripción)));
        foreach (var s in d.SolicitudesPréstamos.Where(x => x.CódigoSocio == c))
            lista.Add((s.Fecha, SolicitudSocio(s.SolicitudPréstamoId, "Solicitudes prestamos", TipoDePréstamo(s.Tipo)?.Nombre,
                string.Join("|", s.Monto.ToString(Inv), s.Plazo.ToString(Inv), s.Tasa.ToString(Inv), s.Cuota.ToString(Inv)), m, s.Fecha, s.Estado)));
        foreach (var v in d.VariacionesAhorros.Where(x => x.CódigoSocio == c))
            lista.Add((v.Fecha, SolicitudSocio(v.SolicitudVariaciónAhorroId, "Variaciones ahorros",
                m.Ahorros.FirstOrDefault(a => a.CodigoCuenta == v.CódigoCuenta)?.TipoDescripcion,
                v.Monto.ToString(Inv), m, v.Fecha, v.Estado)));
        foreach (var s in d.SolicitudesAhorros.Where(x => x.CódigoSocio == c))
            lista.Add((s.Fecha, SolicitudSocio(s.SolicitudAhorroId, "Solicitudes ahorros",
                d.TiposAhorros.FirstOrDefault(t => t.TipoAhorroId == s.TipoAhorroId)?.Nombre,
                s.Monto.ToString(Inv), m, s.Fecha, s.Estado)));
        return [.. lista.OrderByDescending(x => x.Fecha).Select(x => x.Registro)];
    }
    #endregion
}

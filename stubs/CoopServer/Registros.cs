// Stand-in for the cooperative's REST server: the plain records it keeps, under the app's
// model property names (accents included). A few server-only fields sit beside them.
namespace CoopServer;

public sealed class Credenciales
{
    public string UserName { get; set; } = "";
    public string Password { get; set; } = "";
}

public sealed class Socio
{
    public int Código { get; set; }
    public int CódigoAnterior { get; set; }
    public string Cédula { get; set; } = "";
    public string Nombre { get; set; } = "";
    public string DistritoCooperativo { get; set; } = "";
}

/// <summary>A member with the app user (if any) and everything the statement shows.</summary>
public sealed class Miembro
{
    public string? Usuario { get; set; }
    public string? Contraseña { get; set; }
    public DateTime FechaNacimiento { get; set; }
    public bool RequiereCuentaBancaria { get; set; }
    public bool PuedeSolicitarPréstamoTemporada { get; set; }
    public string? PuedeSolicitarPréstamoTemporadaDescripción { get; set; }
    public Socio Socio { get; set; } = new();
    public List<Ahorro> Ahorros { get; set; } = [];
    public List<Crédito> Créditos { get; set; } = [];
    /// <summary>Transactions by account code (savings and credits).</summary>
    public Dictionary<int, List<Transacción>> Transacciones { get; set; } = [];
    public List<InterésGanado> InteresesGanados { get; set; } = [];
    public List<Institución> Instituciones { get; set; } = [];
    public Sueldo Sueldo { get; set; } = new();
    public List<FacturaPendiente> FacturasPendientes { get; set; } = [];
    public List<OtraCuenta> OtrasCuentas { get; set; } = [];
}

public sealed class Ahorro
{
    public int Tipo { get; set; }
    public string TipoDescripcion { get; set; } = "";
    public int CodigoCuenta { get; set; }
    public DateTime Apertura { get; set; }
    public decimal Descuento { get; set; }
    public decimal Balance { get; set; }
    public decimal AplicadoAnterior { get; set; }
    public decimal AplicadoActual { get; set; }
    /// <summary>Server only: the part of the balance pledged as a guarantee.</summary>
    public decimal Pignorado { get; set; }
}

public sealed class Crédito
{
    public int Id { get; set; }
    public int Tipo { get; set; }
    public string TipoDescripcion { get; set; } = "";
    public int CodigoCuenta { get; set; }
    public DateTime Otorgamiento { get; set; }
    public decimal Descuento { get; set; }
    public decimal BalanceCapital { get; set; }
    public decimal InterésPendiente { get; set; }
    public decimal AplicadoAnterior { get; set; }
    public decimal AplicadoActual { get; set; }
}

public sealed class Transacción
{
    public DateTime Fecha { get; set; }
    public string Tipo { get; set; } = "";
    public decimal Monto { get; set; }
}

public sealed class InterésGanado
{
    public int CodigoCuenta { get; set; }
    public string Tipo { get; set; } = "";
    public DateTime Fecha { get; set; }
    public decimal Monto { get; set; }
}

public sealed class Institución
{
    public int Institucion { get; set; }
    public string InstitucionDescripcion { get; set; } = "";
    public string NumeroTarjeta { get; set; } = "";
    public decimal SueldoBruto { get; set; }
    public decimal Descuento { get; set; }
    public decimal SueldoNeto { get; set; }
}

public sealed class Sueldo
{
    public decimal SueldoBrutoAnterior { get; set; }
    public decimal DescuentoAnterior { get; set; }
    public decimal SueldoNetoAnterior { get; set; }
    public decimal DescuentoActual { get; set; }
    public decimal VariaciónDescuento { get; set; }
    public decimal SueldoNetoActual { get; set; }
    public decimal SueldoNetoDisponible { get; set; }
}

public sealed class FacturaPendiente
{
    public int Cantidad { get; set; }
    public decimal Monto { get; set; }
    public decimal Total { get; set; }
}

public sealed class OtraCuenta
{
    public string Tipo { get; set; } = "";
    public string TipoDescripcion { get; set; } = "";
    public decimal AplicadoAnterior { get; set; }
    public decimal AplicadoActual { get; set; }
    public decimal Balance { get; set; }
}

public sealed class TipoPréstamo
{
    public int Tipo { get; set; }
    public string Descripción { get; set; } = "";
    public byte PlazoMáximo { get; set; }
    public decimal MontoMáximo { get; set; }
    public decimal TasaInterésAnual { get; set; }
}

public sealed class TipoPrestamoTemporada
{
    public long TipoPrestamoTemporadaId { get; set; }
    public int TipoCuentaId { get; set; }
    public string TipoCuenta { get; set; } = "";
    public decimal MontoDesde { get; set; }
    public decimal MontoHasta { get; set; }
    public decimal MontoIncremento { get; set; }
    public decimal TasaInterésAnual { get; set; }
    public int PlazoMáximoMeses { get; set; }
}

public sealed class TipoAhorro
{
    public int TipoAhorroId { get; set; }
    public string Nombre { get; set; } = "";
    /// <summary>Server only: the balance that must stay in an account of this type.</summary>
    public decimal Minimo { get; set; }
}

public sealed class TipoReclamación
{
    public byte TipoReclamaciónId { get; set; }
    public string Nombre { get; set; } = "";
}

/// <summary>
/// An office.
/// </summary>
public sealed class Oficina
{
    public byte OficinaId { get; set; }
    public string Nombre { get; set; } = "";
    public string Dirección { get; set; } = "";
    public string Teléfono { get; set; } = "";
    public double Longitud { get; set; }
    public double Latitud { get; set; }
}

public sealed class SolicitudPréstamo
{
    /// <summary>Server only: the request's number.</summary>
    public long SolicitudPréstamoId { get; set; }
    public int CódigoSocio { get; set; }
    public int Tipo { get; set; }
    public decimal Monto { get; set; }
    public byte Plazo { get; set; }
    public decimal Tasa { get; set; }
    public decimal Cuota { get; set; }
    public DateTime Fecha { get; set; }
    public byte Estado { get; set; }
}

public sealed class SolicitudAhorro
{
    public long SolicitudAhorroId { get; set; }
    public int CódigoSocio { get; set; }
    public int TipoAhorroId { get; set; }
    public decimal Monto { get; set; }
    public DateTime Fecha { get; set; }
    public byte Estado { get; set; }
    public string? Usuario { get; set; }
    public string? TipoAhorroDescripción { get; set; }
}

public sealed class VariaciónAhorro
{
    public long SolicitudVariaciónAhorroId { get; set; }
    public int CódigoSocio { get; set; }
    public int CódigoCuenta { get; set; }
    public decimal Monto { get; set; }
    public DateTime Fecha { get; set; }
    public byte Estado { get; set; }
}

public sealed class SolicitudRetiroAhorro
{
    public long SolicitudRetiroAhorroId { get; set; }
    public int CódigoSocio { get; set; }
    public int TipoCuentaId { get; set; }
    public decimal Balance { get; set; }
    public decimal MontoPignorado { get; set; }
    public decimal MontoRetiro { get; set; }
    public DateTime Fecha { get; set; }
    public byte EstadoId { get; set; }
}

public sealed class Reclamación
{
    public long ReclamaciónId { get; set; }
    public byte TipoReclamación { get; set; }
    public int CódigoSocio { get; set; }
    public string Descripción { get; set; } = "";
    public DateTime Fecha { get; set; }
    public byte Estado { get; set; }
}

public sealed class ReclamaciónRespuesta
{
    public long ReclamaciónRespuestaId { get; set; }
    public long ReclamaciónId { get; set; }
    public string Respuesta { get; set; } = "";
    public DateTime Fecha { get; set; }
    public string Usuario { get; set; } = "";
}

public sealed class SolicitudAcceso
{
    public long SolicitudAccesoId { get; set; }
    public string Usuario { get; set; } = "";
    public string Cédula { get; set; } = "";
    public int CódigoSocio { get; set; }
    public string Nombres { get; set; } = "";
    public string Apellidos { get; set; } = "";
    public string CorreoElectrónico { get; set; } = "";
    public string Teléfono { get; set; } = "";
    public DateTime Fecha { get; set; }
    /// <summary>Server only: the password asked for.</summary>
    public string Contraseña { get; set; } = "";
}

public sealed class Imagen
{
    public long ImagenId { get; set; }
    public string Entidad { get; set; } = "";
    public long ReferenciaId { get; set; }
    public string Nombre { get; set; } = "";
    public string Descripción { get; set; } = "";
    public byte[] Data { get; set; } = [];
    public string Extensión { get; set; } = "";
    public DateTime Fecha { get; set; }
    public string Usuario { get; set; } = "";
}

/// <summary>The seed file's shape (datos.json) and the store's state.</summary>
public sealed class Datos
{
    public Credenciales Invitado { get; set; } = new();
    public List<Miembro> Miembros { get; set; } = [];
    public List<TipoPréstamo> TiposPréstamos { get; set; } = [];
    public List<TipoPrestamoTemporada> TiposPrestamosTemporada { get; set; } = [];
    public List<TipoAhorro> TiposAhorros { get; set; } = [];
    public List<TipoReclamación> TiposReclamaciones { get; set; } = [];
    public List<Oficina> Oficinas { get; set; } = [];
    public List<SolicitudPréstamo> SolicitudesPréstamos { get; set; } = [];
    public List<SolicitudAhorro> SolicitudesAhorros { get; set; } = [];
    public List<VariaciónAhorro> VariacionesAhorros { get; set; } = [];
    public List<SolicitudRetiroAhorro> SolicitudesRetirosAhorros { get; set; } = [];
    public List<Reclamación> Reclamaciones { get; set; } = [];
    public List<ReclamaciónRespuesta> ReclamacionesRespuestas { get; set; } = [];
    public List<SolicitudAcceso> SolicitudesAcceso { get; set; } = [];
    public List<Imagen> Imágenes { get; set; } = [];
}

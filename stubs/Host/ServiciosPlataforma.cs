// Stand-in for the phone (not the real Android/iOS platform): the device services that
// Xamarin.Forms asks of a platform (Device.PlatformServices, Device.Info, system styles).
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CoopHost
{
    sealed class ServiciosPlataforma : IPlatformServices
    {
        static readonly HttpClient http = new HttpClient();

        /// <summary>
        /// Always false here, whereas on Android it is true on any thread other than the UI thread;
        /// Xamarin.Forms code that checks it before marshalling a call therefore never marshals
        /// here.
        /// </summary>
        public bool IsInvokeRequired => false;

        /// <summary>
        /// Always Light here; on Android it follows the system's night mode and gives Dark when
        /// that mode is on.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        // There is no UI thread here: "the main thread" is whichever thread calls, and the
        // action runs at once. Async view-model code then continues deterministically.
        public void BeginInvokeOnMainThread(Action action) => action();

        public Ticker CreateTicker() => new Reloj();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            var hash = MD5.HashData(Encoding.UTF8.GetBytes(input));
            return Convert.ToHexString(hash).ToLowerInvariant();
        }

        // Android's sizes, in device-independent units.
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 14;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Title: return 24;
                default:
                    return typeof(Entry).IsAssignableFrom(targetElementType)
                        || typeof(Editor).IsAssignableFrom(targetElementType) ? 18 : 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        // A rough size for native controls: text width from its length, one line high.
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            string texto = (view as Label)?.Text ?? (view as Button)?.Text ?? (view as Entry)?.Text;
            double letra = (view as Label)?.FontSize ?? (view as Button)?.FontSize ?? 14;
            double ancho = Math.Max(40, (texto?.Length ?? 0) * letra * 0.55);
            double alto = Math.Max(20, letra * 1.4);
            if (view is Button || view is Entry || view is Picker || view is DatePicker) alto = Math.Max(alto, 44);
            if (!double.IsInfinity(widthConstraint)) ancho = Math.Min(ancho, widthConstraint);
            if (!double.IsInfinity(heightConstraint)) alto = Math.Min(alto, heightConstraint);
            return new SizeRequest(new Size(ancho, alto));
        }

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var respuesta = await http.GetAsync(uri, cancellationToken).ConfigureAwait(false);
            respuesta.EnsureSuccessStatusCode();
            return await respuesta.Content.ReadAsStreamAsync(cancellationToken).ConfigureAwait(false);
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new Almacén();

        /// <summary>
        /// Android opens the URI by starting an activity to view it; here the URI is only handed to
        /// Plataforma.RegistrarUri instead.
        /// </summary>
        public void OpenUriAction(Uri uri) => Plataforma.RegistrarUri(uri);

        public void QuitApplication() { }

        // A real timer: the callback runs on a thread-pool thread every interval until it returns false.
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ =>
            {
                if (callback()) timer.Change(interval, Timeout.InfiniteTimeSpan);
                else timer.Dispose();
            }, null, Timeout.Infinite, Timeout.Infinite);
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }
    }

    // The app's private storage (used by XF's image cache): a folder under the temp directory.
    sealed class Almacén : IIsolatedStorageFile
    {
        static readonly string raíz = Path.Combine(Path.GetTempPath(), "coophost-almacen");

        static string Ruta(string ruta) => Path.Combine(raíz, ruta);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Ruta(path)));
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Ruta(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Ruta(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) =>
            Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Ruta(path))));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) =>
            OpenFileAsync(path, mode, access, FileShare.Read);
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Ruta(path)));
            return Task.FromResult<Stream>(new FileStream(Ruta(path), mode, access, share));
        }
    }

    // Animations' clock: a 16 ms timer while any animation runs.
    sealed class Reloj : Ticker
    {
        Timer timer;

        protected override void EnableTimer() =>
            timer = new Timer(_ => SendSignals(), null, 16, 16);

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    // A phone screen of 360x640 units at 3x.
    sealed class InfoDispositivo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    // The platform's own styles (Device.Styles.*), as plain label styles.
    sealed class RecursosDelSistema : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var recursos = new ResourceDictionary();
            void Estilo(string clave, NamedSize tamaño) =>
                recursos[clave] = new Style(typeof(Label))
                {
                    Setters = { new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(tamaño, typeof(Label)) } }
                };
            Estilo(Device.Styles.TitleStyleKey, NamedSize.Title);
            Estilo(Device.Styles.SubtitleStyleKey, NamedSize.Subtitle);
            Estilo(Device.Styles.BodyStyleKey, NamedSize.Body);
            Estilo(Device.Styles.CaptionStyleKey, NamedSize.Caption);
            Estilo(Device.Styles.ListItemTextStyleKey, NamedSize.Default);
            Estilo(Device.Styles.ListItemDetailTextStyleKey, NamedSize.Small);
            return recursos;
        }
    }
}

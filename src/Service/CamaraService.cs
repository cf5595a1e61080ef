/*
 * Wraps the media plugin so callers can pick a photo from the gallery or take one with the camera,
 * each returning a MediaFile or null. The constructor initializes the plugin, and Instancia hands
 * out one shared, lazily created object so callers need not construct their own. A
 * TaskCanceledException is turned into a null result instead of an error. A null result can
 * therefore mean unsupported hardware, an unavailable camera or a cancelled picker.
 */
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Threading.Tasks;

namespace Brinebex.CoopApp.Service
{
    public class CamaraService
    {
        #region Ctor

        public CamaraService()
        {
            CrossMedia.Current.Initialize();
        }

        private static CamaraService _Instancia;
        /// <summary>
        /// Built on the first read; every later read returns that same object, so the plugin is
        /// initialized once through this path.
        /// </summary>
        public static CamaraService Instancia
        {
            get
            {
                if (_Instancia == null)
                    _Instancia = new CamaraService();

                return _Instancia;
            }
        }
        #endregion
        #region Seleccionar

        /// <summary>
        /// Picks from the gallery; null when picking is not supported or the picker is cancelled.
        /// </summary>
        public async Task<MediaFile> Seleccionar()
        {
            MediaFile _MediaFile = null;
            try
            {
                if (!CrossMedia.Current.IsPickPhotoSupported)
                    return null;

                _MediaFile = await CrossMedia.Current.PickPhotoAsync();
            }
            catch (TaskCanceledException)
            {
                _MediaFile = null;
            }

            return _MediaFile;
        }
        #endregion
        #region Capturar

        public async Task<MediaFile> Capturar()
        {
            MediaFile _MediaFile = null;

            // Makes a unique file name: the GUID's 32 hex digits with the dashes removed,
            // uppercased, then ".jpg".
            string _Guid = Guid.NewGuid().ToString();
            _Guid = _Guid.Replace("-", string.Empty);
            _Guid = _Guid.Trim().ToUpper();
            _Guid = _Guid + ".jpg";

            try
            {
                // Both conditions must hold; otherwise the result is null, the same as a cancelled
                // capture.
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                    return null;

                StoreCameraMediaOptions Opciones = new StoreCameraMediaOptions
                {
                    Name = _Guid,
                    PhotoSize = PhotoSize.Small,
                    ModalPresentationStyle = MediaPickerModalPresentationStyle.OverFullScreen
                };

                _MediaFile = await CrossMedia.Current.TakePhotoAsync(Opciones);
            }
            catch (TaskCanceledException)
            {
                _MediaFile = null;
            }

            return _MediaFile;
        }
        #endregion
    }
}

/*
 * Stores a photo as an image record linked to an entity and a reference id. GuardarFoto takes the
 * description and the extension from the photo's path and passes them to Insert. Insert first
 * posts the raw file as multipart form data to the Upload action. Only when that upload is
 * accepted does it call the image creation action through the base Execute. It returns the new id,
 * or 0 when either step fails.
 */
using Brinebex.CoopApp.Helpers;
using Brinebex.CoopApp.Model;
using Plugin.Media.Abstractions;
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace Brinebex.CoopApp.Service
{
    public class ImagenService : ServiceBase<Imagen>
    {
        public ImagenService(bool ShowProgress)
            : base(ShowProgress)
        {
        }

        #region GuardarFoto
        public async Task<long> GuardarFoto(long ReferenciaId, MediaFile File, string Nombre, string NombreArchivo, string Entidad)
        {
            // For a path ending in IMG_01.jpg this gives the description IMG_01 and, once the dot
            // is removed, the extension jpg.
            var Descripcion = Path.GetFileNameWithoutExtension(File.Path);
            var Extensión = Path.GetExtension(File.Path).Replace(".", string.Empty);

            return await Insert(Entidad, ReferenciaId, Nombre, Descripcion, File, Extensión, NombreArchivo);
        }
        #endregion
        #region Insert
        /// <summary>
        /// Returns the new image id, or 0 if the upload or the record fails. The values are escaped
        /// in the query string.
        /// </summary>
        public async Task<long> Insert(string Entidad, long ReferenciaId, string Nombre, string Descripción, MediaFile File, string Extensión, string FileName)
        {
            // The record is created only after the file upload succeeds; a failed upload skips the
            // call entirely and returns 0.
            if (await UploadFile(File))
            {
                var Result = await Execute(string.Format("CreaImagen?Entidad={0}&ReferenciaId={1}&Nombre={2}&Descripción={3}&Extensión={4}&FileName={5}",
                                    Uri.EscapeDataString(Entidad), ReferenciaId, Uri.EscapeDataString(Nombre), Uri.EscapeDataString(Descripción),
                                    Uri.EscapeDataString(Extensión), Uri.EscapeDataString(FileName)));

                // A null or non-numeric reply yields 0, so callers test for a value above 0 to
                // detect success.
                if (Result != null && Functions.IsNumeric(Result))
                    return (long)Result;
                else
                    return 0;
            }

            return 0;
        }
        private async Task<bool> UploadFile(MediaFile _mediaFile)
        {
            MultipartFormDataContent FormData = new MultipartFormDataContent();
            // The part name and the file name are wrapped in literal double quotes; the file name
            // sent is the photo's full device path.
            FormData.Add(new StreamContent(_mediaFile.GetStream()), "\"file\"", "\"" + _mediaFile.Path + "\"");

            using (FormData)
            using (HttpClient httpClient = new HttpClient())
            {
                // RestUrl is used as a format string whose placeholder receives the action name
                // Upload.
                var url = string.Format(Constants.RestUrl, "Upload");

                var response = await httpClient.PostAsync(url, FormData);
                var Respuesta = await response.Content.ReadAsStringAsync();
                httpClient.Dispose();

                // A success status with any reply other than "no files" counts as stored.
                return response.IsSuccessStatusCode && Respuesta != "no files";
            }
        }
        #endregion
    }
}

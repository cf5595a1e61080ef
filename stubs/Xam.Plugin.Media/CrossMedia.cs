// Stand-in replacing the NuGet package Xam.Plugin.Media, which is not served here:
// a camera that writes a blank placeholder JPEG for each photo taken, and a gallery that
// holds the last photo taken.
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static MediaDevice Current { get; } = new MediaDevice();
    }

    public class MediaDevice
    {
        // A 1x1 white baseline JPEG: SOI, quantization table, frame header, one DC and one AC
        // Huffman table, scan header, two bytes of scan data, EOI.
        private static readonly byte[] BlankJpeg = BuildBlankJpeg();

        private MediaFile _LastPhoto;

        public bool IsCameraAvailable { get; set; } = true;
        public bool IsTakePhotoSupported { get; set; } = true;
        public bool IsPickPhotoSupported { get; set; } = true;

        public Task<bool> Initialize()
        {
            return Task.FromResult(true);
        }

        /// <summary>The last photo taken, or null when none was taken yet.</summary>
        public Task<MediaFile> PickPhotoAsync()
        {
            return Task.FromResult(_LastPhoto);
        }

        /// <summary>Writes the placeholder photo as options.Name in a temporary folder.</summary>
        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            string folder = Path.Combine(Path.GetTempPath(), "Plugin.Media");
            Directory.CreateDirectory(folder);

            string path = Path.Combine(folder, Path.GetFileName(options.Name));
            File.WriteAllBytes(path, BlankJpeg);

            _LastPhoto = new MediaFile(path);
            return Task.FromResult(_LastPhoto);
        }

        private static byte[] BuildBlankJpeg()
        {
            var bytes = new MemoryStream();
            bytes.Write(new byte[] { 0xFF, 0xD8 }, 0, 2);                       // SOI

            bytes.Write(new byte[] { 0xFF, 0xDB, 0x00, 0x43, 0x00 }, 0, 5);     // DQT, table 0
            for (int i = 0; i < 64; i++)
                bytes.WriteByte(1);                                              // every step 1

            bytes.Write(new byte[]                                               // SOF0
            {
                0xFF, 0xC0, 0x00, 0x0B, 0x08,                                    // 8-bit samples
                0x00, 0x01, 0x00, 0x01,                                          // 1 line, 1 column
                0x01, 0x01, 0x11, 0x00                                           // one gray component
            }, 0, 13);

            WriteHuffmanTable(bytes, 0x00, 0x0A);   // DC: the only code "0" means a 10-bit value
            WriteHuffmanTable(bytes, 0x10, 0x00);   // AC: the only code "0" means end of block

            bytes.Write(new byte[]                                               // SOS
            {
                0xFF, 0xDA, 0x00, 0x08, 0x01, 0x01, 0x00, 0x00, 0x3F, 0x00
            }, 0, 10);

            // Bits: "0" + 1111111000 (DC 1016, i.e. white) + "0" (end of block), padded with 1s.
            bytes.Write(new byte[] { 0x7F, 0x87 }, 0, 2);

            bytes.Write(new byte[] { 0xFF, 0xD9 }, 0, 2);                       // EOI
            return bytes.ToArray();
        }

        private static void WriteHuffmanTable(Stream bytes, byte classAndId, byte symbol)
        {
            bytes.Write(new byte[] { 0xFF, 0xC4, 0x00, 0x14, classAndId, 0x01 }, 0, 6);
            for (int i = 0; i < 15; i++)
                bytes.WriteByte(0);                                              // no longer codes
            bytes.WriteByte(symbol);
        }
    }
}

// Stand-in replacing the NuGet package Xam.Plugin.Media, which is not served here:
// a photo file on disk.
using System.IO;

namespace Plugin.Media.Abstractions
{
    public class MediaFile
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        /// <summary>A new read stream on the file; the caller disposes it.</summary>
        public Stream GetStream()
        {
            return File.OpenRead(Path);
        }
    }
}

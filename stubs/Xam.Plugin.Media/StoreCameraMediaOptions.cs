// Stand-in replacing the NuGet package Xam.Plugin.Media, which is not served here:
// how a photo is to be taken and stored.
namespace Plugin.Media.Abstractions
{
    public class StoreCameraMediaOptions
    {
        /// <summary>The file name the photo is stored under.</summary>
        public string Name { get; set; }

        public PhotoSize PhotoSize { get; set; }

        public MediaPickerModalPresentationStyle ModalPresentationStyle { get; set; }
    }

    public enum PhotoSize
    {
        Small
    }

    public enum MediaPickerModalPresentationStyle
    {
        OverFullScreen
    }
}

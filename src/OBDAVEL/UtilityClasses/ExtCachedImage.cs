using Xamarin.Forms;

namespace OBDAVEL.UtilityClasses
{
    /// <summary>
    /// An image the platform keeps in its cache; it shows the placeholder while it loads or when
    /// it cannot be had.
    /// </summary>
    public class ExtCachedImage : Image
    {
        public ImageSource LoadingPlaceholder { get; set; }
        public ImageSource ErrorPlaceholder { get; set; }
        public bool FadeAnimationEnabled { get; set; }
        public bool FadeAnimationForCachedImages { get; set; }
        public int CacheDuration { get; set; }
        public bool DownsampleToViewSize { get; set; }
    }
}

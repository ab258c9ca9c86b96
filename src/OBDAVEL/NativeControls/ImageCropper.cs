using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace OBDAVEL.NativeControls
{
    /// <summary>
    /// The device's camera and photo gallery: the picture the user takes or picks, cropped, as a
    /// file; null when the user cancels.
    /// </summary>
    public interface IImagePicker
    {
        Task<string> PickImage(bool FromCamera);
    }

    /// <summary>
    /// Takes or picks a picture and hands its file to Success.
    /// </summary>
    public class ImageCropper : IDisposable
    {
        public Action<string> Success { get; set; }

        public Task ShowCamera(Page page)
        {
            return Show(true);
        }

        public Task ShowGallary(Page page)
        {
            return Show(false);
        }

        private async Task Show(bool FromCamera)
        {
            string ImageFile = await DependencyService.Get<IImagePicker>().PickImage(FromCamera);
            if (!string.IsNullOrEmpty(ImageFile))
                Success?.Invoke(ImageFile);
        }

        public void Dispose()
        {
            Success = null;
        }
    }
}

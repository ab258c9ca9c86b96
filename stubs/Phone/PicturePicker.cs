// Stand-in for the phone's camera and photo gallery: the user "takes" or "picks" a picture, and the
// app gets it as a small picture file.
using System;
using System.IO;
using System.Threading.Tasks;
using OBDAVEL.NativeControls;

namespace OBDAVEL.Phone
{
    class PicturePicker : IImagePicker
    {
        private static readonly byte[] Picture = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==");
        private readonly Phone Phone;

        public PicturePicker(Phone phone) { Phone = phone; }

        public Task<string> PickImage(bool FromCamera)
        {
            Phone.Print("picker: " + (FromCamera ? "camera" : "gallery"));
            string file = Path.Combine(Path.GetTempPath(), "obdavel-picture-" + Guid.NewGuid().ToString("N") + ".png");
            File.WriteAllBytes(file, Picture);
            return Task.FromResult(file);
        }
    }
}

// Stand-in for the phone's gallery (IPicturePicker): picking an image hands a small PNG file the phone
// writes for it, and prints "picked: FILE".
using System;
using System.IO;
using System.Threading.Tasks;
using OBDAVEL.Models;

namespace OBDAVEL.Phone
{
    public class Gallery : IPicturePicker
    {
        // A 1x1 PNG.
        private static readonly byte[] Png = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==");
        private readonly Phone Phone;
        private readonly string Folder = Path.Combine(Path.GetTempPath(), "obdavel-gallery");
        private int count;

        public Gallery(Phone phone) { Phone = phone; }

        public Task<string> PickImageAsync()
        {
            Directory.CreateDirectory(Folder);
            string file = Path.Combine(Folder, "IMG_" + (++count).ToString("0000") + ".png");
            File.WriteAllBytes(file, Png);
            Phone.Print("picked: " + file);
            return Task.FromResult(file);
        }
    }
}

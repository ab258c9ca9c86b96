// Stand-in for the phone's device services that the app asks DependencyService for.
using System;
using OBDAVEL.Models;
using OBDAVEL.UtilityClasses;
using Xamarin.Forms;

namespace OBDAVEL.Phone
{
    static class DeviceServices
    {
        public static void Register(Phone phone)
        {
            DependencyService.RegisterSingleton<IMessage>(new Toast(phone));
            DependencyService.RegisterSingleton<ICloseApplication>(new Closer(phone));
            DependencyService.RegisterSingleton<IIPAddressManager>(new Network());
            DependencyService.RegisterSingleton<AppVersionBuild>(new Version());
            DependencyService.RegisterSingleton<OBDAVEL.NativeControls.IPaymentGateway>(new PaymentGateway(phone));
            DependencyService.RegisterSingleton<IGameSound>(new Sound(phone));
            DependencyService.RegisterSingleton<IGPSPermission>(new GPSPermission());
            DependencyService.RegisterSingleton<OBDAVEL.NativeControls.IImagePicker>(new PicturePicker(phone));
        }

        class Toast : IMessage
        {
            private readonly Phone Phone;
            public Toast(Phone phone) { Phone = phone; }
            public void ShortAlert(string message, int scaleY) => Phone.Print("toast: " + message);
            public void LongAlert(string message, int scaleY) => Phone.Print("toast: " + message);
            public void LongTopAlert(string message, int scaleY) => Phone.Print("toast: " + message);
            public void LongBottomAlert(string message, int scaleY) => Phone.Print("toast: " + message);
        }

        class Closer : ICloseApplication
        {
            private readonly Phone Phone;
            public Closer(Phone phone) { Phone = phone; }
            public void closeApplication() => Phone.Close();
        }

        class Network : IIPAddressManager
        {
            public string GetIPAddress() => "127.0.0.1";
        }

        class Version : AppVersionBuild
        {
            public string GetVersionNumber() => Environment.GetEnvironmentVariable("OBDAVEL_APP_VERSION") ?? "1.0.0";
        }
    }
}

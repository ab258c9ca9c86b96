namespace OBDAVEL.UtilityClasses
{
    /// <summary>
    /// The device's toasts.
    /// </summary>
    public interface IMessage
    {
        void ShortAlert(string message, int scaleY);
        void LongAlert(string message, int scaleY);
        void LongTopAlert(string message, int scaleY);
        void LongBottomAlert(string message, int scaleY);
    }
}

namespace OBDAVEL.Models
{
    /// <summary>
    /// Device services the phone registers in DependencyService.
    /// </summary>
    public interface ICloseApplication
    {
        void closeApplication();
    }

    public interface IIPAddressManager
    {
        string GetIPAddress();
    }

    public interface AppVersionBuild
    {
        string GetVersionNumber();
    }

    /// <summary>
    /// The device's player of the game's sound effects.
    /// </summary>
    public interface IGameSound
    {
        void PlaySound(string SoundName);
    }
}

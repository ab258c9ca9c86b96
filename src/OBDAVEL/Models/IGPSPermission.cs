namespace OBDAVEL.Models
{
    /// <summary>
    /// The device's location service, registered by the phone.
    /// </summary>
    public interface IGPSPermission
    {
        bool IsLocationEnabled();
    }
}

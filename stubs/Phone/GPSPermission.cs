// Stand-in for the phone's location service (IGPSPermission): whether the device's location is on. The
// device's answer is the environment variable OBDAVEL_PERMISSION, as for Plugin.Permissions: off when Denied.
using System;
using OBDAVEL.Models;

namespace OBDAVEL.Phone
{
    class GPSPermission : IGPSPermission
    {
        public bool IsLocationEnabled() =>
            !string.Equals(Environment.GetEnvironmentVariable("OBDAVEL_PERMISSION"), "Denied", StringComparison.OrdinalIgnoreCase);
    }
}

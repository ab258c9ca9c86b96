// Stand-in for Plugin.Permissions: CrossPermissions.Current, the device's answer to permission checks and
// requests. The device's answer is the environment variable OBDAVEL_PERMISSION: Granted (the default) or Denied.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static IPermissions Current { get; } = new DevicePermissions();

        private sealed class DevicePermissions : IPermissions
        {
            public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
            {
                // Every permission gets the same answer here, unlike Plugin.Permissions, which
                // reports each permission's own status on the device.
                return Task.FromResult(DeviceAnswer());
            }

            public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
            {
                var results = new Dictionary<Permission, PermissionStatus>();
                foreach (var permission in permissions)
                    results[permission] = DeviceAnswer();
                return Task.FromResult(results);
            }

            private static PermissionStatus DeviceAnswer()
            {
                string answer = Environment.GetEnvironmentVariable("OBDAVEL_PERMISSION");
                if (string.IsNullOrEmpty(answer))
                    return PermissionStatus.Granted;
                if (Enum.TryParse(answer, true, out PermissionStatus status) && Enum.IsDefined(typeof(PermissionStatus), status))
                    return status;
                throw new InvalidOperationException("OBDAVEL_PERMISSION must be Granted or Denied, not '" + answer + "'.");
            }
        }
    }
}

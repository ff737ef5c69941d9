/*
 * Permission kinds, with NONE set to -1, and the three states a permission can be in.
 */
namespace Fenralor.Utils.RuntimePermissions
{
    public enum MultiPlatformPermissions
    {
        NONE = -1,
        LOCATION = 0,
        CAMERA = 1,
    }

    public enum PermissionStatus
    {
        UNDETERMINED = 0,
        GRANTED = 1,
        DENIED = 2
    }
}

// Stands in for the Android runtime-permission plugin (RuntimePermisions), which asks the user
// for a permission and reports the answer. There is no Android here: granting answers the
// callback at once with true.
using System;

public static class RuntimePermisions
{
    public enum NoodleAndroidPermission
    {
        WRITE_EXTERNAL_STORAGE
    }

    /// <summary>Told whether the permission asked for was granted.</summary>
    public static event Action<bool> PermissionRequestCallback;

    public static void GrantPermission(NoodleAndroidPermission permission)
    {
        Console.WriteLine("Permission " + permission + " granted (no Android here)");
        Action<bool> callback = PermissionRequestCallback;
        if (callback != null)
        {
            callback(true);
        }
    }
}

using UnityEngine;
using UnityEngine.UI;

public class AndroidMessage : MonoBehaviour
{
    public static void CallStatic(string methodName, params object[] args)
    {
        try
        {

            string javaclassName = "unityplugins.noodlecake.com.NoodlePermissionGranter";
            // The instance is only used to reach the Java class's static method inside the
            // runnable.
            AndroidJavaObject bridge = new AndroidJavaObject(javaclassName);    /* make a new instance */
            AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject context = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");/*get a refrence to the current activity*/
            // Only exceptions raised while setting up the call land in the catch below; anything
            // thrown inside the runnable happens later, on the UI thread.
            context.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                 /* You MUST run this on the main thread
                  * this means we are making a runnable that will delegate the
                  * inside code to android via java.
                  */

                bridge.CallStatic(methodName, args);        /* call the plugins method*/

            }));
        }
        catch(System.Exception ex)
        {
            Debug.LogWarning(ex.Message);
        }
 

    }

    public static void showDialog(string title, string message, string button)
    {
        Debug.Log("Version " + GetSDKInt());
        // API level 23 or lower shows the plugin dialog first; newer levels skip it and go
        // straight to the storage permission request.
        if (GetSDKInt() <= 23)
        {
            CallStatic("CallMessage", title, message, button); /*call the java methodCallMessage and pass everything to it*/
        }else
        {
            OnMessagePopUpCallBackStatic();
        }
        
    }

    public static void OnMessagePopUpCallBackStatic()
    {
        Debug.Log("message callback");
        RuntimePermisions.GrantPermission(RuntimePermisions.NoodleAndroidPermission.WRITE_EXTERNAL_STORAGE);

    }

    /// <summary>
    /// Same body as OnMessagePopUpCallBackStatic, so a change to one must be made to both.
    /// </summary>
    public void OnMessagePopUpCallBack()
    { //this is called by unity when the plugin closes the dialog
        Debug.Log("message callback");
        RuntimePermisions.GrantPermission(RuntimePermisions.NoodleAndroidPermission.WRITE_EXTERNAL_STORAGE);

    }

    public static int GetSDKInt()
    {
        // The using block releases the Java class reference once SDK_INT has been read.
        using (AndroidJavaClass version = new AndroidJavaClass("android.os.Build$VERSION"))
        {
            int result = version.GetStatic<int>("SDK_INT");
            return result;
        }     
    }
}

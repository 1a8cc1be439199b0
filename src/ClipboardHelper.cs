/*
 * Copies a string to the Android system clipboard by calling the Java ClipboardManager through
 * Unity's Java bridge.
 */
using UnityEngine;

public class ClipboardHelper
{
    private class ClipBoardForAndroid
    {
        public static void ExportString(string exportData)
        {
            AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            // The clipboard calls are posted to the activity's UI thread; "simple text" is only
            // the clip's label, and exportData is the text actually copied.
            activity.Call("runOnUiThread", new AndroidJavaRunnable(()=>
            {
                AndroidJavaObject javaClass = activity.Call<AndroidJavaObject>("getSystemService", new object[]{"clipboard"});
                AndroidJavaClass class2 = new AndroidJavaClass("android.content.ClipData");
                AndroidJavaObject obj2 = class2.CallStatic<AndroidJavaObject>("newPlainText", new object[]{"simple text", exportData});
                javaClass.Call("setPrimaryClip", new object[]{obj2});
            }));
        }
    }

    public static void SetClipBoard(string stringValue)
    {       
        ClipBoardForAndroid.ExportString(stringValue);
    }
}

// Stands in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaRunnable). There is no Java
// side here, save Android's clipboard, which the host keeps (EngineHost.Clipboard): the current activity runs
// what is posted to its UI thread at once and gives its clipboard service, ClipData.newPlainText makes a clip of the
// text, and setPrimaryClip keeps it. Other calls do nothing and give back null.
namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        internal string kind;
        internal string text;

        public void Call(string methodName, params object[] args)
        {
            if (kind == "activity" && methodName == "runOnUiThread" && args[0] is AndroidJavaRunnable run) run();
            if (kind == "clipboard" && methodName == "setPrimaryClip" && args[0] is AndroidJavaObject clip) EngineHost.Clipboard = clip.text;
        }
        public T Call<T>(string methodName, params object[] args) =>
            kind == "activity" && methodName == "getSystemService" && args[0] as string == "clipboard" ? Make<T>("clipboard", null) : default;
        public T CallStatic<T>(string methodName, params object[] args) =>
            kind == "android.content.ClipData" && methodName == "newPlainText" ? Make<T>("clip", args[1] as string) : default;
        public T GetStatic<T>(string fieldName) =>
            kind == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" ? Make<T>("activity", null) : default;

        static T Make<T>(string kind, string text) => (T)(object)new AndroidJavaObject { kind = kind, text = text };
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { kind = className; }
    }
}

namespace UnityEngine.Assertions.Comparers
{
    public class FloatComparer
    {
        public static bool AreEqual(float expected, float actual, float error) => System.Math.Abs(actual - expected) <= error;
    }
}

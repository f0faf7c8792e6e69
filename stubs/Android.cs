// Stand-in for the Android device behind UnityEngine's AndroidJavaClass and AndroidJavaObject. It
// answers only the calls the game makes: the current activity's files folder and content resolver,
// and the system setting accelerometer_rotation, which the host can set.
using System;

namespace UnityEngine
{
    public static class Android
    {
        public static string filesDir = ".";
        public static int accelerometerRotation = 1;

        internal static void Reset()
        {
            filesDir = ".";
            accelerometerRotation = 1;
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        /// <summary>
        /// Only three class and method pairs answer here and any other call throws, whereas Unity
        /// forwards every call to Java.
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            object result;
            if (className == "android.app.Activity" && methodName == "getFilesDir") result = new AndroidJavaObject("java.io.File");
            else if (className == "android.app.Activity" && methodName == "getContentResolver") result = new AndroidJavaObject("android.content.ContentResolver");
            else if (className == "java.io.File" && methodName == "getPath") result = Android.filesDir;
            else throw new InvalidOperationException("No method " + className + "." + methodName);
            return (T)result;
        }

        /// <summary>
        /// Does nothing here; Unity's Dispose releases the underlying Java object reference.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") return (T)(object)new AndroidJavaObject("android.app.Activity");
            throw new InvalidOperationException("No field " + className + "." + fieldName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (className == "android.provider.Settings$System" && methodName == "getInt" && (string)args[1] == "accelerometer_rotation")
            {
                return (T)(object)Android.accelerometerRotation;
            }
            throw new InvalidOperationException("No method " + className + "." + methodName);
        }
    }
}

// Stand-in for UnityEngine.AndroidJavaClass / AndroidJavaObject and the Android host behind them
// (AndroidHost, set by the example host): the UnityPlayer's current activity with its launch intent
// and extras, the package manager's launch intents for installed packages, and startActivity.
// Any other Java call is logged and answers default.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Host-facing: what the Android device holds.</summary>
    public static class AndroidHost
    {
        /// <summary>Extras of the intent that launched the app (getIntent().getExtras()).</summary>
        public static Dictionary<string, string> LaunchExtras = new Dictionary<string, string>();
        /// <summary>Packages getLaunchIntentForPackage finds.</summary>
        public static HashSet<string> InstalledPackages = new HashSet<string>();
        /// <summary>The package of each intent passed to startActivity, in order.</summary>
        public static List<string> StartedActivities = new List<string>();

        public static void Reset()
        {
            LaunchExtras.Clear();
            InstalledPackages.Clear();
            StartedActivities.Clear();
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        /// <summary>The Java class, and for a launch intent the package it opens.</summary>
        private readonly string javaClass;
        private string package;

        public AndroidJavaObject(string className, params object[] args)
        {
            javaClass = className;
        }

        private static AndroidJavaObject Make(string className, string package = null)
        {
            return new AndroidJavaObject(className) { package = package };
        }

        public T GetStatic<T>(string fieldName)
        {
            if (javaClass == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
            {
                return Answer<T>(Make("android.app.Activity"));
            }
            return Unknown<T>("GetStatic " + fieldName);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            string key = args.Length > 0 ? args[0] as string : null;
            switch (javaClass + "." + methodName)
            {
                case "android.app.Activity.getIntent":
                    return Answer<T>(Make("android.content.Intent"));
                case "android.content.Intent.hasExtra":
                    return Answer<T>(key != null && AndroidHost.LaunchExtras.ContainsKey(key));
                case "android.content.Intent.getExtras":
                    return Answer<T>(Make("android.os.Bundle"));
                case "android.os.Bundle.getString":
                    string value;
                    return Answer<T>(key != null && AndroidHost.LaunchExtras.TryGetValue(key, out value) ? value : null);
                case "android.app.Activity.getPackageManager":
                    return Answer<T>(Make("android.content.pm.PackageManager"));
                case "android.content.pm.PackageManager.getLaunchIntentForPackage":
                    return Answer<T>(key != null && AndroidHost.InstalledPackages.Contains(key) ? Make("android.content.Intent", key) : null);
            }
            return Unknown<T>("Call " + methodName);
        }

        public void Call(string methodName, params object[] args)
        {
            if (javaClass == "android.app.Activity" && methodName == "startActivity" && args.Length == 1 && args[0] is AndroidJavaObject intent)
            {
                Debug.Log("Android: startActivity " + intent.package);
                AndroidHost.StartedActivities.Add(intent.package);
                return;
            }
            Unknown<object>("Call " + methodName);
        }

        public void Dispose() { }

        private static T Answer<T>(object value)
        {
            return value == null ? default(T) : (T)value;
        }

        private T Unknown<T>(string what)
        {
            Debug.LogWarning("AndroidJavaObject(" + javaClass + "): no stand-in for " + what + "; returning default");
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

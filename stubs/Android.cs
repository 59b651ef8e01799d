// Stand-in for the phone's Java side reached through AndroidJavaClass and AndroidJavaObject. An
// Intent keeps its action, type and extras; a class constant gives its own name; createChooser wraps
// an intent with a title; UnityPlayer's currentActivity.startActivity prints the chooser as one line.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        string action;
        string type;
        string title;
        AndroidJavaObject intent;
        readonly List<string> extras = new List<string>();

        public AndroidJavaObject(string className)
        {
        }

        public T Call<T>(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "setAction": action = (string)args[0]; break;
                case "setType": type = (string)args[0]; break;
                case "putExtra": extras.Add(args[0] + "=" + (args[1] is string[] list ? string.Join(",", list) : args[1])); break;
            }
            return (T)(object)this;
        }

        public void Call(string methodName, params object[] args)
        {
            AndroidJavaObject chooser = (AndroidJavaObject)args[0];
            AndroidJavaObject shown = chooser.intent;
            Debug.Log("Activity: " + chooser.title + " | " + shown.action + " " + shown.type + " | " + string.Join(" | ", shown.extras));
        }

        public T GetStatic<T>(string fieldName)
        {
            return typeof(T) == typeof(string) ? (T)(object)fieldName : (T)(object)new AndroidJavaObject(fieldName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return (T)(object)new AndroidJavaObject(methodName) { intent = (AndroidJavaObject)args[0], title = (string)args[1] };
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}

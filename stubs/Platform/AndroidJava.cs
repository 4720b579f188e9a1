// Stand-in for Unity's Android bridge: an Intent, Uri.parse and the activity, whose startActivity prints the intent (the share sheet).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string className;
        string action, type, uri;
        readonly List<KeyValuePair<string, object>> extras = new List<KeyValuePair<string, object>>();

        /// <summary>
        /// The constructor arguments are ignored here, while Unity passes them to the Java
        /// constructor.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        /// <summary>
        /// Only the Intent setters setAction, setType and putExtra are handled, and each returns
        /// this object. Unity forwards any method through JNI, but here any other method throws
        /// NotSupportedException.
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            if (className == "android.content.Intent")
            {
                // Intent's setters return the intent itself, so calls can chain.
                if (methodName == "setAction")
                    action = (string)args[0];
                else if (methodName == "setType")
                    type = (string)args[0];
                else if (methodName == "putExtra")
                    extras.Add(new KeyValuePair<string, object>((string)args[0], args[1]));
                else
                    throw Unknown(methodName);
                return (T)(object)this;
            }
            throw Unknown(methodName);
        }

        public void Call(string methodName, params object[] args)
        {
            // startActivity only prints the intent's action, type and extras instead of starting
            // an activity.
            if (className == "com.unity3d.player.UnityPlayerActivity" && methodName == "startActivity")
            {
                AndroidJavaObject intent = (AndroidJavaObject)args[0];
                Console.Out.WriteLine("startActivity: " + intent.action + " " + intent.type);
                foreach (KeyValuePair<string, object> extra in intent.extras)
                    Console.Out.WriteLine("  extra " + extra.Key + " = " + extra.Value);
                return;
            }
            throw Unknown(methodName);
        }

        public T GetStatic<T>(string fieldName)
        {
            object value = null;
            if (className == "android.content.Intent")
            {
                switch (fieldName)
                {
                    case "ACTION_SEND": value = "android.intent.action.SEND"; break;
                    case "EXTRA_STREAM": value = "android.intent.extra.STREAM"; break;
                    case "EXTRA_SUBJECT": value = "android.intent.extra.SUBJECT"; break;
                    case "EXTRA_TITLE": value = "android.intent.extra.TITLE"; break;
                    case "EXTRA_TEXT": value = "android.intent.extra.TEXT"; break;
                }
            }
            else if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
            {
                value = new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
            }
            if (value == null)
                throw Unknown(fieldName);
            return (T)value;
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (className == "android.net.Uri" && methodName == "parse")
            {
                AndroidJavaObject parsed = new AndroidJavaObject("android.net.Uri");
                parsed.uri = (string)args[0];
                return (T)(object)parsed;
            }
            throw Unknown(methodName);
        }

        /// <summary>A Uri shows its address; other objects their class.</summary>
        public override string ToString()
        {
            return uri ?? className;
        }

        Exception Unknown(string member)
        {
            return new NotSupportedException("AndroidJava stand-in: " + className + "." + member + " is not available");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

// Plain stand-in for Firebase Analytics (not its SDK): each event and screen is printed [analytics].
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            Engine.Print("[analytics] " + name + " " + parameterName + "=" + parameterValue);
        }

        public static void SetCurrentScreen(string screenName, string screenClass)
        {
            Engine.Print("[analytics] screen " + screenName + " (" + screenClass + ")");
        }
    }
}

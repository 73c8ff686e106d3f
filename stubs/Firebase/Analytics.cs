// Stand-in for the Firebase Analytics Unity SDK: each event is logged as one line (own code).
using System.Globalization;
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            Debug.Log("Analytics " + name + " " + parameterName + "=" + parameterValue);
        }

        public static void LogEvent(string name, string parameterName, int parameterValue)
        {
            LogEvent(name, parameterName, parameterValue.ToString(CultureInfo.InvariantCulture));
        }
    }
}

// Stands in for Firebase Analytics, which sends events to Google's analytics servers. There is
// no server here: each event and user property is printed to standard output instead.
using System;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name)
        {
            Console.WriteLine("Analytics event: " + name);
        }

        public static void SetUserProperty(string name, string property)
        {
            Console.WriteLine("Analytics user property: " + name + " = " + property);
        }
    }
}

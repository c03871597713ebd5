// Stand-in for Firebase Analytics (namespace Firebase.Analytics): nothing is sent; each event and user
// property is written to the log and kept in FirebaseAnalytics.Logged (the stand-in's own record), e.g.
// "event level_end chapter=3 score=1.5" or "user_property session_count=2".
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        static readonly List<string> logged = new List<string>();

        /// <summary>The lines written so far (stand-in's own).</summary>
        public static IReadOnlyList<string> Logged { get { return logged; } }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Write("event " + name + string.Concat(parameters.Select(p => " " + p)));
        }

        public static void SetUserProperty(string name, string property) { Write("user_property " + name + "=" + property); }

        static void Write(string line)
        {
            logged.Add(line);
            Debug.Log("[FirebaseAnalytics] " + line);
        }

        internal static void Reset() { logged.Clear(); }
    }

    public sealed class Parameter
    {
        readonly string name, value;

        public Parameter(string parameterName, string parameterValue) { name = parameterName; value = parameterValue; }
        public Parameter(string parameterName, long parameterValue) : this(parameterName, parameterValue.ToString(CultureInfo.InvariantCulture)) { }
        public Parameter(string parameterName, double parameterValue) : this(parameterName, parameterValue.ToString(CultureInfo.InvariantCulture)) { }

        public override string ToString() { return name + "=" + value; }
    }
}

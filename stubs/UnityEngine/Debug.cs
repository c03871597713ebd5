// Stand-in for Unity's Debug: writes to the console like Unity's log, and keeps each line in
// EngineHost.Logs so a host or test can read what was logged.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static void Write(string line)
        {
            Console.WriteLine(line);
            var logs = EngineHost.Logs;
            lock (logs)
            {
                if (logs.Count >= 100000) logs.RemoveRange(0, 50000);
                logs.Add(line);
            }
        }
        public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Write("Warning: " + message); }
        public static void LogError(object message) { Write("Error: " + message); }
        public static void LogException(Exception exception) { Write("Exception: " + exception); }
    }
}

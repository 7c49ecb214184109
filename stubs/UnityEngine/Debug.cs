// Stand-in for UnityEngine (not Unity): Debug, the log (printed to standard output).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(Text(message));
        }

        /// <summary>
        /// Unity gives these a log severity; here only a text prefix marks them on standard output.
        /// </summary>
        public static void LogWarning(object message)
        {
            Console.Out.WriteLine("[Warning] " + Text(message));
        }

        public static void LogError(object message)
        {
            Console.Out.WriteLine("[Error] " + Text(message));
        }

        // Scene-view gizmo lines: nothing draws them here.
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}

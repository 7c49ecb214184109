// Stand-in for UnityEngine (not Unity): Application, SystemInfo, Screen and GUIUtility (the editor in play mode).
namespace UnityEngine
{
    public static class Application
    {
        public static bool isPlaying => true;

        public static int targetFrameRate { get; set; } = -1;
    }

    public static class SystemInfo
    {
        public static string deviceModel => "PC";
    }

    // The portrait phone screen the game is laid out for.
    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public class GUIUtility
    {
        private static string copyBuffer = "";

        // In-memory clipboard.
        public static string systemCopyBuffer
        {
            get { return copyBuffer; }
            set { copyBuffer = value ?? ""; }
        }
    }
}

// Stand-in for Unity's Debug, Application, Input and KeyCode (the engine can't run here).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
    }

    public static class Application
    {
        public static bool quitRequested;   // stand-in only: set by Quit()

        // DARKRISING_DATA if set (read on each access), else <temp>/DarkRising; the folder is created.
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("DARKRISING_DATA");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Path.GetTempPath(), "DarkRising");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        public static void Quit() => quitRequested = true;
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Mouse0 = 323, Mouse1, Mouse2,
    }

    // Keys come from Press (the host's input): a pressed key is down during the next frame only, up the frame after.
    public static class Input
    {
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        public static void Press(KeyCode key) => pressed.Add(key);   // stand-in only
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);

        internal static void NextFrame() { up = down; down = pressed; pressed = new HashSet<KeyCode>(); }
        internal static void Reset() { pressed.Clear(); down.Clear(); up.Clear(); }
    }
}

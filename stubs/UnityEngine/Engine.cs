// Stand-in for the Unity engine (UnityEngine): input, screen, time, application and logging, only
// the members the game calls, under Unity's names. The host and the tests feed the input, set the
// network state and read the quit flag through the extras marked below.
using System;

namespace UnityEngine
{
    public enum KeyCode { None, Escape }

    public static class Input
    {
        public static Vector3 mousePosition;
        static bool held, wasHeld;
        static KeyCode key;

        // Stand-in extra: the pointer and the key pressed for the coming frame (position in screen
        // pixels, origin bottom-left, as in Unity).
        public static void Feed(bool button, Vector3 position, KeyCode pressed = KeyCode.None)
        {
            wasHeld = held;
            held = button;
            mousePosition = position;
            key = pressed;
        }

        public static bool GetKeyDown(KeyCode code) { return code != KeyCode.None && key == code; }
        public static bool GetMouseButton(int button) { return held; }
        public static bool GetMouseButtonDown(int button) { return held && !wasHeld; }
        public static bool GetMouseButtonUp(int button) { return !held && wasHeld; }
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    public static class Time
    {
        public static float deltaTime = 0.02f;
        public static float fixedDeltaTime = 0.02f;
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        // Stand-in extras: set by the host; quitCalled is read by the host.
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool quitCalled;
        public static string identifier = "com.example.wordgame";

        public static void Quit() { quitCalled = true; }
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }
}

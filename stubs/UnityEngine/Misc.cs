// stand-in for the Unity engine and TextMeshPro: logging, frame time, render data, inspector attributes and TMP_Text
using System;

namespace UnityEngine
{
    // writes each message to the console
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    /// <summary>
    /// Fixed here; Unity measures each frame's time.
    /// </summary>
    public static class Time
    {
        // seconds a frame, set by the engine's side
        public static float deltaTime = 0.02f;
    }

    // nothing is drawn: these only hold what the scripts set
    public class Renderer : Component
    {
        public Material material;
    }

    public class Material : Object
    {
        public Color color;

        public Material(Shader shader)
        {
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Texture2D : Object
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.MonoBehaviour
    {
        public string text = "";
    }
}

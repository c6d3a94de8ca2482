// Stand-in for the Unity engine's built-in components and services that the game's scripts call:
// Camera, GL, Light, AudioSource, Canvas, Renderer, Material, Sprite, Resources, Screen,
// Application and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Matrix4x4 projectionMatrix = Matrix4x4.identity;

        /// <summary>The first enabled camera in the scene.</summary>
        public static Camera main { get { return Engine.SceneComponents().OfType<Camera>().FirstOrDefault(c => c.enabled); } }

        /// <summary>
        /// Sets identity here; Unity goes back to the projection built from the camera's own
        /// settings.
        /// </summary>
        public void ResetProjectionMatrix() { projectionMatrix = Matrix4x4.identity; }
        /// <summary>
        /// Does nothing here, while Unity makes the camera's view matrix follow its transform
        /// again.
        /// </summary>
        public void ResetWorldToCameraMatrix() { }
    }

    public static class GL
    {
        public static bool invertCulling;
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        public float pitch = 1;
        /// <summary>
        /// isPlaying stays true here until Stop, while in Unity it turns false once the clip has
        /// played out.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Canvas : Behaviour
    {
    }

    public class Renderer : Component
    {
        public Material material = new Material { name = "Default-Material" };
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string property, Color color) { colors[property] = color; }
        public Color GetColor(string property) { return colors.TryGetValue(property, out var color) ? color : default(Color); }
    }

    public class Sprite : Object
    {
    }

    public static class Resources
    {
        /// <summary>An asset of that name where its placeholder file is in the output's Resources folder, else null.</summary>
        public static T Load<T>(string path) where T : Object, new()
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            return File.Exists(file) ? new T { name = path } : null;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class Application
    {
        public static bool quitRequested;
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
        /// <summary>
        /// Only raises a flag that the host's loop checks, while Unity shuts the player down.
        /// </summary>
        public static void Quit() { quitRequested = true; }
    }

    /// <summary>Held in memory; where the host names a file, read from it at start and written on every change.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        public static void UseFile(string path)
        {
            file = path;
            values.Clear();
            if (path == null || !File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path))
            {
                var parts = line.Split('\t');
                values[parts[0]] = parts[1] == "i" ? (object)int.Parse(parts[2]) : parts[2];
            }
        }

        static void Save()
        {
            if (file != null)
                File.WriteAllLines(file, values.Select(v => v.Key + (v.Value is int ? "\ti\t" : "\ts\t") + v.Value));
        }

        public static void SetString(string key, string value) { values[key] = value; Save(); }
        public static string GetString(string key) { return values.TryGetValue(key, out var v) && v is string s ? s : ""; }
        public static void SetInt(string key, int value) { values[key] = value; Save(); }
        public static int GetInt(string key) { return values.TryGetValue(key, out var v) && v is int i ? i : 0; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); Save(); }
    }
}

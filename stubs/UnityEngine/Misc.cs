// Stand-in for Unity's smaller engine parts (Unity itself can't be had here): Camera, Screen,
// AudioSource/AudioClip (a play prints "[sound] name"), TextAsset, SpriteRenderer, Application,
// AsyncOperation, Debug (to standard error), LayerMask, GUILayout, Social, attributes and enums.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    // An orthographic camera: a screen pixel maps to 2 * orthographicSize / Screen.height world units.
    public class Camera : Behaviour
    {
        internal static readonly List<Camera> all = new List<Camera>();
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0, 0, 1, 1);
        public int cullingMask = -1;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in all)
                {
                    if (!c.dead && c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera")
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float k = 2 * orthographicSize / Screen.height;
            Vector3 c = transform.position;
            // The input z is ignored and the result keeps the camera's z, while Unity places the
            // point p.z world units in front of the camera; rotation and the camera's rect are
            // ignored as well, so the whole screen is the viewport.
            return new Vector3(c.x + (p.x - Screen.width / 2f) * k, c.y + (p.y - Screen.height / 2f) * k, c.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float k = Screen.height / (2 * orthographicSize);
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) * k + Screen.width / 2f, (p.y - c.y) * k + Screen.height / 2f, p.z - c.z);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size stays 1920 by 1080 unless code sets it, whereas Unity reports the real window
        /// size through read-only properties.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public sealed class AudioClip : Object
    {
        internal AudioClip()
        {
        }
    }

    // Clips are placeholders without length: a played clip counts as playing for 60 s of game time.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        private double playedAt = double.NaN;

        public bool isPlaying => EngineLoop.now - playedAt < 60;

        public void Play()
        {
            if (clip != null)
            {
                Console.WriteLine("[sound] " + clip.name);
                playedAt = EngineLoop.now;
            }
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot != null)
            {
                Console.WriteLine("[sound] " + oneShot.name);
            }
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
        public override string ToString() => text;
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public static class Application
    {
        // From the LANG environment variable, e.g. de_DE.UTF-8 is German; unset or C is English.
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = (Environment.GetEnvironmentVariable("LANG") ?? "").ToLowerInvariant();
                switch (lang.Split('_', '.', '@', '-')[0])
                {
                    case "zh": return lang.Contains("tw") || lang.Contains("hk") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                    case "de": return SystemLanguage.German;
                    case "fr": return SystemLanguage.French;
                    case "it": return SystemLanguage.Italian;
                    case "es": return SystemLanguage.Spanish;
                    case "en": case "": case "c": case "posix": return SystemLanguage.English;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        /// <summary>
        /// The URL is only printed, whereas Unity opens it in the system's default handler.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("[url] " + url);
        /// <summary>
        /// Only a flag is set for the loop to read, whereas Unity closes the player.
        /// </summary>
        public static void Quit() => EngineLoop.QuitRequested = true;
        public static AsyncOperation LoadLevelAsync(string name) => SceneManager.LoadSceneAsync(name);
    }

    public enum SystemLanguage
    {
        Chinese, English, French, German, Italian, Spanish, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(Text(message));
        public static void LogWarning(object message) => Console.Error.WriteLine("[warning] " + Text(message));
        public static void LogError(object message) => Console.Error.WriteLine("[error] " + Text(message));
        public static void LogException(Exception exception) => Console.Error.WriteLine("[exception] " + exception);
        private static string Text(object message) => message == null ? "Null" : message.ToString();
    }

    public struct LayerMask
    {
        /// <summary>
        /// Only UI and Default are known and every other name gives -1, whereas Unity also resolves
        /// its other built-in layers (Water is 4) and layers defined in the project.
        /// </summary>
        public static int NameToLayer(string layerName) => layerName == "UI" ? 5 : layerName == "Default" ? 0 : -1;
    }

    public static class GUILayout
    {
        /// <summary>
        /// Nothing is drawn and the result is always false, whereas Unity draws a button and
        /// returns true in the frame it is clicked.
        /// </summary>
        public static bool Button(string text) => false;
    }

    public struct RaycastHit
    {
    }

    // Sign-in is a service not rebuilt here: nobody is ever signed in.
    public static class Social
    {
        public static ILocalUser localUser { get; } = new NoUser();

        public static void ShowLeaderboardUI()
        {
        }

        private sealed class NoUser : ILocalUser
        {
            public bool authenticated => false;
        }
    }

    public enum TouchPhase
    {
        Began, Moved, Stationary, Ended, Canceled
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    public sealed class ExecuteInEditMode : Attribute
    {
    }

    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
    }
}

namespace UnityEngine.UI
{
    // Unity's UI namespace: src imports it but uses none of its types.
    internal static class Placeholder
    {
    }
}

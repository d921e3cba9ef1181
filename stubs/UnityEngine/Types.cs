// Engine stand-in: values, cameras and textures, audio, animation and the platform, written from what the
// game's scripts call. No renderer, sound device or browser is behind them: a camera fills its target
// texture with its background colour, and sounds and addresses are printed and kept.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Plain values and engine classes that the scripts set and read back directly; a texture keeps
    /// its pixels in one row-major array that Camera.Render fills and ReadPixels and GetPixel
    /// index.
    /// </summary>
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

        public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color green { get { return new Color(0, 1, 0); } }
        public static Color black { get { return new Color(0, 0, 0); } }
        public static Color white { get { return new Color(1, 1, 1); } }

        public override string ToString() { return string.Format("RGBA({0:F2}, {1:F2}, {2:F2}, {3:F2})", r, g, b, a); }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class Mathf
    {
        /// <summary>
        /// Unity's Lerp clamps t to between 0 and 1; this one does not, so from 0 to 10 with t = 2
        /// it gives 0 + 10 * 2 = 20 rather than 10.
        /// </summary>
        public static float Lerp(float a, float b, float t) { return a + (b - a) * t; }
    }

    public struct Keyframe
    {
        public float time, value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    // Keys in time order; linear between them, and held at the first and last key outside them.
    public class AnimationCurve
    {
        readonly Keyframe[] m_keys;

        public AnimationCurve(params Keyframe[] keys) { m_keys = keys; }

        /// <summary>
        /// Unity interpolates between keys with the keys' tangents, which Keyframe(time, value)
        /// leaves at 0 and so gives an eased curve; this one draws straight lines, so values
        /// between keys differ.
        /// </summary>
        public float Evaluate(float time)
        {
            if (time <= m_keys[0].time)
                return m_keys[0].value;
            for (int i = 1; i < m_keys.Length; i++)
                if (time <= m_keys[i].time)
                {
                    Keyframe from = m_keys[i - 1], to = m_keys[i];
                    return Mathf.Lerp(from.value, to.value, (time - from.time) / (to.time - from.time));
                }
            return m_keys[m_keys.Length - 1].value;
        }
    }

    public enum TextAnchor
    {
        UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    public class Animator : Behaviour
    {
        public string currentState;

        public void Play(string stateName) { currentState = stateName; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed here, where Unity reports the current screen height.
        /// </summary>
        public static int height = 1080;
    }

    public enum TextureFormat
    {
        RGB24, ARGB32
    }

    public class Texture : Object
    {
        public readonly int width, height;
        internal readonly Color[] m_pixels;

        protected Texture(int width, int height)
        {
            this.width = width;
            this.height = height;
            m_pixels = new Color[width * height];
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth) : base(width, height) { }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : base(width, height) { }

        // Copies the rectangle of the active render texture to (destX, destY).
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture from = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    m_pixels[(destY + y) * width + destX + x] = from.m_pixels[((int)source.y + y) * from.width + (int)source.x + x];
        }

        // Uploads to the graphics card: there is none here.
        public void Apply() { }

        public Color GetPixel(int x, int y) { return m_pixels[y * width + x]; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public RenderTexture targetTexture;
        public Color backgroundColor = Color.black;

        // The first camera whose GameObject is tagged MainCamera.
        public static Camera main
        {
            // Unity's Camera.main takes the first enabled camera; this one ignores enabled and
            // whether the GameObject is active.
            get { return GameObject.s_all.Where(g => g.tag == "MainCamera" && !g.IsAsset).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }

        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

        // The renderer is not rebuilt: the target texture is filled with the background colour.
        public void Render()
        {
            if (targetTexture == null)
                return;
            for (int i = 0; i < targetTexture.m_pixels.Length; i++)
                targetTexture.m_pixels[i] = backgroundColor;
        }
    }

    public enum RuntimePlatform
    {
        LinuxEditor, Android, IPhonePlayer
    }

    public static class Application
    {
        public static string persistentDataPath = Path.GetTempPath();
        public static RuntimePlatform platform = RuntimePlatform.LinuxEditor;
        public static readonly List<string> openedURLs = new List<string>();

        // No browser: the address is printed and kept.
        public static void OpenURL(string url)
        {
            Console.WriteLine("Application.OpenURL " + url);
            openedURLs.Add(url);
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public readonly List<AudioClip> played = new List<AudioClip>();

        // No sound device: what plays is printed and kept.
        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("AudioSource.PlayOneShot " + clip.name + " at volume " + AudioListener.volume);
            played.Add(clip);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> m_calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_calls.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in m_calls.ToArray())
                call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        public int fontSize = 14;
        public TextAnchor alignment;
    }

    public class Image : Graphic
    {
    }

    public class Button : MonoBehaviour
    {
        public readonly Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

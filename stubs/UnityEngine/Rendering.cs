// Stand-in for the Unity engine: renderers, materials, text, textures, particles, sound and the
// phone's two cameras. Nothing is drawn: a renderer keeps its state, particles and sounds print
// what played, and a camera texture computes its frames.
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            name = "Texture2D " + width + "x" + height;
            pixels = new Color[width * height];
        }

        public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
        public Color[] GetPixels() { return (Color[])pixels.Clone(); }
        /// <summary>
        /// Does nothing here, while Unity uploads the pixels to the graphics card.
        /// </summary>
        public void Apply() { }
    }

    public struct WebCamDevice
    {
        public string name { get; internal set; }
    }

    /// <summary>Two devices, the back camera and the front one. A texture is 16x16 until it plays,
    /// then the size asked for; its frames are a gradient tinted by the device.</summary>
    public class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices
        {
            get { return new[] { new WebCamDevice { name = "Back camera" }, new WebCamDevice { name = "Front camera" } }; }
        }

        int asked;
        public int requestedWidth { get; set; }
        public int requestedHeight { get; set; }
        public bool isPlaying { get; private set; }
        public string deviceName { get; private set; }

        /// <summary>
        /// requestedFPS is ignored in this stub, while Unity keeps it as the requestedFPS property.
        /// </summary>
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            this.deviceName = deviceName;
            name = deviceName;
            this.requestedWidth = requestedWidth;
            this.requestedHeight = requestedHeight;
        }

        public override int width { get { return isPlaying ? requestedWidth : 16; } }
        public override int height { get { return isPlaying ? requestedHeight : 16; } }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }

        public Color[] GetPixels()
        {
            asked++;
            float tint = deviceName == devices[1].name ? 1f : 0f;
            Color[] frame = new Color[width * height];
            for (int i = 0; i < frame.Length; i++)
                frame[i] = new Color((float)(i % width) / width, (float)(i / width) / height, (tint + asked * 0.01f) % 1f);
            return frame;
        }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
        public Material(string name) { this.name = name; }
        public Material(Material source) : this(source.name) { mainTexture = source.mainTexture; color = source.color; }
    }

    public class Font : Object
    {
        public Material material;
        public Font(string name) { this.name = name; material = new Material(name + " material"); }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        Material shared;
        public bool enabled = true;

        public Material material
        {
            // Returns the renderer's stored material itself, while Unity's material getter gives
            // the renderer its own copy of the shared material on first access.
            get { return shared ?? (shared = new Material("Default-Material")); }
            set { shared = value; }
        }

        /// <summary>A text's box where the object has a TextMesh, else a unit quad.</summary>
        public Bounds bounds
        {
            get
            {
                TextMesh text = GetComponent<TextMesh>();
                if (text != null) return text.Measure();
                return new Bounds(transform.position, Vector3.Scale(transform.lossyScale, new Vector3(1, 1, 0)));
            }
        }

        internal override Component CloneFor(GameObject target)
        {
            Renderer copy = (Renderer)base.CloneFor(target);
            if (shared != null) copy.shared = new Material(shared);
            return copy;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    /// <summary>A character is 0.6 of characterSize * 10 wide and a row characterSize * 10 high.</summary>
    public class TextMesh : Component
    {
        public string text = string.Empty;
        public Font font;
        public float characterSize = 1f;

        internal Bounds Measure()
        {
            string[] rows = (text ?? string.Empty).Split('\n');
            int longest = 0;
            foreach (string row in rows) longest = Math.Max(longest, row.Length);
            Vector3 scale = transform.lossyScale;
            return new Bounds(transform.position, new Vector3(longest * characterSize * 6f * scale.x, rows.Length * characterSize * 10f * scale.y, 0));
        }
    }

    public class GUIText : Behaviour
    {
        public string text = string.Empty;
    }

    public class ParticleSystem : Component
    {
        public void Play() { Console.WriteLine("particles: " + name + " play"); }
        public void Emit(int count) { Console.WriteLine("particles: " + name + " emit " + count); }
    }

    public class AudioSource : Behaviour
    {
        public void Play() { Console.WriteLine("sound: " + name); }
    }
}

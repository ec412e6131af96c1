// Stand-in for the Unity engine (UnityEngine core, particle, tilemap and screen-capture modules; UnityEngine.Rendering,
// UnityEngine.Tilemaps, UnityEngine.Rendering.PostProcessing): nothing is drawn. Cameras do their projection math;
// everything else holds what is set on it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    /// <summary>A 1920x1080 60 Hz screen unless SetResolution says otherwise.</summary>
    public static class Screen
    {
        static Resolution current = new Resolution { width = 1920, height = 1080, refreshRate = 60 };
        public static int width => current.width;
        public static int height => current.height;
        public static bool fullScreen { get; set; } = true;
        public static Resolution currentResolution => current;
        /// <summary>Stands in for the display's modes: a fixed list.</summary>
        public static Resolution[] resolutions => new[]
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
        };
        public static void SetResolution(int width, int height, bool fullscreen) => SetResolution(width, height, fullscreen, current.refreshRate);
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            // The new size applies at once in this stub, so Screen.width and Screen.height change
            // on the next read. In Unity the change only takes effect at the end of the current
            // frame.
            current = new Resolution { width = width, height = height, refreshRate = preferredRefreshRate > 0 ? preferredRefreshRate : current.refreshRate };
            fullScreen = fullscreen;
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, BGRA32 = 14 }

    /// <summary>Raw bytes of the texture's format; nothing is drawn from them.</summary>
    public class Texture2D : Texture
    {
        byte[] data;
        public TextureFormat format { get; private set; }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            base.width = width; base.height = height; format = textureFormat;
            // mipChain and linear are ignored, so the data holds only the top level. In Unity, a
            // texture made with a mip chain also holds every smaller level in its raw data.
            data = new byte[Size(width, height, textureFormat)];
        }
        static int Size(int w, int h, TextureFormat f) => f switch
        {
            TextureFormat.DXT1 => ((w + 3) / 4) * ((h + 3) / 4) * 8,
            TextureFormat.DXT5 => ((w + 3) / 4) * ((h + 3) / 4) * 16,
            TextureFormat.Alpha8 => w * h,
            TextureFormat.RGB24 => w * h * 3,
            TextureFormat.ARGB4444 or TextureFormat.RGB565 => w * h * 2,
            _ => w * h * 4,
        };
        public void LoadRawTextureData(byte[] data)
        {
            if (data == null || data.Length < Size(width, height, format)) throw new UnityException("LoadRawTextureData: not enough data provided (will result in overread).");
            this.data = (byte[])data.Clone();
        }
        /// <summary>To DXT5 (DXT1 without alpha); no encoder here, so the compressed blocks are blank.</summary>
        public void Compress(bool highQuality)
        {
            if (format == TextureFormat.DXT1 || format == TextureFormat.DXT5) return;
            format = format == TextureFormat.RGB24 || format == TextureFormat.RGB565 ? TextureFormat.DXT1 : TextureFormat.DXT5;
            data = new byte[Size(width, height, format)];
        }
        public byte[] GetRawTextureData() => (byte[])data.Clone();
        public bool Reinitialize(int width, int height)
        {
            base.width = width; base.height = height;
            data = new byte[Size(width, height, format)];
            return true;
        }
        /// <summary>Pixels row by row from the bottom left; compressed formats read as transparent black.</summary>
        public Color[] GetPixels()
        {
            // RGB565 and ARGB4444 have no case below either, so in this stub they also read as
            // transparent black. Unity decodes these uncompressed formats into their real colors.
            var c = new Color[width * height];
            for (int i = 0; i < c.Length; i++)
                switch (format)
                {
                    case TextureFormat.RGBA32: c[i] = new Color32(data[i * 4], data[i * 4 + 1], data[i * 4 + 2], data[i * 4 + 3]); break;
                    case TextureFormat.ARGB32: c[i] = new Color32(data[i * 4 + 1], data[i * 4 + 2], data[i * 4 + 3], data[i * 4]); break;
                    case TextureFormat.BGRA32: c[i] = new Color32(data[i * 4 + 2], data[i * 4 + 1], data[i * 4], data[i * 4 + 3]); break;
                    case TextureFormat.RGB24: c[i] = new Color32(data[i * 3], data[i * 3 + 1], data[i * 3 + 2], 255); break;
                    case TextureFormat.Alpha8: c[i] = new Color32(255, 255, 255, data[i]); break;
                }
            return c;
        }
        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length != width * height) throw new ArgumentException("Array size must be at least width*height");
            if (format == TextureFormat.DXT1 || format == TextureFormat.DXT5) throw new UnityException("Texture '" + name + "' has an unsupported format for SetPixels");
            for (int i = 0; i < colors.Length; i++)
            {
                Color32 k = colors[i];
                // RGB565 and ARGB4444 have no case here, so in this stub SetPixels leaves their
                // bytes unchanged without an error. Unity encodes the colors into these formats.
                switch (format)
                {
                    case TextureFormat.RGBA32: data[i * 4] = k.r; data[i * 4 + 1] = k.g; data[i * 4 + 2] = k.b; data[i * 4 + 3] = k.a; break;
                    case TextureFormat.ARGB32: data[i * 4] = k.a; data[i * 4 + 1] = k.r; data[i * 4 + 2] = k.g; data[i * 4 + 3] = k.b; break;
                    case TextureFormat.BGRA32: data[i * 4] = k.b; data[i * 4 + 1] = k.g; data[i * 4 + 2] = k.r; data[i * 4 + 3] = k.a; break;
                    case TextureFormat.RGB24: data[i * 3] = k.r; data[i * 3 + 1] = k.g; data[i * 3 + 2] = k.b; break;
                    case TextureFormat.Alpha8: data[i] = k.a; break;
                }
            }
        }
        /// <summary>
        /// Does nothing in this stub, because the data is never drawn. In Unity, Apply uploads the
        /// changed pixels to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { base.width = width; base.height = height; }
    }

    public static class ScreenCapture
    {
        /// <summary>Nothing is drawn: a blank texture the size of the screen.</summary>
        public static Texture2D CaptureScreenshotAsTexture(int superSize = 1) => new Texture2D(Screen.width * Math.Max(1, superSize), Screen.height * Math.Max(1, superSize), TextureFormat.RGBA32, false);
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            if (texture == null) throw new ArgumentNullException(nameof(texture));
            if (rect.x < 0 || rect.y < 0 || rect.xMax > texture.width || rect.yMax > texture.height)
                throw new ArgumentException("Could not create sprite (" + rect.x + ", " + rect.y + ", " + rect.width + ", " + rect.height + ") from a " + texture.width + "x" + texture.height + " texture.");
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit };
        }
    }

    /// <summary>Projection math of a camera, orthographic by default here (the cameras of a 2D game); the screen
    /// size comes from Screen, or from the targetTexture.</summary>
    public sealed class Camera : Behaviour
    {
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public Color backgroundColor { get; set; }
        public RenderTexture targetTexture { get; set; }
        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;
        public float aspect => pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight;

        float HalfHeightAt(float z) => orthographic ? orthographicSize : MathF.Max(z, 1e-6f) * MathF.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float hh = HalfHeightAt(local.z), hw = hh * aspect;
            return new Vector3((local.x / hw + 1f) * 0.5f * pixelWidth, (local.y / hh + 1f) * 0.5f * pixelHeight, local.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float hh = HalfHeightAt(position.z), hw = hh * aspect;
            var local = new Vector3((position.x / pixelWidth * 2f - 1f) * hw, (position.y / pixelHeight * 2f - 1f) * hh, position.z);
            return transform.position + transform.rotation * local;
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        /// <summary>Nothing is drawn, so no renderer is seen by a camera.</summary>
        public bool isVisible => false;
    }
    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }
    public sealed class TrailRenderer : Renderer
    {
        /// <summary>
        /// Does nothing in this stub, because no trail is recorded. In Unity, Clear removes every
        /// point of the trail.
        /// </summary>
        public void Clear() { }
    }
    // ---- particles: no particle is simulated; the emitted count and the settings are kept.
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }

    public sealed class ParticleSystem : Component
    {
        [Serializable]
        public struct MinMaxCurve
        {
            public float constantMin { get; set; }
            public float constantMax { get; set; }
            public MinMaxCurve(float constant) : this() { constantMin = constantMax = constant; }
            public MinMaxCurve(float min, float max) : this() { constantMin = min; constantMax = max; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }
        [Serializable]
        public struct MinMaxGradient
        {
            public Color colorMin { get; set; }
            public Color colorMax { get; set; }
            public MinMaxGradient(Color color) : this() { colorMin = colorMax = color; }
            public MinMaxGradient(Color min, Color max) : this() { colorMin = min; colorMax = max; }
        }
        internal sealed class Settings : ICloneable
        {
            public bool playOnAwake = true, emissionEnabled = true, noiseSeparateAxes;
            public int maxParticles = 1000;
            public MinMaxCurve rateOverTime = 10f, noiseX = 1f, noiseY = 1f, velY;
            public MinMaxGradient startColor = new MinMaxGradient(Color.white);
            public Vector3 shapeScale = Vector3.one, shapePosition;
            public object Clone() => MemberwiseClone();
        }
        internal Settings s = new Settings();
        bool playing, paused;
        int count;
        internal override void ActiveChanged(bool active)
        {
            if (active) { if (s.playOnAwake) Play(false); }
            else { playing = false; paused = false; count = 0; }
        }
        public bool isPlaying => playing && !paused;
        public void Play() => Play(true);
        public void Play(bool withChildren) { playing = true; paused = false; if (withChildren) ForChildren(p => p.Play(false)); }
        public void Stop() => Stop(true, ParticleSystemStopBehavior.StopEmitting);
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            // With StopEmitting the emitted count stays as it is in this stub, because no particle
            // ages. In Unity the remaining particles die off over their lifetime, so the count
            // falls to zero.
            playing = false; paused = false;
            if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) count = 0;
            if (withChildren) ForChildren(p => p.Stop(false, stopBehavior));
        }
        public void Pause(bool withChildren) { paused = true; if (withChildren) ForChildren(p => p.Pause(false)); }
        public void Clear() { count = 0; ForChildren(p => p.count = 0); }
        public void Emit(int count) => this.count = Math.Min(s.maxParticles, this.count + Math.Max(0, count));
        /// <summary>
        /// In this stub the position and applyShapeToPosition in emitParams are ignored, and only
        /// the count is added. Unity emits the particles with these parameters.
        /// </summary>
        public void Emit(EmitParams emitParams, int count) => Emit(count);
        void ForChildren(Action<ParticleSystem> a)
        {
            foreach (var p in gameObject.GetComponentsInChildren<ParticleSystem>(true)) if (p != this) a(p);
        }

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public ShapeModule shape => new ShapeModule(this);
        public NoiseModule noise => new NoiseModule(this);
        public VelocityOverLifetimeModule velocityOverLifetime => new VelocityOverLifetimeModule(this);

        public struct EmitParams
        {
            public Vector3 position { get; set; }
            public bool applyShapeToPosition { get; set; }
        }
        public struct MainModule
        {
            readonly Settings s; internal MainModule(ParticleSystem p) { s = p.s; }
            public MinMaxGradient startColor { get => s.startColor; set => s.startColor = value; }
        }
        public struct EmissionModule
        {
            readonly Settings s; internal EmissionModule(ParticleSystem p) { s = p.s; }
            public bool enabled { get => s.emissionEnabled; set => s.emissionEnabled = value; }
            public MinMaxCurve rateOverTime { get => s.rateOverTime; set => s.rateOverTime = value; }
        }
        public struct ShapeModule
        {
            readonly Settings s; internal ShapeModule(ParticleSystem p) { s = p.s; }
            public Vector3 scale { get => s.shapeScale; set => s.shapeScale = value; }
            public Vector3 position { get => s.shapePosition; set => s.shapePosition = value; }
        }
        public struct NoiseModule
        {
            readonly Settings s; internal NoiseModule(ParticleSystem p) { s = p.s; }
            public bool separateAxes { get => s.noiseSeparateAxes; set => s.noiseSeparateAxes = value; }
            public MinMaxCurve strengthX { get => s.noiseX; set => s.noiseX = value; }
            public MinMaxCurve strengthY { get => s.noiseY; set => s.noiseY = value; }
        }
        public struct VelocityOverLifetimeModule
        {
            readonly Settings s; internal VelocityOverLifetimeModule(ParticleSystem p) { s = p.s; }
            public MinMaxCurve y { get => s.velY; set => s.velY = value; }
        }
    }
    public sealed class ParticleSystemRenderer : Renderer { }
}

namespace UnityEngine.Rendering
{
    public sealed class SortingGroup : Behaviour { }
}

namespace UnityEngine.Tilemaps
{
    public sealed class Tilemap : Component { }
}

namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessEffectSettings : ScriptableObject
    {
        public BoolParameter enabled = new BoolParameter { value = true };
    }
    [Serializable] public class ParameterOverride<T> { public T value; }
    [Serializable] public sealed class BoolParameter : ParameterOverride<bool> { }
    [Serializable] public sealed class FloatParameter : ParameterOverride<float> { }
    public sealed class ChromaticAberration : PostProcessEffectSettings { public FloatParameter intensity = new FloatParameter(); }
    public sealed class DepthOfField : PostProcessEffectSettings { public FloatParameter focalLength = new FloatParameter { value = 50f }; }
    public sealed class Grain : PostProcessEffectSettings { }

    /// <summary>Its effect settings, found by type.</summary>
    public sealed class PostProcessProfile : ScriptableObject
    {
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();
        public bool TryGetSettings<T>(out T outSetting) where T : PostProcessEffectSettings
        {
            outSetting = (T)settings.Find(s => s is T);
            return outSetting != null;
        }
    }
    public sealed class PostProcessVolume : MonoBehaviour { }
}

// Stand-in for the engine's assets, sound and animation (UnityEngine). Nothing is drawn or heard:
// art is a blank placeholder, a sound prints one line, an animator records its state and sends the
// clip events that the scene gave that state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>A TextAsset reads Resources/path.txt beside the program (null if missing); other assets are blank placeholders named after their path.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string key = typeof(T).Name + ":" + path;
            if (!loaded.TryGetValue(key, out Object asset))
            {
                if (typeof(T) == typeof(TextAsset))
                {
                    string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
                    if (!File.Exists(file)) return null;
                    asset = new TextAsset { text = File.ReadAllText(file) };
                }
                else
                {
                    asset = (Object)Activator.CreateInstance(typeof(T), true);
                }
                asset.name = path;
                loaded[key] = asset;
            }
            return (T)asset;
        }

        public static Object Load(string path) => Load<Texture2D>(path);

        public static void UnloadUnusedAssets() { }

        public static void UnloadAsset(Object assetToUnload) { }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Texture : Object { }

    public enum TextureFormat { RGB24 }

    /// <summary>Keeps no pixels; they read back blank.</summary>
    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight) => new Color[blockWidth * blockHeight];
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors) { }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class Sprite : Object { }

    public class Font : Object { }

    public class AudioClip : Object { }

    public static class Shader
    {
        private static Dictionary<string, int> ids = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<int, Texture> textures = new Dictionary<int, Texture>();

        public Texture mainTexture
        {
            get => textures.TryGetValue(Shader.PropertyToID("_MainTex"), out Texture t) ? t : null;
            set => SetTexture(Shader.PropertyToID("_MainTex"), value);
        }

        public void SetTexture(int nameID, Texture value) => textures[nameID] = value;
    }

    public class LightmapData
    {
        public Texture2D lightmapFar;
    }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps = new LightmapData[0];
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class LineRenderer : Renderer
    {
        private readonly Dictionary<int, Vector3> positions = new Dictionary<int, Vector3>();

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
    }

    /// <summary>Sound is a printed line with the clip's name and volume; a disabled source plays nothing.</summary>
    public class AudioSource : Behaviour
    {
        private bool playing;

        public AudioClip clip;
        public float volume = 1f;
        public float time;

        public bool isPlaying => playing && isActiveAndEnabled;

        public void Play()
        {
            if (!isActiveAndEnabled) return;
            playing = true;
            Print(clip, volume);
        }

        public void Stop() => playing = false;

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (isActiveAndEnabled) Print(clip, volumeScale);
        }

        private static void Print(AudioClip clip, float volume) =>
            Console.WriteLine("[sound] " + (clip ? clip.name : "(no clip)") + " " + volume.ToString("0.##", CultureInfo.InvariantCulture));

        internal override void Disabled() => playing = false;
    }

    /// <summary>
    /// Play records the state; the scene can give a state clip events (method names with an
    /// optional argument), sent to this object one frame after Play while that state still plays.
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, List<(string method, object value)>> clipEvents = new Dictionary<string, List<(string, object)>>();
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private int plays, eventsFrame;
        private bool eventsDue;

        public string state { get; private set; }

        public void Play(string stateName)
        {
            state = stateName;
            plays++;
            eventsDue = true;
            eventsFrame = Engine.frameCount + 1;
        }

        public void SetBool(string name, bool value) => bools[name] = value;

        /// <summary>Host: a clip event of a state, as the engine's animation data holds it.</summary>
        public void AddClipEvent(string stateName, string method, object value = null)
        {
            if (!clipEvents.TryGetValue(stateName, out var list)) clipEvents[stateName] = list = new List<(string, object)>();
            list.Add((method, value));
        }

        internal void SendClipEvents()
        {
            if (!eventsDue || Engine.frameCount < eventsFrame || !isActiveAndEnabled) return;
            eventsDue = false;
            if (!clipEvents.TryGetValue(state, out var list)) return;
            int play = plays;
            foreach ((string method, object value) in list)
            {
                if (plays != play) break;
                gameObject.SendMessage(method, value);
            }
        }
    }
}

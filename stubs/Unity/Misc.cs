// Stand-in for the rest of the Unity engine that src/ calls: Debug, Application, Screen, Cursor,
// Resources, textures, assets, audio, particles, animator, canvas group, attributes, JsonUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine("[log] " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("[error] " + message);
        }

        public static void LogException(Exception e)
        {
            Console.WriteLine("[exception] " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
        }
    }

    public static class Application
    {
        /// <summary>
        /// Fixed at false, while Unity gives true when running inside the editor.
        /// </summary>
        public static bool isEditor => false;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string persistentDataPath { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Jackpot");
    }

    public struct Resolution
    {
        public int width, height, refreshRate;

        public override string ToString()
        {
            return width + " x " + height + " @ " + refreshRate + "Hz";
        }
    }

    public static class Screen
    {
        public static Resolution currentResolution { get; set; } = new Resolution { width = 1920, height = 1080, refreshRate = 60 };
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class Resources
    {
        // Reads Resources/<path>.png beside the game's assembly.
        public static T Load<T>(string path) where T : Object
        {
            // Only PNG files load here, and any T other than Texture2D gives null. Unity loads
            // every asset type kept under Resources.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            if (!File.Exists(file))
            {
                return null;
            }
            Texture2D texture = new Texture2D(2, 2) { name = path };
            texture.LoadImage(File.ReadAllBytes(file));
            return texture as T;
        }
    }

    public enum TextureFormat
    {
        RGBA32 = 4,
        ARGB32 = 5
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    // Keeps the image's bytes and its size, read from the PNG header.
    public class Texture2D : Texture
    {
        byte[] png;
        public TextureFormat format = TextureFormat.RGBA32;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height)
        {
            this.format = format;
        }

        public bool LoadImage(byte[] data)
        {
            // Checks the PNG signature and reads the size from the header, but never decodes
            // pixels and refuses JPEG. Unity decodes both formats.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
            {
                return false;
            }
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            png = data;
            return true;
        }

        public byte[] EncodeToPNG()
        {
            return png;
        }

        public Color[] GetPixels()
        {
            return new Color[width * height];
        }

        public void SetPixels(Color[] colors)
        {
        }

        public void Apply()
        {
        }
    }

    public class Material : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioSource : Behaviour
    {
        double startAt = double.MaxValue;
        public float volume = 1;

        /// <summary>
        /// Stays true from a start until Stop, because no clip end clears it as Unity does.
        /// </summary>
        public bool isPlaying => Engine.now >= startAt;

        public void Play()
        {
            startAt = Engine.now;
        }

        public void PlayDelayed(float delay)
        {
            startAt = Engine.now + delay;
        }

        public void Stop()
        {
            startAt = double.MaxValue;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName)
        {
        }
    }

    // Public and [SerializeField] fields by exact name; FromJson fills an object without calling
    // its constructor.
    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            return (T)Read(JsonNode.Parse(json), typeof(T));
        }

        public static string ToJson(object obj)
        {
            return Write(obj).ToJsonString();
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            return type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField)));
        }

        static object Read(JsonNode node, Type type)
        {
            if (type.IsArray)
            {
                JsonArray items = node.AsArray();
                Array array = Array.CreateInstance(type.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(Read(items[i], type.GetElementType()), i);
                }
                return array;
            }
            if (type.IsPrimitive || type == typeof(string))
            {
                return node.Deserialize(type);
            }
            object obj = RuntimeHelpers.GetUninitializedObject(type);
            foreach (FieldInfo f in Fields(type))
            {
                if (node[f.Name] is JsonNode value)
                {
                    f.SetValue(obj, Read(value, f.FieldType));
                }
            }
            return obj;
        }

        static JsonNode Write(object value)
        {
            if (value == null || value is string || value.GetType().IsPrimitive)
            {
                return JsonSerializer.SerializeToNode(value);
            }
            if (value is IList list)
            {
                return new JsonArray(list.Cast<object>().Select(Write).ToArray());
            }
            JsonObject obj = new JsonObject();
            foreach (FieldInfo f in Fields(value.GetType()))
            {
                obj[f.Name] = Write(f.GetValue(value));
            }
            return obj;
        }
    }
}

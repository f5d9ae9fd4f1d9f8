// Stand-in for the Unity engine: assets (Sprite, Texture, Material, AudioClip, TextAsset, Font) as blank placeholders.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; } = 100;
        public int height { get; protected set; } = 100;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        private Texture2D()
        {
        }
    }

    /// <summary>A blank 100 x 100 sprite.</summary>
    public sealed class Sprite : Object
    {
        public Texture2D texture { get; } = new Texture2D(100, 100);
        public Rect rect => new Rect(0, 0, 100, 100);
        public Vector2 pivot => new Vector2(50, 50);
    }

    /// <summary>Keeps the values set on it.</summary>
    public class Material : Object
    {
        private readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

        public Material(Material source)
        {
            name = source.name;
            foreach (var pair in source.m_Values) m_Values[pair.Key] = pair.Value;
        }

        internal Material()
        {
        }

        private T Get<T>(string key, T fallback) => m_Values.TryGetValue(key, out var v) && v is T t ? t : fallback;

        public void SetFloat(string name, float value) => m_Values[name] = value;
        public float GetFloat(string name) => Get(name, 0f);
        public void SetVector(string name, Vector4 value) => m_Values[name] = value;
        public Vector4 GetVector(string name) => Get(name, Vector4.zero);
        public void SetColor(string name, Color value) => m_Values[name] = value;
    }

    public sealed class AudioClip : Object
    {
        public float length => 1f;
    }

    public sealed class Font : Object
    {
    }

    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        public TextAsset(string text)
        {
            m_Bytes = Encoding.UTF8.GetBytes(text ?? "");
            this.text = text ?? "";
        }

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes;
            text = Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
        }

        public string text { get; }
        public byte[] bytes => (byte[])m_Bytes.Clone();
        public override string ToString() => text;
    }
}

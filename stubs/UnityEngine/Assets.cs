// Stand-in for the Unity engine: assets (Sprite, Material, AudioClip, TextAsset) as blank placeholders.
using System.Text;

namespace UnityEngine
{
    /// <summary>A blank 100 x 100 sprite.</summary>
    public sealed class Sprite : Object
    {
        public Rect rect => new Rect(0, 0, 100, 100);
    }

    /// <summary>Takes the shader values set on it; nothing is drawn.</summary>
    public class Material : Object
    {
        internal Material()
        {
        }

        public void SetFloat(string name, float value)
        {
        }

        public void SetVector(string name, Vector4 value)
        {
        }
    }

    public sealed class AudioClip : Object
    {
    }

    public class TextAsset : Object
    {
        internal TextAsset(byte[] bytes)
        {
            text = Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
        }

        public string text { get; }
        public override string ToString() => text;
    }
}

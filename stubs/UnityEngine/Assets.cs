// Stand-in for the Unity engine (Unity is the host and cannot run here): art and data assets (blank art, real text).
namespace UnityEngine
{
    public class Texture : Object
    {
        internal int textureWidth;
        internal int textureHeight;

        public int width
        {
            get { return textureWidth; }
        }

        public int height
        {
            get { return textureHeight; }
        }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            textureWidth = width;
            textureHeight = height;
        }
    }

    public sealed class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { name = texture == null ? "" : texture.name };
        }
    }

    public sealed class AudioClip : Object
    {
    }

    public class TextAsset : Object
    {
        private readonly string content;

        public TextAsset(string text)
        {
            content = text;
        }

        public string text
        {
            get { return content; }
        }
    }
}

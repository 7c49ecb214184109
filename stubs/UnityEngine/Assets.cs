// Stand-in for UnityEngine (not Unity): Sprite, Texture and Material (blank assets with a name).
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        // Host side: the scene builders make blank sprites and name them.
        public Sprite()
        {
        }
    }

    public class Texture : Object
    {
        // Host side: blank textures for scenes and tests.
        public Texture()
        {
        }
    }

    public class Material : Object
    {
        [SerializeField]
        private Color m_Color = Color.white;
        [SerializeField]
        private Texture m_MainTexture;
        [SerializeField]
        private Vector2 m_MainTextureOffset;

        internal Material()
        {
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public Texture mainTexture
        {
            get { return m_MainTexture; }
            set { m_MainTexture = value; }
        }

        public Vector2 mainTextureOffset
        {
            get { return m_MainTextureOffset; }
            set { m_MainTextureOffset = value; }
        }
    }
}

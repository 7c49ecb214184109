// Stand-in for UnityEngine.U2D (not Unity): SpriteAtlas, a named set of sprites handed out as clones.
using System.Collections.Generic;

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        private readonly List<Sprite> m_Sprites = new List<Sprite>();

        private SpriteAtlas()
        {
        }

        // Host side: the scene builders make the skin atlases.
        public static SpriteAtlas Create(string name, params Sprite[] sprites)
        {
            var atlas = new SpriteAtlas();
            atlas.name = name;
            atlas.m_Sprites.AddRange(sprites);
            return atlas;
        }

        public int spriteCount => m_Sprites.Count;

        // A copy named "<name>(Clone)", or null when the atlas has no sprite of that name.
        public Sprite GetSprite(string name)
        {
            Sprite sprite = m_Sprites.Find(s => s != null && s.name == name);
            return sprite != null ? Clone(sprite) : null;
        }

        // Fills the array with copies; returns how many were written.
        public int GetSprites(Sprite[] sprites)
        {
            int count = System.Math.Min(sprites.Length, m_Sprites.Count);
            for (int i = 0; i < count; i++)
            {
                sprites[i] = Clone(m_Sprites[i]);
            }
            return count;
        }

        private static Sprite Clone(Sprite sprite)
        {
            return new Sprite { name = sprite.name + "(Clone)" };
        }
    }
}

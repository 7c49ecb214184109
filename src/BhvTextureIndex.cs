/*
 * Puts one texture from the array, chosen by a clamped index, on this Renderer's shared material;
 * every renderer sharing that material shows the change.
 */
using UnityEngine;

public class BhvTextureIndex : MonoBehaviour {
    public Texture[] textures;
    [SerializeField]
    int _index;
    [SerializeField]
    public int index
    {
        get
        {
            return _index;
        }
        set
        {
            value = Mathf.Clamp(value, 0, textures.Length - 1);
            _index = value;
            ChangeTexture();
        }
    }

	public void ChangeTexture () {

        // Returns without changes for an empty array, a missing renderer or an empty slot.
        if (textures == null || textures.Length == 0)
            return;

        var render = GetComponent<Renderer>();

        if (!render)
            return;

        var texture = textures[_index];
        if (!texture)
            return;

        render.sharedMaterial.mainTexture = texture;
	}
}

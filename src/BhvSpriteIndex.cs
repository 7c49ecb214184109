/*
 * Shows one sprite from the array on this object's SpriteRenderer, chosen by index; setting index
 * clamps it into the array's range and updates the renderer.
 */
using UnityEngine;

[AddComponentMenu("Behavior/SpriteIndex")]
public class BhvSpriteIndex : MonoBehaviour {
    public Sprite[] sprites;
    /// <summary>
    /// awake之后
    /// </summary>
    bool afterAwake;

    [SerializeField]
    int _index;
    public int index
    {
        get { return _index; }
        set
        {
            // Clamps to the array's bounds; with 5 sprites, 9 becomes 4 and −2 becomes 0.
            if (value > sprites.Length - 1)
            {
                value = sprites.Length - 1;
            }
            if (value < 0)
            {
                value = 0;
            }
            //强制设定
            UpdateFromIndex(value);
            _index = value;
        }
    }
	// Use this for initialization
	void Awake () {
        afterAwake = true;
    }

    void UpdateFromIndex(int value)
    {
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        // Before Awake has run, or when the chosen slot is empty, the renderer's sprite is
        // cleared.
        if (sprites[value] && afterAwake)
        {
            spriteRenderer.sprite = sprites[value];
        }
        else
        {
            spriteRenderer.sprite = null;
        }
    }
}

using UnityEngine;

public class UVLooper : MonoBehaviour {

    public Vector2 uvSpeed = new Vector2(0, 0);

    public bool runInEditor;

    private Renderer rendererComp;

    // Use this for initialization
    void Awake () {

        rendererComp = GetComponent<Renderer>();
    }

    // Update is called once per frame
    void Update() {
        // uvSpeed is UV units per second. material gives this renderer its own instance, and the
        // offset grows without limit.
        rendererComp.material.mainTextureOffset += uvSpeed * Time.deltaTime;
    }
}

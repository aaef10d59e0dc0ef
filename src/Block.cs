/*
 * Stores a Vector3 index set by callers and reads or writes color on the material of the Renderer
 * fetched in Awake, so color works only once Awake has run.
 */
using UnityEngine;

public class Block : MonoBehaviour {

    Vector3 mIndex;
    Renderer mRenderer;
    
    public Block () {
    }

    void Awake() {
        // The color property depends on this cached Renderer.
        mRenderer = GetComponent<Renderer>();
    }

    public Vector3 index {
        set {
            mIndex = value;
        }
        get {
            return mIndex;
        }
    }

    public Color color {
        set {
            mRenderer.material.color = value;
        }
        get {
            return mRenderer.material.color;
        }
    }
}

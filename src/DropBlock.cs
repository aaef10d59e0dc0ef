/*
 * Stores an integer order and a Vector3 index set by callers, and reads or writes color on the
 * material of the Renderer fetched in Awake. Using color before Awake would hit a null Renderer.
 */
using UnityEngine;

public class DropBlock : MonoBehaviour {

    Vector3 mIndex;
    Renderer mRenderer;

    int mOrder;
    
    public DropBlock () {
    }

    void Awake() {
        mRenderer = GetComponent<Renderer>();
    }

    public int order {
        set {
            mOrder = value;
        }
        get {
            return mOrder;
        }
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

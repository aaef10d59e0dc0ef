/*
 * A spawned block that takes its colour from its type and destroys itself once it is zDeadline
 * units behind mTargetObject along z, checked every 0.3 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BlockJumpLandItem : MonoBehaviour {
    public GameObject mTargetObject;
    private int mBlockType;
    private Renderer mRenderer;
    private float mDeadline = -5.0f;

    private bool mStop;
    // Use this for initialization
    void Awake() {
        mRenderer = GetComponent<Renderer>();
    }

    public float zDeadline {
        set {
            mDeadline = value;
        }
        get {
            return mDeadline;
        }
    }

    public int blockType {
        set {
            mBlockType = value;
            // Uses the renderer cached in Awake, which Instantiate has already run when
            // CreateBlock sets the type.
            mRenderer.material.color = BlockRaceGameController.blockcolors[value];
        }
        get {
            return mBlockType;
        }
    }

    // Use this for initialization
    void Start() {
        StartCoroutine(CheckDeadLine());
    }

    IEnumerator CheckDeadLine() {
        while (!mStop) {
            yield return new WaitForSeconds(0.3f);

            // The deadline is negative, so -3 means three or more units behind the target.
            if (this.transform.position.z - mTargetObject.transform.position.z <= mDeadline) {
                Destroy(this.gameObject);
            }
        }
    }
}

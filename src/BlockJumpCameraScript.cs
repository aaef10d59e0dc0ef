/*
 * Keeps the camera at a fixed height and sideways position while following a target along z,
 * holding the z gap measured from where the camera stood in Awake.
 */
using UnityEngine;

public class BlockJumpCameraScript : MonoBehaviour {
    GameObject mTarget;
    private Vector3 mCameraStartPos;
    private Vector3 mCameraOffset;
    private Vector3 mCameraBasePos;
    private float mSpeed = 0.1f;
    private float mAmplitude = 1.0f;

    // Use this for initialization
    void Awake() {
        mCameraStartPos = transform.position;
    }

    public GameObject target {
        set {
            mTarget = value;

            if (mTarget != null) {
                // The offset is taken from the Awake position, so this setter returns y and z to
                // where the camera started, and that becomes the fixed base.
                mCameraOffset = mTarget.transform.position - mCameraStartPos;

                transform.position = new Vector3(transform.position.x, mTarget.transform.position.y - mCameraOffset.y, mTarget.transform.position.z - mCameraOffset.z);
                mCameraBasePos = transform.position;
            }

        }
        get {
            return mTarget;
        }
    }

    // Update is called once per frame
    void Update() {

        if (mTarget == null) {
            return;
        }

        transform.position = new Vector3(mCameraBasePos.x, mCameraBasePos.y, mTarget.transform.position.z - mCameraOffset.z);
    }
}

/*
 * Follows a target along z from a fixed base position, keeping the z gap the camera had from the
 * target at the moment it was assigned.
 */
using UnityEngine;

public class BlockRaceCameraScript : MonoBehaviour
{
    GameObject mTarget;
    private Vector3 mCameraOffset;
    private Vector3 mCameraBasePos;
    private float mSpeed = 0.1f;
    private float mAmplitude = 1.0f;

    // Use this for initialization
    void Start()
    {

    }

    public GameObject target
    {
        set
        {
            mTarget = value;

            // The base is the position at assignment, so the reposition below lands on the current
            // y and z, and the setter only records the offset.
            mCameraBasePos = transform.position;
            Debug.Log(">>> camera init pos (" + mCameraBasePos);

            if (mTarget != null)
            {
                mCameraOffset = mTarget.transform.position - mCameraBasePos;

                transform.position = new Vector3(transform.position.x, mTarget.transform.position.y - mCameraOffset.y, mTarget.transform.position.z - mCameraOffset.z);
            }

        }
        get
        {
            return mTarget;
        }
    }

    // Update is called once per frame
    void Update()
    {

        if (mTarget == null)
        {
            return;
        }

        transform.position = new Vector3(mCameraBasePos.x, mCameraBasePos.y, mTarget.transform.position.z - mCameraOffset.z);
    }
}

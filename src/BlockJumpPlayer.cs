/*
 * Moves a rigidbody player forward along z each physics step unless guide mode is on, and sideways
 * when an arrow key sets its x velocity toward the matching end of the lane range. FixedUpdate
 * halts the sideways motion once that end is reached. Trigger contacts go to the callback given to
 * SetTriggerCallback, which must be set before the first contact. The touch methods only update
 * flags and the turn count.
 */
using UnityEngine;

public class BlockJumpPlayer : MonoBehaviour {
    private int mBlockType;
    private Renderer mRenderer;
    private Rigidbody mRigidbody;
    private float mZSpeed = 5.0f;
    private float mXSpeed = 5.0f;
    private float mXMax = 1.0f;
    private float mXMin = -1.0f;
    private float mXStop = 0.0f;
    public delegate void OnPlayerTrigger(GameObject obj, Collider col);
    private OnPlayerTrigger mTriggerCallback;

    private bool mTouchDownFlag;
    private bool mTouchUpFlag;
    private bool mIsPlayerGuideMode;

    private bool mTouchBegan = false;
    private int mPlayerTurnCount = 0;

    private bool mPlayerRightEnd;
    private bool mPlayerLeftEnd;

    // Use this for initialization
    void Awake() {
        mRenderer = GetComponent<Renderer>();
        mRigidbody = GetComponent<Rigidbody>();
        mTouchUpFlag = true;
    }

    public int blockType {
        set {
            mBlockType = value;
            mRenderer.material.color = BlockRaceGameController.blockcolors[value];
        }
        get {
            return mBlockType;
        }
    }

    public float GetZSpeed() {
        return mZSpeed;
    }

    public void SetZSpeed(float speed) {
        mZSpeed = speed;
    }

    public void SetXRange(float xmin, float xmax) {
        mXMin = xmin;
        mXMax = xmax;
    }

    public void Stop() {
        mRigidbody.velocity = Vector3.zero;
    }

    public void SetPlayerGuideMode(bool flag) {
        mIsPlayerGuideMode = flag;
        if(!mIsPlayerGuideMode) {
            // Leaving guide mode zeroes the whole velocity, vertical part included.
            Stop();
        }
    }

    public int playerTurnCount {
        get {
            return mPlayerTurnCount;
        }
        set {
            mPlayerTurnCount = value;
        }
    }

    public bool IsPlayerRightEnd() {
        return mPlayerRightEnd;
    }

    public bool IsPlayerLeftEnd() {
        return mPlayerLeftEnd;
    }


    void MoveToRight() {
        mRigidbody.velocity = new Vector3(mXSpeed, mRigidbody.velocity.y, mRigidbody.velocity.z);
        // Records the right bound as the stop point; with a range of -2 to 2, a right press gives
        // an x speed of 5 until x reaches 2.
        mXStop = mXMax;
    }

    void MoveToLeft() {
        mRigidbody.velocity = new Vector3(-mXSpeed, mRigidbody.velocity.y, mRigidbody.velocity.z);
        mXStop = mXMin;
    }

    // Update is called once per frame
    void Update() {
        if (Input.GetKeyDown(KeyCode.LeftArrow)) {
            MoveToLeft();
        } else if (Input.GetKeyDown(KeyCode.RightArrow)) {
            MoveToRight();
        }

    }

    public void TouchedDown() {
        mTouchBegan = true;
        mTouchDownFlag = true;
        mTouchUpFlag = false;
        // Real touches count toward playerTurnCount; FakeTouchDown and FakeTouchUp change the
        // flags without counting.
        mPlayerTurnCount++;
    }

    public void TouchedUp() {
        mTouchBegan = false;
        mTouchUpFlag = true;
        mTouchDownFlag = false;
        mPlayerTurnCount++;
    }

    public void FakeTouchDown() {
        mTouchDownFlag = true;
        mTouchUpFlag = false;
    }

    public void FakeTouchUp() {
        mTouchUpFlag = true;
        mTouchDownFlag = false;
    }

    void FixedUpdate() {

        // Outside guide mode the player runs forward here; the arrow keys set its sideways speed.
        if(mIsPlayerGuideMode) {
            
        } else {
            // Time.deltaTime inside FixedUpdate gives the fixed step, so the forward speed is
            // mZSpeed units per second.
            mRigidbody.MovePosition(new Vector3(mRigidbody.position.x, mRigidbody.position.y, mRigidbody.position.z + mZSpeed * Time.deltaTime));
        }

       

        // Both flags are measured against the last stop chosen, not the range ends, so both are
        // true when x equals the stop.
        mPlayerLeftEnd = transform.localPosition.x <= mXStop;
        mPlayerRightEnd = transform.localPosition.x >= mXStop;
        // Only motion toward the stop is halted; a reversed x velocity is kept.
        if ((mRigidbody.velocity.x < 0 && mPlayerLeftEnd)
            || (mRigidbody.velocity.x > 0 && mPlayerRightEnd)) {
            mRigidbody.velocity = new Vector3(0.0f, mRigidbody.velocity.y, mRigidbody.velocity.z);
        }


    }

    public void SetTriggerCallback(OnPlayerTrigger callback) {
        mTriggerCallback = callback;
    }

    void OnTriggerEnter(Collider col) {
        // The callback is called without a null check.
        mTriggerCallback(this.gameObject, col);
    }
}

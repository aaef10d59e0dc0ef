/*
 * Moves the player block sideways between two edges and reports collisions. The arrow keys, or
 * touch flags in guide mode, set a sideways velocity and a stop edge. FixedUpdate zeroes that
 * velocity once the block reaches the edge. OnTriggerEnter forwards each trigger to the callback
 * from SetTriggerCallback, which must be set first.
 */
using UnityEngine;

public class PlayerBlock : MonoBehaviour {
	public delegate void OnPlayerTrigger(GameObject obj, Collider col);

	private int mBlockType;
	private Renderer mRenderer;
	private Rigidbody mRigidbody;

	private float mZSpeed = 5.0f;
	private float mXSpeed = 5.0f;
	private float mXMin = -1.0f;
	private float mXMax = 1.0f;
	private float mXStop;
	private OnPlayerTrigger mTriggerCallback;

	private bool mTouchDownFlag;
	private bool mTouchUpFlag;

	private bool mIsPlayerGuideMode;

	private bool mTouchBegan = false;
	private int  mPlayerTurnCount = 0;
	private bool mPlayerRightEnd = false;
	private bool mPlayerLeftEnd  = false;

	void Awake()
	{
		mRenderer = GetComponent<Renderer> ();
		mRigidbody = GetComponent<Rigidbody> ();
		// Starts true, so the first FixedUpdate in guide mode moves left unless a touch down has
		// already arrived.
		mTouchUpFlag = true;
	}

	public int blockType
	{
		get{ return mBlockType; }

		set { 
			mBlockType = value;
			// The value indexes BlockRaceGameController.blockcolors, so it must be a valid index
			// there.
			mRenderer.material.color = BlockRaceGameController.blockcolors [value];
		}
	}

	public float	GetZSpeed()						{	return mZSpeed;						}
	public void 	SetZSpeed(float speed)			{	mZSpeed = speed;					}
	public void 	SetXRange(float xmin, float xmax){	mXMin = xmin; mXMax = xmax;			}

	public void 	Stop()							{ mRigidbody.velocity = Vector3.zero; }

	public void		SetPlayerGuideMode(bool flag)	{ mIsPlayerGuideMode = flag; if(!mIsPlayerGuideMode) { Stop (); } }

    public int      playerTurnCount
    {
        set { mPlayerTurnCount = value; }
        get { return mPlayerTurnCount; }
    }
    public bool     IsPlayerRightEnd()  { return mPlayerRightEnd; }
    public bool     IsPlayerLeftEnd()   { return mPlayerLeftEnd;  }

    void MoveToRight()
    {
		mRigidbody.velocity = new Vector3(mXSpeed, mRigidbody.velocity.y, mRigidbody.velocity.z);
        // This is the edge FixedUpdate stops at; until the first move is made it is zero.
        mXStop = mXMax;
    }

    void MoveToLeft()
    {
        mRigidbody.velocity = new Vector3(-mXSpeed, mRigidbody.velocity.y, mRigidbody.velocity.z);
        mXStop = mXMin;
    }
	
	// Update is called once per frame
	void Update () {
		
		if(Input.GetKeyDown (KeyCode.LeftArrow))
		{
			MoveToLeft ();
		} 
		else if(Input.GetKeyDown (KeyCode.RightArrow))
		{
			MoveToRight ();
		}
	}

	public void TouchedDown()
	{
		mTouchBegan = true;
		mTouchDownFlag = true;
		mTouchUpFlag = false;

        // Real touches count turns; the Fake variants set the same flags without counting.
        mPlayerTurnCount ++;
	}

	public void TouchedUp()
	{
		mTouchBegan = false;
		mTouchUpFlag = true;
		mTouchDownFlag = false;

        mPlayerTurnCount++;
    }

    public void FakeTouchDown()
    {
		mTouchDownFlag = true;
		mTouchUpFlag = false;
    }

    public void FakeTouchUp()
    {
		mTouchUpFlag = true;
		mTouchDownFlag = false;
    }

	/// <summary>
	/// Touches move the block only in guide mode; outside it the arrow keys in Update set
	/// velocity directly. Either way the block stops at the edge it heads for.
	/// </summary>
	void FixedUpdate()
	{
		if (!mIsPlayerGuideMode) {
		} else if (mTouchDownFlag) {
			// Each flag is consumed on the first physics step that sees it, so one touch gives one
			// move.
			MoveToRight ();
			mTouchDownFlag = false;
		} else if (mTouchUpFlag) {
			mTouchUpFlag = false;
			MoveToLeft ();
		}

        // At exactly the stop edge, both flags are true.
        mPlayerLeftEnd  = transform.localPosition.x <= mXStop;
        mPlayerRightEnd = transform.localPosition.x >= mXStop;

		// Halts only while moving toward an edge already reached. The block may pass the edge by
		// one physics step before this stops it.
		if ((mRigidbody.velocity.x < 0.0f && mPlayerLeftEnd) || 
			(mRigidbody.velocity.x > 0.0f && mPlayerRightEnd))
		{
			mRigidbody.velocity = new Vector3 (0.0f, mRigidbody.velocity.y, mRigidbody.velocity.z);
		}
	}

	public void SetTriggerCallback(OnPlayerTrigger callback)
	{
		mTriggerCallback = callback;
	}

	void OnTriggerEnter(Collider col) {
		mTriggerCallback (gameObject, col);
	}
}

/*
 * Runs a lane game in which the player's block is scored against rows of colored blocks spawned
 * ahead of it. Start wires the player's trigger callback, camera target, random color type and
 * sideways range. OnCreateLevel then starts a coroutine that keeps spawning rows in front of the
 * player. Each collision reaches OnPlayerTriggered, which compares the hit block's type with the
 * player's to score it and then destroys the block. OnGameStop sets the flag that ends spawning,
 * and OnCreateLevel clears it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BlockRaceGameController : GameController {
	public GameObject mItemBlockPrefab;
	public PlayerBlock mPlayer;
	public GameObject mGameLayer;
	public Camera mCamera;

	/// <summary>
	/// ItemBlock and PlayerBlock index this array by block type, so a type must lie from 0 to 18.
	/// </summary>
	public static Color[] blockcolors = {
		GameUtils.hexToColor("2ECC71"),
		GameUtils.hexToColor("E67E22"),
		GameUtils.hexToColor("3498DB"),
		GameUtils.hexToColor("9B59B6"),
		GameUtils.hexToColor("34495E"),
		GameUtils.hexToColor("F1C40F"),
		GameUtils.hexToColor("E74C3C"),
		GameUtils.hexToColor("ECF0F1"),
		GameUtils.hexToColor("1ABC9C"),
		GameUtils.hexToColor("95A5A6"),
		GameUtils.hexToColor("16A085"),
		GameUtils.hexToColor("27AE60"),
		GameUtils.hexToColor("2980B9"),
		GameUtils.hexToColor("8E44AD"),
		GameUtils.hexToColor("F39C12"),
		GameUtils.hexToColor("D35400"),
		GameUtils.hexToColor("C0392B"),
		GameUtils.hexToColor("BDC3C7"),
		GameUtils.hexToColor("7F8C8D"),
	};

	private Rect mContentRect;
	private bool mTouchEnabled = false;
	private int mMaxBlockTypes = 3;
	private int mPrevBlockType = 0;
	private bool mGameStop = false;

	private Vector2 mXRange = new Vector2(-2f, 2f);
	private float mNextMove = 1.0f;
	private Color mBackgroundColor;

	void Start () {
		mPlayer.SetTriggerCallback(OnPlayerTriggered);

		mCamera.enabled = true;
		mBackgroundColor = mCamera.backgroundColor;

		mCamera.GetComponent<BlockRaceCameraScript> ().target = mPlayer.gameObject;

		// The int overload excludes its upper bound, so this picks a type from 0 to 3.
		mPlayer.blockType = Random.Range (0, mMaxBlockTypes + 1);

		mPlayer.SetXRange(mXRange.x, mXRange.y);
	}

	public override int OnGetGameMaxTime()
	{
		return GameConfig.gDefaultGameTime;
	}

	public override void OnGameStart(int gamelevel)
	{
		base.OnGameStart (gamelevel);
	}

	public override void OnGameStop()
	{
		mGameStop = true;
	}

	public override void OnGamePause()
	{

	}

	public override void OnGameResume()
	{

	}

	public override void OnClearLevel()
	{

	}

	public override void OnCreateLevel(int step, GameFactor factor)
	{
		RectTransform rt = (RectTransform)this.transform;
		mContentRect = rt.rect;
		mTouchEnabled = true;

		mGameStop = false;

		StartCoroutine(CreateItemBlockAsync());
	}

	private IEnumerator CreateItemBlockAsync()
	{
		// Each inner pass advances before spawning, so the first row sits 13 units ahead of the
		// player. Later rows follow every 3 units until one is at least 30 units ahead.
		float lastItemZPos = mPlayer.transform.localPosition.z + 10.0f;
		float distanceFromPlayer = 30.0f;
		float itemInterval = 3.0f;

		int rowCount = 0;
		while (!mGameStop) {
			yield return new WaitForSeconds (0.1f);

			if (!playPage.IsPlaying ()) {
				continue;
			}

			while (lastItemZPos < mPlayer.transform.localPosition.z + distanceFromPlayer) {
				lastItemZPos = lastItemZPos + itemInterval;

				// Picks a whole column from -2 to 2.
				int pos = Random.Range ((int)mXRange.x, (int)mXRange.y + 1);

				mPrevBlockType = (mPrevBlockType + 1) % (mMaxBlockTypes + 1);
				// The cycled type is overwritten here: every fifth row (rowCount % 5 == 4) gets type
				// 1 and the rest get type 2.
				if(rowCount % 5  == 4) {
					mPrevBlockType = 1;
				} else{
					mPrevBlockType = 2;
				}
				rowCount++;

				CreateBlock (mPrevBlockType, new Vector3 (pos, 0.5f, lastItemZPos));

				// Second block sits three columns to the right, folded back when past the edge;
				// pos 0 gives 3, which becomes -2 + (3 - 2 - 1) = -2.
				int pos2 = pos + 3;
				// A shift of three across five columns means the two blocks in a row never share a
				// column.
				if (pos2 > mXRange.y) {
					pos2 = (int)mXRange.x + (pos2 - (int)mXRange.y - 1);
				}

				CreateBlock (2, new Vector3 (pos2, 0.5f, lastItemZPos));
			}
		}
	}

	private GameObject CreateBlock(int blocktype, Vector3 pos)
	{
		GameObject item = Instantiate (mItemBlockPrefab, pos, Quaternion.identity, mGameLayer.transform);
		// Instantiate's position is in world space, so the position is set again relative to the
		// game layer.
		item.transform.localPosition = pos;
		ItemBlock block = item.GetComponent<ItemBlock> ();
		block.blockType = blocktype;
		// This is set before the block's Start runs, which begins its deadline check against this
		// target. A deadline of -3 removes blocks once they are three units behind the player.
		block.mTargetObject = mPlayer.gameObject;
		block.zDeadline = -3.0f;
		return item;
	}

	private IEnumerator ChangeBackgroundColorAsync(Color color)
	{
		// The flash restores the color saved in Start, not the current one, so a flash cut short
		// by a new one still ends on the normal background.
		Color oldColor = mBackgroundColor;
		mCamera.backgroundColor = color;
		yield return new WaitForSeconds (0.2f);
		mCamera.backgroundColor = oldColor;
	}

	public void OnPlayerTriggered(GameObject obj, Collider col)
	{
		// Assumes everything the player touches carries an ItemBlock.
		ItemBlock itemblock = col.gameObject.GetComponent<ItemBlock> ();
		
		if (itemblock.blockType == mPlayer.blockType) {
			AudioManager.shared().PlayEffect (AudioManager.shared().mCorrectAudio);

			AddScore (10);
		} else {
			AudioManager.shared().PlayEffect (AudioManager.shared().mMissAudio);

			// The flash is started by name, so this stop ends an earlier one still running.
			StopCoroutine ("ChangeBackgroundColorAsync");
			StartCoroutine ("ChangeBackgroundColorAsync", GameConfig.gWrongBgColor);

			AddScore (-10);
		}
		
		// The block is removed on both a match and a miss, so each block scores at most once.
		Destroy (col.gameObject);
	}

}

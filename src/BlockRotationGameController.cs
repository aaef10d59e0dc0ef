/*
 * Runs the rotation memory game over a BlockRotationBoard. OnCreateLevel builds a grid from the
 * level's factor, and PlayLevel turns the answer layer by plus or minus 90 degrees, labels the
 * direction and only then enables taps. Update raycasts each click to a RotationBlock, and
 * CheckBlockAction reveals it. Marked cells score points; plain cells cost points and flip back.
 * Once every marked cell is found, GotoNextLevelAction clears the board and advances, with a level
 * up only when nothing was missed.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class BlockRotationGameController : GameController {
	public Camera mCamera;
	public BlockRotationBoard mBlockBoard;
	public Text mRotationDisplayText;

	private bool mTouchEnabled = false;
	private Color mBackgroundColor;
	private int mAnswerCount = 0;
	private int mMissCount = 0;
	private int mRightCount = 0;
	// Use this for initialization
	void Start () {

		mCamera.backgroundColor = GameConfig.gDefaultGameBgColor;
		mBackgroundColor = mCamera.backgroundColor;
		mCamera.enabled = true;

		Vector2 vs = GameUtils.GetGameViewSize ();
		float height = vs.y;

		mCamera.orthographic = true;
		// The camera sees vs.y world units from top to bottom, centered on the origin where the
		// board sits.
		mCamera.orthographicSize = height * 0.5f;
		mCamera.transform.localPosition = new Vector3(0, 0, -100.0f);
		mCamera.nearClipPlane = 0.3f;
		mCamera.farClipPlane = 1000.0f;
		mCamera.transform.localRotation = Quaternion.identity;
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

	}

	public override void OnGamePause()
	{
		
	}

	public override void OnGameResume()
	{
		
	}

	public override void OnClearLevel()
	{
		mTouchEnabled = false;
		mBlockBoard.Clear ();
	}

	void Update()
	{
		if (mTouchEnabled && IsPlaying ()) {
			if (Input.GetMouseButtonDown (0)) {
				Ray ray = mCamera.ScreenPointToRay (Input.mousePosition);
				RaycastHit hit;
				if (Physics.Raycast (ray, out hit, Mathf.Infinity)) {
					RotationBlock block = hit.transform.GetComponent<RotationBlock> ();
					// The enabled flag doubles as a tap lock. Problem-layer blocks are created
					// disabled, and an answer block stays disabled while its reveal plays.
					if (block && block.enabled) {
						block.enabled = false;
						CheckBlockAction (block);
					}
				}
			}
		}
	}

	private void CheckBlockAction(RotationBlock block)
	{
		if (block.memory) {
			AudioManager.shared().PlayEffect (AudioManager.shared().mTouchAudio);

			Sequence mySequence = DOTween.Sequence();
			mySequence.AppendCallback(() => {
				block.SetHidden (false, true, 0.2f);
			}).AppendInterval(0.3f).AppendCallback(()=> {
				// The score scales with half the cell count: a 3 by 3 board gives 10 × 4.5 = 45.
				int score = (int)(10.0f * (mBlockBoard.boardSize.x * mBlockBoard.boardSize.y * 0.5f));
				AddScore (score);
				mAnswerCount ++;
				// A found marked cell stays disabled, so it cannot be counted twice toward
				// mRightCount.
				if(mAnswerCount == mRightCount) {
					// The level rises only when no plain cell was tapped.
					GotoNextLevelAction (mMissCount == 0);
				}
			});
			mySequence.Play ();

		}
		else
		{
			AudioManager.shared().PlayEffect (AudioManager.shared().mMissAudio);
			mMissCount ++;

			Sequence mySequence = DOTween.Sequence();

			mySequence.AppendCallback(()=> {
				WrongAnswerAction();
			}).AppendCallback(() => {
				block.SetHidden (false, true, 0.2f);
			}).AppendInterval(0.3f).AppendCallback(()=> {
				// The cast truncates toward zero: a 3 by 3 board gives -5 × 4.5 = -22.5, scored as
				// -22.
				int score = (int)(-5.0f * (mBlockBoard.boardSize.x * mBlockBoard.boardSize.y * 0.5f));
				AddScore (score);
				block.SetHidden (true, true, 0.2f);

			}).AppendInterval(0.22f).AppendCallback (() => {
				// The block is re-enabled only after the 0.2 s hide turn has had time to finish,
				// so the plain cell can be tapped again.
				block.enabled = true;
			});
			mySequence.Play ();
		}
	}

	public override List<LevelGameFactorList> GetLevelFactorListTable()
	{
		return new List<LevelGameFactorList>
		{
			new LevelGameFactorList(1, new GameFactor[] {
				new GameFactor(1, 2.0f, 2.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f),
				new GameFactor(2, 2.0f, 2.0f, 2.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f),
				new GameFactor(3, 3.0f, 3.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f),
				new GameFactor(9, 3.0f, 3.0f, 3.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f),
				new GameFactor(12, 3.0f, 3.0f, 4.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f),
				new GameFactor(20, 3.0f, 3.0f, 5.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f),
				new GameFactor(30, 4.0f, 4.0f, 5.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f),
			}),
			new LevelGameFactorList(12, new GameFactor[] {
				new GameFactor(1, 3.0f, 3.0f, 3.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f),
				new GameFactor(20, 4.0f, 4.0f, 5.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f),
			}),
		};
	}

	public override void OnCreateLevel(int step, GameFactor factor)
	{
		mAnswerCount = 0;
		mMissCount = 0;
		float blockSize = 120.0f;

		// factor.i1 and i2 set the grid's columns and rows, and i3 sets the number of marked cells
		// the player must find.
		mRightCount = factor.i3;
		mBlockBoard.CreateBlocks (new Vector2(factor.i1, factor.i2), mRightCount);
		mBlockBoard.transform.localScale = new Vector3(blockSize, blockSize, blockSize);

		PlayLevel ();
	}

	private void PlayLevel()
	{
		Sequence mySequence = DOTween.Sequence ();
		int[] angles = {-90, +90};
		int angle = angles [Random.Range (0, angles.Length)];

		float rotateDuration = 0.5f;

		mySequence.AppendInterval (0.1f).AppendCallback (() => {
			mBlockBoard.RotateAnswerLayer (angle, rotateDuration);
		}).AppendInterval (rotateDuration).AppendCallback(()=> {
			// The label appears only after the turn's duration has passed, and taps open only
			// after that.
			if(angle == 90) {
				mRotationDisplayText.text = GameString.getString("TEXT_COUNTERCLOCKWISE");
			} else {
				mRotationDisplayText.text = GameString.getString("TEXT_CLOCKWISE");
			}
		}).AppendCallback(()=> {
			mTouchEnabled = true;
		});
		mySequence.Play ();
	}

	private void WrongAnswerAction()
	{
		Sequence mySequence = DOTween.Sequence ();
		mySequence.AppendCallback (() => {
			mCamera.backgroundColor = GameConfig.gWrongBgColor;
		}).AppendInterval (0.2f).AppendCallback (() => {
			mCamera.backgroundColor = mBackgroundColor;
		});
		mySequence.Play ();
	}

	private void GotoNextLevelAction(bool levelup)
	{
		// Taps close at once so that no click lands while the board is torn down.
		mTouchEnabled = false;

		Sequence mySequence = DOTween.Sequence ();
		mySequence.AppendInterval (0.3f).AppendCallback(() => {
			mRotationDisplayText.text = string.Empty;
			OnClearLevel();
		}).AppendInterval(0.3f).AppendCallback (() => {
			NextStep(levelup);
		});
		mySequence.Play ();
	}
}

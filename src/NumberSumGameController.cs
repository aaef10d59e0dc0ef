/*
 * Runs a mental-arithmetic round: it lays out a row of signed random number tiles across the upper
 * 60% of the panel and four answer buttons below them. Exactly one button holds the row's sum.
 * OnCreateLevel builds a round from factor values and enables touch. The first accepted click
 * disables touch, scores the answer and starts a coroutine chain. That chain clears the tiles
 * through OnClearLevel and then calls NextStep. mCurrentSum and mScoreWeight carry the round's
 * state from creation to the click handler.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;


public class NumberSumGameController : GameController {

	public GameObject mNumberTilePrefab;
	public GameObject mAnswerTilePrefab;

	/// <summary>
	/// Gate that lets only the first answer click of a round count; it is cleared on click and on
	/// clear, and set again only after the next round is built.
	/// </summary>
	bool mTouchEnabled;
	List<NumberTile> mNumberTiles = new List<NumberTile>();
	List<AnswerTile> mAnswerTiles = new List<AnswerTile>();
	int mCurrentSum;
	/// <summary>
	/// Multiplier taken from factor.i4 that scales both the reward and the penalty.
	/// </summary>
	int mScoreWeight = 1;

	void Awake() {
		// Sets the base color that WrongAnswerAsync saves and restores around its flash.
		GetComponent<Image> ().color = GameConfig.gDefaultGameBgColor;
	}
		
	public override int OnGetGameMaxTime() {
		return GameConfig.gDefaultGameTime;
	}

	public override void OnGameStart(int gamelevel) {
		base.OnGameStart (gamelevel);
	}

	public override void OnGameStop() {
	}

	public override void OnGamePause() {
	}

	public override void OnGameResume() {
	}

	public override void OnClearLevel() {
		// Disabling touch first stops clicks on tiles that are being destroyed.
		mTouchEnabled = false;

		for (int i = 0; i < mNumberTiles.Count; ++i) {
			Destroy (mNumberTiles [i].gameObject);
		}
		mNumberTiles.Clear ();

		for (int i = 0; i < mAnswerTiles.Count; ++i) {
			Destroy (mAnswerTiles [i].gameObject);
		}
		mAnswerTiles.Clear ();
	}
		
	public override List<LevelGameFactorList> GetLevelFactorListTable() {
		return new List<LevelGameFactorList> () {
			new LevelGameFactorList(1, 
				new GameFactor(1, 2, 1, 10, 1, 1f, 1f, 1f, 1f, 1f, 1f ), 
				new GameFactor(5, 2, 1, 10, 1, 1f, 1f, 1f, 1f, 1f, 1f ), 
				new GameFactor(15, 3, 1, 10, 2, 1f, 1f, 1f, 1f, 1f, 1f ),
				new GameFactor(30, 3, 10, 20, 3, 1f, 1f, 1f, 1f, 1f, 1f ),
				new GameFactor(50, 3, 10, 30, 3, 1f, 1f, 1f, 1f, 1f, 1f )
			), 
			new LevelGameFactorList(12,
				new GameFactor(1, 3, 1, 10, 2, 1f, 1f, 1f, 1f, 1f, 1f ), 
				new GameFactor(5, 3, 1, 10, 2, 1f, 1f, 1f, 1f, 1f, 1f ), 
				new GameFactor(15, 3, 1, 10, 2, 1f, 1f, 1f, 1f, 1f, 1f ),
				new GameFactor(30, 3, 10, 30, 3, 1f, 1f, 1f, 1f, 1f, 1f ),
				new GameFactor(50, 3, 10, 30, 3, 1f, 1f, 1f, 1f, 1f, 1f )
			)
		};
	}

	public override void OnCreateLevel(int step, GameFactor factor) {
		// factor.i1 gives the tile count, and factor.i2 and factor.i3 give the number range.
		mScoreWeight = factor.i4;
		CreateTiles (factor.i1, factor.i2, factor.i3);
		mTouchEnabled = true;
	}

	/// <summary>
	/// Sizing example for a 1000x1600 panel with 3 columns: min(700/3, 768) is about 233, which is
	/// capped to 120. pos.x is then (1000-360-20)/2 = 310, so the tile centres fall at 370, 500 and
	/// 630, centred on 500.
	/// </summary>
	void CreateTiles(int cols, int minnumber, int maxnumber) {
		int sum = 0;
		float topHeight = 0.6f;
		float bottomHeight = 0.4f;
		Rect safeArea = ((RectTransform)transform).rect;

		float tileSize = Mathf.Min (safeArea.width*0.7f / cols, safeArea.height*topHeight*0.8f);
		tileSize = Mathf.Min (120, tileSize);

		Vector2 pos = new Vector2 ();
		Vector2 tileSz = new Vector2 (tileSize, tileSize);
		float padding = 10;
		pos.x = (safeArea.width - tileSz.x * cols - padding * (cols - 1)) * 0.5f;
		pos.y = safeArea.height * bottomHeight + (safeArea.height * topHeight - tileSz.y) * 0.5f;

		for (int i = 0; i < cols; ++i) {
			// The int overload of Random.Range excludes maxnumber, so a range of 1 to 10 gives 1
			// to 9, and each value is negated with 50% odds.
			int number = Random.Range (minnumber, maxnumber) * (Random.value >= 0.5f ? -1 : 1);

			Vector3 loc = new Vector3 (pos.x + i * (tileSz.x + padding) + tileSz.x * 0.5f, pos.y, 0);
			// Layout runs in panel units and is multiplied by the manager's scaleFactor before it
			// is used as the Instantiate position.
			loc.x = loc.x * BrainGameManager.instance.scaleFactor;
			loc.y = loc.y * BrainGameManager.instance.scaleFactor;
			NumberTile tile = createNumberTile (number, loc, new Vector3 (tileSz.x, tileSz.y, 1), transform);
			mNumberTiles.Add (tile);

			sum += number;
		}

		List<int> answers = new List<int> ();
		// The answer row always has four buttons, one for each candidate below.
		cols = 4;
		// The candidates are sum, sum+k with k from 1 to 9, sum+10 and sum+k-10. The last lies
		// between sum-9 and sum-1, so all four are distinct. For example, sum 7 with k 3 gives 7,
		// 10, 17 and 0.
		int nearSum = sum + Random.Range (1, 10);
		answers.Add (sum);
		answers.Add (nearSum);
		answers.Add (sum + 10);
		answers.Add (nearSum - 10);

		mCurrentSum = sum;

		tileSize = Mathf.Min (safeArea.width*0.9f / cols, safeArea.height*bottomHeight*0.8f);
		tileSize = Mathf.Min (140, tileSize);
		padding = 20;
		tileSz = new Vector2 (tileSize, tileSize);
		pos.x = (safeArea.width - tileSz.x * cols - padding * (cols - 1)) * 0.5f;
		pos.y = (safeArea.height * bottomHeight - tileSz.y) * 0.5f;

		for (int i = 0; i < cols; ++i) {
			// Each pass removes a random remaining candidate, so the four buttons show the answers
			// in shuffled order and each answer is used once.
			int index = Random.Range (0, answers.Count);
			int answer = answers [index];
			answers.RemoveAt (index);

			Vector3 loc = new Vector3 (pos.x + i * (tileSz.x + padding) + tileSz.x * 0.5f, pos.y + tileSz.y*0.5f, 0);
			loc.x = loc.x * BrainGameManager.instance.scaleFactor;
			loc.y = loc.y * BrainGameManager.instance.scaleFactor;
			AnswerTile tile = createAnswerTile (answer, loc, new Vector3 (tileSz.x, tileSz.y, 1), transform);
			mAnswerTiles.Add (tile);
		}
	}

	public NumberTile createNumberTile(int number, Vector3 pos, Vector3 scale, Transform parent) {
		GameObject tileObj = Instantiate (mNumberTilePrefab, pos, Quaternion.identity, parent);
		RectTransform trans = (RectTransform)tileObj.transform;
		trans.sizeDelta = new Vector2 (scale.x, scale.y);
		NumberTile tile = tileObj.GetComponent<NumberTile> ();
		tile.number = number;
		return tile;
	}

	public AnswerTile createAnswerTile(int number, Vector3 pos, Vector3 scale, Transform parent) {
		GameObject tileObj = Instantiate (mAnswerTilePrefab, pos, Quaternion.identity, parent);
		RectTransform trans = (RectTransform)tileObj.transform;
		trans.sizeDelta = new Vector2 (scale.x, scale.y);
		AnswerTile tile = tileObj.GetComponent<AnswerTile> ();
		tile.number = number;
		// The lambda captures this tile, so a click reports the tile that was pressed.
		tile.mButton.onClick.AddListener (() => {
			OnAnswerClicked(tile);
		});
		return tile;
	}

	public void OnAnswerClicked(AnswerTile tile) {
		if (!mTouchEnabled)
			return;

		mTouchEnabled = false;

		// A correct answer adds 30*mScoreWeight and a wrong one subtracts 10*mScoreWeight. Either
		// way the round moves on; only stepup differs.
		if (tile.number == mCurrentSum) {
			AudioManager.shared().PlayEffect(AudioManager.shared().mCorrectAudio);

			AddScore (30 * mScoreWeight);
			StartCoroutine (GotoNextStepAsync (true));
		} else {
			AudioManager.shared().PlayEffect(AudioManager.shared().mMissAudio);

			AddScore (-10 * mScoreWeight);
			StartCoroutine (WrongAnswerAsync ());
		}
	}

	/// <summary>
	/// Flashes the wrong-answer background for 0.5s and then restores the saved color before the
	/// next step begins.
	/// </summary>
	IEnumerator WrongAnswerAsync() {
		Image image = GetComponent<Image> ();
		Color oldColor = image.color;
		image.color = GameConfig.gWrongBgColor;
		yield return new WaitForSeconds (0.5f);
		image.color = oldColor;
		StartCoroutine (GotoNextStepAsync (false));
	}

	/// <summary>
	/// The short waits let the click feedback show before the tiles disappear and the next round is
	/// created.
	/// </summary>
	IEnumerator GotoNextStepAsync(bool stepup) {
		yield return new WaitForSeconds (0.1f);

		OnClearLevel ();

		yield return new WaitForSeconds (0.3f);

		NextStep (stepup);
	}

	/// <summary>
	/// Swaps the background to the given color for 0.2s and then restores the previous one.
	/// </summary>
	IEnumerator ChangeBackgroundColorAsync(Color color) {
		Image image = GetComponent<Image> ();
		Color oldColor = image.color;
		image.color = color;
		yield return new WaitForSeconds (0.2f);
		image.color = oldColor;
	}
}

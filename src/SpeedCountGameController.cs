/*
 * Runs a counting round: random shapes are scattered over mBoardPanel, and the player picks the
 * total item count from a row of consecutive numbers. OnCreateLevel calls CreateItems, which sets
 * mAnswerShapeCount. CreateAnswerTiles must run after it because it reads that count. One accepted
 * click disables touch, scores by the count, clears the items and calls NextStep.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class SpeedCountAnswerTile : MonoBehaviour {

	public Text mText;
	Button mButton;
	int mCount;

	/// <summary>
	/// Caches the Button, while the displayed text comes from mText.
	/// </summary>
	void Awake() {
		mButton = GetComponent<Button> ();
	}

	public int count {
		get {
			return mCount;
		}
		set {
			mCount = value;
			mText.text = mCount.ToString ();
		}
	}
}

public class SpeedCountGameController : GameController {

	public GameObject mItemPrefab;
	public GameObject mBoardPanel;
	public GameObject mAnswerPanel;
	public SpeedCountAnswerTile[] mAnswerTiles;
	public Sprite[] mShapeSprites;
	bool mTouchEnabled;
	List<SpeedCountItem> mItems = new List<SpeedCountItem>();
	int mItemLayer = 10;
	float mLevelProgress;
	bool mMultiplyUsed;
	int mAnswerShapeCount;

	void Awake() {
		GetComponent<Image> ().color = GameConfig.gDefaultGameBgColor;
		// The answer panel stays hidden until the first level is created. Items on layer 10 are
		// told to ignore collisions with each other.
		mAnswerPanel.gameObject.SetActive (false);
		OnClearLevel ();
		Physics2D.IgnoreLayerCollision (mItemLayer, mItemLayer, true);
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
		mTouchEnabled = false;

		foreach (SpeedCountItem item in mItems) {
			Destroy (item.gameObject);
		}
		mItems.Clear ();
	}

	public override List<LevelGameFactorList> GetLevelFactorListTable() {
		return new List<LevelGameFactorList> () {
			new LevelGameFactorList(1, 
				new GameFactor(1, 5, 7, 1, 1, 1f, 1f, 1f, 1f, 1f, 1f),
				new GameFactor(3, 7, 10, 1, 1, 1f, 1f, 1f, 1f, 1f, 1f),
				new GameFactor(7, 8, 12, 3, 1, 1f, 1f, 1f, 1f, 1f, 1f),
				new GameFactor(10, 10, 12, 3, 1, 1f, 1f, 1f, 1f, 1f, 1f),
				new GameFactor(12, 12, 16, 4, 1, 1f, 1f, 1f, 1f, 1f, 1f)
			),
			new LevelGameFactorList(12,
				new GameFactor(1, 7, 10, 1, 1, 1f, 1f, 1f, 1f, 1f, 1f),
				new GameFactor(3, 8, 12, 1, 1, 1f, 1f, 1f, 1f, 1f, 1f),
				new GameFactor(7, 10, 12, 3, 1, 1f, 1f, 1f, 1f, 1f, 1f),
				new GameFactor(10, 12, 16, 3, 1, 1f, 1f, 1f, 1f, 1f, 1f),
				new GameFactor(12, 12, 16, 4, 1, 1f, 1f, 1f, 1f, 1f, 1f)
			)
		};
	}

	public override void OnCreateLevel(int step, GameFactor factor) {
		mAnswerPanel.gameObject.SetActive (true);

		// factor.i1 and factor.i2 give the inclusive range of the item total, factor.i3 gives the
		// number of shape kinds, and factor.f4 is passed to each item.
		CreateItems (factor.i1, factor.i2, factor.i3, factor.f4);
		CreateAnswerTiles (mAnswerShapeCount);

		mTouchEnabled = true;
	}

	void CreateItems(int mincount, int maxcount, int shapecount, float forcescale) {
		Rect rect = mBoardPanel.transform.GetComponent<RectTransform>().rect;
		int padding = 50;

		List<float> weights = new List<float> ();
		// The first shapecount-1 weights are drawn from what remains, and the last weight takes
		// the rest, so they sum to 1. For example, 0.5 and 0.2 leave 0.3.
		float factor = 1;
		for (int i = 0; i < shapecount; ++i) {
			if (i == shapecount - 1) {
				weights.Add (factor);
				break;
			}
			float weight = Random.Range (0.1f, factor);
			weights.Add (weight);
			factor -= weight;
			if (factor <= 0)
				break;
		}

		List<int> shapes = new List<int> ();
		for (int i = 0; i < mShapeSprites.Count (); ++i) {
			shapes.Add (i);
		}

		// Shuffling the sprite indices gives each weight a distinct shape. This needs at least as
		// many sprites as shape kinds.
		shapes = shapes.OrderBy (i => Random.value).ToList ();

		mAnswerShapeCount = 0;
		int num = Random.Range (mincount, maxcount + 1);
		for (int i = 0; i < weights.Count (); ++i) {
			int type = shapes [i];
			// Casting to int truncates, so the items placed can number fewer than num. For
			// example, num 7 with weights 0.5, 0.2 and 0.3 yields 3, 1 and 2, which is 6 items.
			// mAnswerShapeCount sums the real counts, so the answer matches what is shown.
			int count = (int)(num*weights[i]);
			mAnswerShapeCount += count;
			for (int j = 0; j < count; ++j) {
				Vector3 pos = new Vector3 ();
				// Positions are uniform within the panel, inset by 50 units from each edge.
				pos.x = Random.Range (-rect.width * 0.5f + padding, rect.width * 0.5f - padding);
				pos.y = Random.Range (-rect.height * 0.5f + padding, rect.height * 0.5f - padding);
				GameObject obj = Instantiate (mItemPrefab, mBoardPanel.transform);
				SpeedCountItem item = obj.GetComponent<SpeedCountItem> ();
				item.transform.localPosition = new Vector3(pos.x, pos.y, 0);
				item.gameObject.layer = mItemLayer;
				item.shape = type;
				item.mForceScale = forcescale;
				item.image.sprite = mShapeSprites [type];
				mItems.Add (item);
			}
		}
	}

	void CreateAnswerTiles(int rightAnswer) {
		int count = mAnswerTiles.Count();
		// The tiles show consecutive values that always include the right answer at a random slot.
		// With 4 tiles and an answer of 12, left is between 9 and 12; for example, r=1 gives 10,
		// 11, 12 and 13.
		int left = rightAnswer - count + 1 + Random.Range (0, count);
		for (int i = 0; i < count; ++i) {
			mAnswerTiles[i].count = i + left;
		}
	}

	public void OnAnswerClicked(SpeedCountAnswerTile tile) {
		if (!mTouchEnabled)
			return;

		mTouchEnabled = false;

		if (tile.count == mAnswerShapeCount) {
			// The reward is 10 per item and the penalty is 5 per item, so larger boards are worth
			// more.
			AddScore (mAnswerShapeCount * 10);
			AudioManager.shared().PlayEffect(AudioManager.shared().mCorrectAudio);
			StartCoroutine (GotoNextStepAsync (true));
		} else {
			AudioManager.shared().PlayEffect(AudioManager.shared().mMissAudio);
			AddScore (mAnswerShapeCount*-5);
			StartCoroutine (WrongAnswerAsync ());
		}
	}
		
	IEnumerator WrongAnswerAsync() {
		Image image = GetComponent<Image> ();
		Color oldColor = image.color;
		image.color = GameConfig.gWrongBgColor;
		yield return new WaitForSeconds (0.5f);
		image.color = oldColor;
		StartCoroutine (GotoNextStepAsync (false));
	}

	IEnumerator GotoNextStepAsync(bool stepup) {
		// The board is cleared at once and the next step follows 0.5s later.
		OnClearLevel ();

		yield return new WaitForSeconds (0.5f);

		NextStep (stepup);
	}
}

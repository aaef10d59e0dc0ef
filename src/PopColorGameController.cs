/*
 * Fills mBoardPanel with a 7x9 grid of ColorTile objects, each given a random index and the
 * matching color from a fixed table. The board is kept in mBoards, indexed [column, row].
 * OnClearLevel destroys the tiles and drops the array. Update does nothing unless touch is enabled
 * and the game is playing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PopColorGameController : GameController {

	public GameObject mTilePrefab;
	public GameObject mBoardPanel;

	bool mTouchEnabled;
	int mCols = 7;
	int mRows = 9;
	/// <summary>
	/// Indexed [column, row]; CreateTiles stores each tile at [j, i], where j is the column and i
	/// is the row.
	/// </summary>
	ColorTile[,] mBoards;
	Color[] mColorTable = new Color[] { GameUtils.hexToColor("1ABC9C"), GameUtils.hexToColor("F1C40F"), GameUtils.hexToColor("2ECC71"), GameUtils.hexToColor("E67E22"), GameUtils.hexToColor("3498DB"), GameUtils.hexToColor("E74C3C"), GameUtils.hexToColor("9B59B6") };
	List<ColorTile> mSelectedTiles = new List<ColorTile>();

	void Start () {
		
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

	public override void OnCreateLevel(int step, GameFactor factor) {
		CreateTiles (mCols, mRows);
	}

	public override void OnClearLevel() {
		mTouchEnabled = false;

		if (mBoards != null) {
			// The null checks make this a no-op before the first level. Nulling mBoards afterwards
			// makes repeated calls harmless.
			for (int i = 0; i < mBoards.GetLength (0); ++i) {
				for (int j = 0; j < mBoards.GetLength (1); ++j) {
					if (mBoards [i, j] != null)
						Destroy (mBoards [i, j].gameObject);
				}
			}
		}
		mBoards = null;
	}
		
	public void Update () {
		if (!mTouchEnabled || !IsPlaying())
			return;

		if (Input.GetMouseButtonDown (0)) {

		}
	}

	void CreateTiles(int cols, int rows) {
		Rect rect = mBoardPanel.transform.GetComponent<RectTransform>().rect;
		// The tile edge fits both the column and the row count inside the panel and is capped at
		// 30% of the panel width.
		float size = Mathf.Min (rect.width / cols, rect.height / rows);
		size = Mathf.Min (rect.width*0.3f, size);

		Vector2 pos = new Vector2 ();
		Vector2 tilesz = new Vector2 (size, size);
		float padding = 2;
		// The panel's local origin is its centre, so pos is the top-left starting corner of the
		// grid centred in the panel. Columns grow to the right and rows grow downward from it.
		pos.x = -rect.width * 0.5f + (rect.width - tilesz.x * cols - padding * (cols - 1)) * 0.5f;
		pos.y = rect.height * 0.5f - ((rect.height - tilesz.y * rows - padding * (rows - 1)) * 0.5f);

		mBoards = new ColorTile[cols, rows];
		for (int i = 0; i < rows; ++i) {
			for (int j = 0; j < cols; ++j) {
				Vector3 loc = new Vector3 (pos.x + j * (tilesz.x + padding) + tilesz.x * 0.5f, pos.y - (i * (tilesz.y + padding) + tilesz.y * 0.5f), 0);
				GameObject tileObj = Instantiate(mTilePrefab, mBoardPanel.transform);
				tileObj.transform.localPosition = loc;
				RectTransform trans = (RectTransform)tileObj.transform;
				trans.sizeDelta = new Vector2(tilesz.x, tilesz.y);

				ColorTile tile = tileObj.GetComponent<ColorTile>();
				// The int overload of Random.Range excludes its maximum, so only indices 0 to 4
				// occur. Only the first five colors in the table are ever used.
				tile.number = Random.Range (0, 5);
				tile.bgColor = mColorTable [tile.number];
				mBoards [j, i] = tile;
			}
		}
	}
}

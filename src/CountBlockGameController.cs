/*
 * Runs a counting round. It asks the BlockBoard for a random pile, shows four numbered answer
 * tiles below it, and scores the tile pressed. The base GameController turns this class's level
 * table into a GameFactor; i1 to i3 give board width, height and depth, and i4 and i5 give the
 * block count range. A right answer adds score and steps up. A wrong one flashes the background,
 * subtracts score and rebuilds the same step. Both paths clear the level after a short delay and
 * then call NextStep.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CountBlockGameController : GameController {

    public Camera mCamera;
    public BlockBoard mBlockBoard;
    public GameObject mAnswerTilePrefab;

    List<AnswerTile> mAnswerTiles = new List<AnswerTile>();

    /// <summary>
    /// True only from the end of OnCreateLevel until the first tap, so taps during the delays
    /// before the next level are ignored.
    /// </summary>
    bool mTouchEnabled;
    /// <summary>
    /// Saved in Start so the wrong-answer flash can restore it.
    /// </summary>
    Color mBackgroundColor;

    public CountBlockGameController () { }
 
	// Use this for initialization
	void Start () {
        mCamera.backgroundColor = GameConfig.gDefaultGameBgColor;
        mCamera.enabled = true;

        mBackgroundColor = mCamera.backgroundColor;

        var vec = GameUtils.GetGameViewSize();
        mCamera.orthographic = true;
        // An orthographic size of half the game view height maps one world unit to one view unit
        // vertically.
        mCamera.orthographicSize = vec.y * 0.5f;
        mCamera.transform.localPosition = new Vector3(0, 0, -1000);
        mCamera.nearClipPlane = 0.3f;
        mCamera.farClipPlane = 3000;
        mCamera.transform.localRotation = Quaternion.identity;

    }

    public override int OnGetGameMaxTime() {
        return GameConfig.gDefaultGameTime;
    }

    public override void OnGameStart (int gamelevel) {
        base.OnGameStart(gamelevel);
    }

    public override void OnGameStop () {
    }

    public override void OnGamePause () {
    }

    public override void OnGameResume () {
    }

    public override void OnClearLevel () {
        mTouchEnabled = false;

        mBlockBoard.Clear();

        for(int i = 0; i < mAnswerTiles.Count; i++) {
            Destroy(mAnswerTiles[i].gameObject);
        }
        mAnswerTiles.Clear();
    }

    /// <summary>
    /// Each GameFactor reads (step, width, height, depth, min, max). Level 1 at step 10
    /// interpolates between steps 1 and 20 with rate 9/19 ≈ 0.47: height 2.47 rounds to 2 and min
    /// 7.26 rounds to 7.
    /// </summary>
    public override List<LevelGameFactorList> GetLevelFactorListTable() {
        return new List<LevelGameFactorList>() {
            new LevelGameFactorList(1, new GameFactor[] {
                new GameFactor(1, 3.0f, 2.0f, 2.0f, 3.0f, 5.0f),
                new GameFactor(20, 3.0f, 3.0f, 3.0f, 12.0f, 16.0f),
            }),
            new LevelGameFactorList(12, new GameFactor[] {
                new GameFactor(1, 3.0f, 3.0f, 3.0f, 5.0f, 8.0f),
                new GameFactor(20, 3.0f, 3.0f, 3.0f, 12.0f, 16.0f),
            })
        };
    }

    public override void OnCreateLevel(int step, GameFactor factor) {
        // Each grid unit of the board becomes this many UI units after scaling.
        float visibleSize = 70.0f;

        Rect hostRect = GetComponent<RectTransform>().rect;
        float height = hostRect.height;

        mBlockBoard.CreateBlocks(new Vector3(factor.i1, factor.i2, factor.i3), factor.i4, factor.i5);

        mBlockBoard.transform.localScale = new Vector3(visibleSize, visibleSize, visibleSize);
        // Lifts the board a quarter of the host height, leaving the bottom strip for tiles. Pulls
        // it toward the camera in proportion to its depth.
        mBlockBoard.transform.localPosition = new Vector3(0, height * 0.25f, -visibleSize * mBlockBoard.boardSize.z * 1.3f);

        CreateAnswerTiles();

        mTouchEnabled = true;
    }

    void CreateAnswerTiles() {
        Rect hostRect = GetComponent<RectTransform>().rect;
        float width = hostRect.width;
        float height = hostRect.height;

        const float kSpace = 20;
        const int kTileCount = 4;

        const float areaHeightRate = 0.4f;

        List<int> counts = new List<int>();

        // Range(0,100) % 4 gives 0 to 3 with equal odds. The branches place the right count
        // fourth, third, second or first. The first two require at least 5 blocks; otherwise the
        // else branch runs. For example, 4 blocks with per 0 gives 4, 5, 6, 7.
        int per = UnityEngine.Random.Range(0,100) % 4;
        if(per == 0 && mBlockBoard.blocks >= 5) {
            counts.Add(mBlockBoard.blocks - 3);
            counts.Add(mBlockBoard.blocks - 2);
            counts.Add(mBlockBoard.blocks - 1);
            counts.Add(mBlockBoard.blocks);
        } else if(per == 1 && mBlockBoard.blocks >= 5) {
            counts.Add(mBlockBoard.blocks - 2);
            counts.Add(mBlockBoard.blocks - 1);
            counts.Add(mBlockBoard.blocks);
            counts.Add(mBlockBoard.blocks + 1);
        } else if(per == 2) {
            counts.Add(mBlockBoard.blocks - 1);
            counts.Add(mBlockBoard.blocks);
            counts.Add(mBlockBoard.blocks + 1);
            counts.Add(mBlockBoard.blocks + 2);
        } else {
            counts.Add(mBlockBoard.blocks);
            counts.Add(mBlockBoard.blocks + 1);
            counts.Add(mBlockBoard.blocks + 2);
            counts.Add(mBlockBoard.blocks + 3);
        }

        // The side is the smaller of a quarter of 90% of the width and 80% of the bottom 40%
        // strip, capped at 140. Width 800 and height 1200 give min(180, 384) = 180, then 140.
        float tileSize = Mathf.Min(width * 0.9f / kTileCount, (height * areaHeightRate) * 0.8f);
        tileSize = Mathf.Min(140.0f, tileSize);

        Vector2 size = new Vector2(tileSize, tileSize);

        Vector2 start = new Vector2();

        // Centers four tiles and three gaps horizontally, and centers one tile inside the bottom
        // strip. With 800×1200 and side 140: x = -400 + (800 - 620)/2 = -310, and y = -600 + (480
        // - 140)/2 = -430.
        start.x = -width * 0.5f + (width - (size.x * kTileCount) - (kSpace * (kTileCount - 1))) * 0.5f;
        start.y = -height * 0.5f + ((height * areaHeightRate) - (size.y)) * 0.5f;

        for (int i=0; i < kTileCount; i++)
        {
            int number = counts[i];
            // Adds half a tile because start marks the tiles' left and bottom edges, while
            // position is a tile center.
            Vector3 position = new Vector3(start.x + i * (size.x + kSpace) + (size.x * 0.5f), start.y + size.y * 0.5f, 0.0f);

            AnswerTile tile = createAnswerTile(number, position, new Vector3(size.x, size.y, 1.0f), transform);

            mAnswerTiles.Add(tile);
        }
    }

    public AnswerTile createAnswerTile(int number, Vector3 pos, Vector3 scale, Transform parent) {

        GameObject tile = Instantiate(mAnswerTilePrefab, parent);
        tile.transform.localPosition = pos;

        RectTransform rectTransform = (RectTransform)tile.transform;
        rectTransform.sizeDelta = new Vector2(scale.x, scale.y);

        AnswerTile answerTile = tile.GetComponent<AnswerTile>();
        answerTile.number = number;

        // The lambda captures this tile, so the handler knows which number was pressed.
        answerTile.mButton.onClick.AddListener(
            () => { OnAnswerClicked(answerTile); }
        );

        return answerTile;
    }

    public void OnAnswerClicked(AnswerTile tile) {
        if (!mTouchEnabled) {
            return;
        }

        // Cleared before scoring so a second tap during the coroutines cannot score again.
        mTouchEnabled = false;

        if (tile.number == mBlockBoard.blocks) {
            // OK!
            AudioManager.shared().PlayEffect(AudioManager.shared().mCorrectAudio);

            // Reward is 10 per block and penalty is 5 per block. PlayPage keeps the total from
            // dropping below 0.
            AddScore(mBlockBoard.blocks * 10);

            StartCoroutine(GotoNextStepAsync(true));

        } else {
            // Wrong!
            AudioManager.shared().PlayEffect(AudioManager.shared().mMissAudio);

            AddScore(-mBlockBoard.blocks * 5);

            StartCoroutine(WrongAnswerAsync());
        }
    }

    IEnumerator WrongAnswerAsync() {
        // Flashes for half a second, then rebuilds the same step with a new random board.
        mCamera.backgroundColor = GameConfig.gWrongBgColor;
        yield return new WaitForSeconds(0.5f);
        mCamera.backgroundColor = mBackgroundColor;

        StartCoroutine(GotoNextStepAsync(false));
    }

    /// <summary>
    /// Waits 0.1 s before removing the board and tiles, then 0.3 s before building the next one.
    /// NextStep runs OnClearLevel again before OnCreateLevel.
    /// </summary>
    IEnumerator GotoNextStepAsync(bool stepup) {
        yield return new WaitForSeconds(0.1f);
        OnClearLevel();

        yield return new WaitForSeconds(0.3f);

        NextStep(stepup);
    }
}

/*
 * Runs a lane game in which the player moves forward along z while rows of coloured blocks are
 * spawned ahead of it. Start wires the player's trigger callback, aims the camera at the player
 * and gives the player a random colour. OnCreateLevel starts the spawner, which runs until
 * OnGameStop sets mGameStop. Touching a block of the player's colour adds 10 points; any other
 * colour takes 10 away and flashes the background.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BlockJumpGameController : GameController {
    public GameObject mItemBlockPrefab;
    public BlockJumpPlayer mPlayer;
    public GameObject mGameLayer;
    public Camera mCamera;
    private Rect mContentRect;
    private int mMaxBlockTypes = 3;
    private bool mTouchEnabled;
    /// <summary>
    /// Lanes run from -2 to 2 inclusive in whole units.
    /// </summary>
    private Vector2 mXRange = new Vector2(-2, 2);
    private int mPrevBlockType = 0;
    private bool mGameStop = false;
    private float mNextMove = 1.0f;
    private Color mBackgroundColor;


    // Use this for initialization
    void Start() {
        mPlayer.SetTriggerCallback(OnPlayerTriggered);

        mCamera.enabled = true;
        mBackgroundColor = mCamera.backgroundColor;
        mCamera.GetComponent<BlockRaceCameraScript>().target = mPlayer.gameObject;

        // The int overload of Random.Range excludes the upper bound, so the player colour is 0 to
        // 3.
        mPlayer.blockType = Random.Range(0, mMaxBlockTypes + 1);
        mPlayer.SetXRange(mXRange.x, mXRange.y);
    }

    public override int OnGetGameMaxTime() {
        return GameConfig.gDefaultGameTime;
    }

    public override void OnGameStart(int gamelevel) {
        base.OnGameStart(gamelevel);
    }

    public override void OnGameStop() {
        mGameStop = true;
    }

    public override void OnGamePause() {
    }

    public override void OnGameResume() {
    }

    public override void OnClearLevel() {

    }

    public override void OnCreateLevel(int step, GameFactor factor) {

        RectTransform panelTransform = this.transform as RectTransform;
        mContentRect = panelTransform.rect;
        mTouchEnabled = true;
        mGameStop = false;

        StartCoroutine(CreateItemBlockAsync());
    }


    IEnumerator CreateItemBlockAsync() {
        // The first row sits 13 units ahead, since z is advanced before a block is placed, and
        // each later row is 3 units further.
        float lastItemZPos = mPlayer.transform.localPosition.z + 10.0f;
        float distanceFromPlayer = 30.0f;
        float itemInterval = 3.0f;

        int rowCount = 0;

        while (!mGameStop) {
            yield return new WaitForSeconds(0.1f);

            // Polls every 0.1 s and skips while play is paused; only mGameStop ends the loop.
            if (!playPage.IsPlaying()) {
                continue;
            }

            // Keeps adding rows until the newest is at least 30 units ahead of the player.
            while (lastItemZPos < mPlayer.transform.localPosition.z + distanceFromPlayer) {
                lastItemZPos += itemInterval;
                int xpos = Random.Range((int)mXRange.x, (int)mXRange.y + 1);

                mPrevBlockType = (mPrevBlockType + 1) % (mMaxBlockTypes + 1);

                // Every fifth row (rowCount 4, 9, 14 and so on) leads with type 1; all others lead
                // with type 2.
                if (rowCount % 5 == 4) {
                    mPrevBlockType = 1;
                } else {
                    mPrevBlockType = 2;
                }
                rowCount++;

                // 블록 생성
                CreateBlock(mPrevBlockType, new Vector3(xpos, 0.5f, lastItemZPos));

                // 보조 블록 생성
                int xpos2 = xpos + 3;
                if (xpos2 > mXRange.y) {
                    // When the second lane goes past the right edge, it wraps into the range; for
                    // example, xpos 0 gives 3, which becomes -2 + (3 - 2 - 1) = -2.
                    xpos2 = (int)mXRange.x + (xpos2 - (int)mXRange.y - 1);
                }
                // The second block is type 2; with five lanes, an offset of 3 after wrapping never
                // lands on the first block's lane.
                CreateBlock(2, new Vector3(xpos2, 0.5f, lastItemZPos));
            }
        }
    }

    private GameObject CreateBlock(int blocktype, Vector3 pos) {
        GameObject newObj = Instantiate(mItemBlockPrefab, pos, Quaternion.identity, mGameLayer.transform);
        // Instantiate with a parent treats pos as world space, so reassigning localPosition places
        // the block relative to the game layer.
        newObj.transform.localPosition = pos;
        BlockJumpLandItem block = newObj.GetComponent<BlockJumpLandItem>();
        block.blockType = blocktype;
        block.mTargetObject = mPlayer.gameObject;
        // A block is removed once it is 3 units behind the player.
        block.zDeadline = -3.0f;

        return newObj;
    }

    IEnumerator ChangeBackgroundColorAsync(Color color) {
        // Restores the colour saved in Start rather than the current one, so overlapping flashes
        // cannot leave a flash colour behind.
        Color oldColor = mBackgroundColor;
        mCamera.backgroundColor = color;
        yield return new WaitForSeconds(0.2f);
        mCamera.backgroundColor = oldColor;
    }


    /// <summary>
    /// Indexed by block type; the code here uses indices 0 to 3.
    /// </summary>
    public static Color[] blockcolors = new Color[] {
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


    public void OnPlayerTriggered(GameObject obj, Collider col) {

        // Every trigger collider the player touches is expected to carry a BlockJumpLandItem.
        BlockJumpLandItem block = col.gameObject.GetComponent<BlockJumpLandItem>();
        if (block.blockType == mPlayer.blockType) {
            AudioManager.shared().PlayEffect(AudioManager.shared().mCorrectAudio);  
            AddScore(10);
        } else {
            AudioManager.shared().PlayEffect(AudioManager.shared().mMissAudio);
            // The flash is started by name, so this stop ends an earlier one still running.
            StopCoroutine("ChangeBackgroundColorAsync");
            StartCoroutine("ChangeBackgroundColorAsync", GameConfig.gWrongBgColor);
            AddScore(-10);
        }
        // The block is removed after either outcome, so each block is scored once.
        Destroy(col.gameObject);
    }
}

/*
 * Runs a sliding-number puzzle on a 4 by 4 grid whose bottom-right slot is the gap. OnCreateLevel
 * rebuilds the tiles in solved order and starts ShuffleAnimation, which scrambles the board with
 * random legal moves of the gap and only then enables touch. Update drags the tiles that
 * FindSelectedTiles picks, within a clamped range. On release it slides them into the gap if the
 * drag last headed toward it, and CheckComplete then rescores the board. mBoards is indexed
 * [column, row], and SwapTile keeps each tile's index and originalPosition matching the slot it
 * occupies; a solved board starts CompleteAnimationAsync, which adds a time bonus and calls
 * GameEnd.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System.Linq;
using DG.Tweening;
using System;


public partial class ArrangeNumbersGameController : GameController {

    public GameObject mTilePrefab;
    public GameObject mBoardPanel;
    public GameObject mClearPanel;
    public Text mRemainTimeText;
    /// <summary>
    /// Tiles indexed [column, row]; every slot holds a tile, including the gap, whose number is 0.
    /// </summary>
    private ArrangeNumber[,] mBoards;
    private ArrangeNumber mEmptyTile;
    private List<ArrangeNumber> mSelectedTiles = new List<ArrangeNumber>();
    private Vector3 mSelectedStartPos = new Vector3();
    /// <summary>
    /// Signed limit of the drag offset on each axis, as returned by FindSelectedTiles; the sign
    /// picks the allowed direction and zero locks the axis.
    /// </summary>
    private Vector3 mSelectedTileCanMoveRange = new Vector3(0, 0, 0);
    /// <summary>
    /// True when the lead tile's last significant change in distance was toward the gap; on release
    /// this decides whether the drag becomes a move.
    /// </summary>
    private bool mMoveTowardEmptyTile;
    /// <summary>
    /// Distance from the lead selected tile to the gap, recorded at the last change bigger than 3
    /// units.
    /// </summary>
    private float mPreviousDistanceFromEmptyTile;     

    private int mCols = 4;
    private int mRows = 4;
    /// <summary>
    /// Gates Update; it stays false while shuffling, after a clear and during the completion
    /// animation.
    /// </summary>
    private bool mTouchEnabled;
    private int mGameMaxTime = 100;



    /// <summary>
    /// Builds an unshuffled board as soon as the scene starts and hides the clear panel.
    /// </summary>
    void Start()
    {
        mClearPanel.SetActive(false);
        CreateTiles(mCols, mRows);
    }

    public override int OnGetGameMaxTime()
    {
        return mGameMaxTime;
    }

    public override void OnGameStart(int gamelevel) {
        base.OnGameStart(gamelevel);
    }


    public override void OnGameStop() {
    }

    public override void OnGamePause()
    {
    }

    public override void OnGameResume()
    {
    }

    /// <summary>
    /// Twelve levels with a single GameFactor each; the entries differ only in the second argument,
    /// which is 100 for levels 1 to 5, 90 for 6 to 9 and 80 for 10 to 12.
    /// </summary>
    public override List<LevelGameFactorList> GetLevelFactorListTable() {

        return new List<LevelGameFactorList>() {
            new LevelGameFactorList(1, new GameFactor[] {
                new GameFactor(1, 100, 1, 1, 1, 1, 1, 1, 1, 1, 1), 
            }),
            new LevelGameFactorList(2, new GameFactor[] {
                new GameFactor(1, 100, 1, 1, 1, 1, 1, 1, 1, 1, 1), 
            }),
            new LevelGameFactorList(3, new GameFactor[] {
                new GameFactor(1, 100, 1, 1, 1, 1, 1, 1, 1, 1, 1), 
            }),
            new LevelGameFactorList(4, new GameFactor[] {
                new GameFactor(1, 100, 1, 1, 1, 1, 1, 1, 1, 1, 1), 
            }),
            new LevelGameFactorList(5, new GameFactor[] {
                new GameFactor(1, 100, 1, 1, 1, 1, 1, 1, 1, 1, 1), 
            }),
            new LevelGameFactorList(6, new GameFactor[] {
                new GameFactor(1, 90, 1, 1, 1, 1, 1, 1, 1, 1, 1),
            }),
            new LevelGameFactorList(7, new GameFactor[] {
                new GameFactor(1, 90, 1, 1, 1, 1, 1, 1, 1, 1, 1),
            }),
            new LevelGameFactorList(8, new GameFactor[] {
                new GameFactor(1, 90, 1, 1, 1, 1, 1, 1, 1, 1, 1),
            }),
            new LevelGameFactorList(9, new GameFactor[] {
                new GameFactor(1, 90, 1, 1, 1, 1, 1, 1, 1, 1, 1),
            }),
            new LevelGameFactorList(10, new GameFactor[] {
                new GameFactor(1, 80, 1, 1, 1, 1, 1, 1, 1, 1, 1),
            }),
            new LevelGameFactorList(11, new GameFactor[] {
                new GameFactor(1, 80, 1, 1, 1, 1, 1, 1, 1, 1, 1),
            }),
            new LevelGameFactorList(12, new GameFactor[] {
                new GameFactor(1, 80, 1, 1, 1, 1, 1, 1, 1, 1, 1),
            }),
        };
    }



    public override void OnCreateLevel(int step, GameFactor factor) {
        // The time limit comes from the factor's i1 and is what OnGetGameMaxTime reports from then
        // on.
        mGameMaxTime = factor.i1;

        CreateTiles(mCols, mRows);
        // Shuffling runs as a coroutine, so this returns with touch still off until the 100 moves
        // finish.
        StartCoroutine(ShuffleAnimation());
    }

    public override void OnClearLevel() {
        mTouchEnabled = false;
        // mBoards is null before any level and after a clear, so clearing twice is harmless; the
        // gap tile sits in the grid, so its object is destroyed here too.
        if(mBoards != null) {
            for(int i = 0; i < mBoards.GetLength(0); i++) {
                for (int j = 0; j < mBoards.GetLength(1); j++) {
                    if(mBoards[i, j] != null) {
                        Destroy(mBoards[i,j].gameObject);
                    }
                }
            }
        }

        mBoards = null;
    }


    public void Update() {

        if(!mTouchEnabled || !IsPlaying()) {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            // On press, the pointer position becomes the drag origin for the offset computed
            // below.
            mSelectedTiles = FindSelectedTiles(Input.mousePosition, out mSelectedTileCanMoveRange);
            mSelectedStartPos = Input.mousePosition;
            mMoveTowardEmptyTile = false;
            if (mSelectedTiles.Count() > 0) {
                // Only the first tile in the list is tracked for direction.
                mPreviousDistanceFromEmptyTile = (mSelectedTiles[0].transform.position - mEmptyTile.transform.position).magnitude;
            }
        }

        if (mSelectedTiles.Count > 0) {
            Vector3 offset = Input.mousePosition - mSelectedStartPos;
            // Clamps each axis between zero and the signed range: with range.x = -120, a drag of
            // +50 gives 0 and a drag of -200 gives -120, while a range of 0 gives 0 for any drag.
            if (mSelectedTileCanMoveRange.x >= 0) {
                offset.x = Mathf.Min(mSelectedTileCanMoveRange.x, Mathf.Max(0, offset.x));
            } else {
                offset.x = Mathf.Max(mSelectedTileCanMoveRange.x, Mathf.Min(0, offset.x));
            }
            if (mSelectedTileCanMoveRange.y >= 0) {
                offset.y = Mathf.Min(mSelectedTileCanMoveRange.y, Mathf.Max(0, offset.y));
            } else {
                offset.y = Mathf.Max(mSelectedTileCanMoveRange.y, Mathf.Min(0, offset.y));
            }

            float distanceFromEmptyTile = (mSelectedTiles[0].transform.position - mEmptyTile.transform.position).magnitude;
            // Changes of 3 units or less are ignored, so small jitter while holding does not flip
            // the direction; the distance is read before this frame's move is applied.
            if(Mathf.Abs(mPreviousDistanceFromEmptyTile - distanceFromEmptyTile) > 3.0f) {
                mMoveTowardEmptyTile = (mPreviousDistanceFromEmptyTile > distanceFromEmptyTile);
                mPreviousDistanceFromEmptyTile = distanceFromEmptyTile;
            }

            for (int i = 0; i < mSelectedTiles.Count; i++) {
                // Tiles are drawn at their home position plus the offset, so originalPosition
                // stays unchanged until release.
                mSelectedTiles[i].transform.position = mSelectedTiles[i].originalPosition + offset;
            }
        }

        if (Input.GetMouseButtonUp(0) && mSelectedTiles.Count() > 0)
        {
            // Each selected tile is swapped with the gap in list order; SwapTile puts the gap into
            // the slot the tile left, so the next tile slides into that one. Only home positions
            // change here, and the tiles are still where the drag left them.
            if (mMoveTowardEmptyTile) {
                for (int i = 0; i < mSelectedTiles.Count; i++) {
                    SwapTile((int)mSelectedTiles[i].index.x, (int)mSelectedTiles[i].index.y, (int)mEmptyTile.index.x, (int)mEmptyTile.index.y, true);
                }
            }
                

            // returnToOriginal runs for every selected tile and the gap whether or not a move
            // happened, so a rejected drag leaves the tiles in their old slots.
            for (int i = 0; i < mSelectedTiles.Count; i++)
            {
                mSelectedTiles[i].returnToOriginal();
            }
            mEmptyTile.returnToOriginal();
            mSelectedTiles.Clear();

            // 사운드 효과
            AudioManager.shared().PlayEffect(AudioManager.shared().mTouchAudio);

            // Runs after every release, even one that moved nothing.
            CheckComplete();
        }
    }

    /// <summary>
    /// Lays out cols by rows square tiles centred in the board panel, numbered from 1 left to right
    /// and top to bottom; the last slot becomes the gap, numbered 0.
    /// </summary>
    private void CreateTiles(int cols, int rows) {
        // 이미지 분모 사이즈 결정
        RectTransform panelTransform = mBoardPanel.transform as RectTransform;
        Rect rect = panelTransform.rect;
        // Example: a 1000 by 800 panel with 4 by 4 tiles gives min(250, 200) = 200, and the cap of
        // 30% of the width (300) does not reduce it.
        float size = Mathf.Min(rect.width / cols, rect.height / rows);
        size = Mathf.Min(rect.width * 0.3f, size);
        Vector2 startPos = new Vector2();
        Vector2 baseSize = new Vector2(size, size);
        float gap = 4.0f;

        // startPos is the grid's top-left corner measured from the panel centre, with equal
        // margins; in that example x = -500 + (1000 - 800 - 12) * 0.5 = -406, so the first tile
        // centre is at -306.
        startPos.x = -rect.width * 0.5f + (rect.width - baseSize.x * cols - gap * (cols-1)) * 0.5f;
        startPos.y = rect.height * 0.5f - (rect.height - baseSize.y * rows - gap * (rows-1)) * 0.5f;

        mBoards = new ArrangeNumber[cols, rows];
        int number = 0;
        for (int j = 0; j < rows; j++)
        {
            for (int i = 0; i < cols; i++)
            {
                Vector3 pos = new Vector3(startPos.x + i * (baseSize.x + gap) + baseSize.x*0.5f, startPos.y - j * (baseSize.y + gap) - baseSize.y*0.5f, 0.0f);

                GameObject obj = Instantiate<GameObject>(mTilePrefab, mBoardPanel.transform);
                obj.transform.localPosition = pos;
                RectTransform tr = obj.transform as RectTransform;
                tr.sizeDelta = new Vector2(baseSize.x, baseSize.y);
                ArrangeNumber num = obj.GetComponent<ArrangeNumber>();
                // Home positions are world positions, read after localPosition is set, matching
                // the transform.position that Update and SwapTile write.
                num.originalPosition = num.transform.position;
                num.number = ++number;
                // 마지막 타일 생략
                if (num.number == (rows * cols))
                {
                    num.number = 0;
                    // mEmptyTile follows the gap object through later swaps, not a fixed slot.
                    mEmptyTile = num;
                }
                mBoards[i, j] = num;
                mBoards[i, j].index = new Vector2(i, j);
            }
        }
    }

    /// <summary>
    /// Scrambles by moving the gap 100 times to a random neighbour, so the board stays reachable
    /// from the solved order.
    /// </summary>
    IEnumerator ShuffleAnimation() {

        pauseTime = true;
        mTouchEnabled = false;

        int cols = mBoards.GetLength(0);
        int rows = mBoards.GetLength(1);

        // 빈타일의 위치
        int emptyTileX = cols-1;
        int emptyTileY = rows-1;

        List<Vector2> dirlist = new List<Vector2>();
        Vector2 prevPos = new Vector2(-1, -1);
        for(int i = 0; i < 100; i++) {
            dirlist.Clear();
            // Each candidate excludes the slot the gap just came from, so no move undoes the
            // previous one; horizontal candidates compare only x and vertical ones only y, which
            // is enough because the previous slot differs from the current one on one axis.
            // prevPos starts at (-1, -1), so nothing is excluded on the first move.
            if (emptyTileX - 1 >= 0 && (int)prevPos.x != (emptyTileX - 1)) {
                dirlist.Add(new Vector2(emptyTileX - 1, emptyTileY));
            }
            if (emptyTileX + 1 < cols && (int)prevPos.x != (emptyTileX + 1)) {
                dirlist.Add(new Vector2(emptyTileX + 1, emptyTileY));
            }
            if (emptyTileY - 1 >= 0 && (int)prevPos.y != (emptyTileY - 1)) {
                dirlist.Add(new Vector2(emptyTileX, emptyTileY-1));
            }
            if (emptyTileY + 1 < rows && (int)prevPos.y != (emptyTileY + 1)) {
                dirlist.Add(new Vector2(emptyTileX, emptyTileY+1));
            }

            // The list is never empty on this grid: every slot has at least two neighbours and
            // only one is excluded.
            Vector2 target = dirlist[UnityEngine.Random.Range(0, dirlist.Count)];
            prevPos = new Vector2(emptyTileX, emptyTileY);
            // false makes SwapTile snap both transforms, so each step shows at once.
            SwapTile(emptyTileX, emptyTileY, (int)target.x, (int)target.y, false);
            emptyTileX = (int)target.x;
            emptyTileY = (int)target.y;

            // 사운드 효과
            if (!AudioManager.shared().IsPlaying(AudioManager.shared().mTouchAudio))
            {
                AudioManager.shared().PlayEffect(AudioManager.shared().mTouchAudio);
            }
            // 100 steps of 0.015 s take at least 1.5 s, during which pauseTime is held true.
            yield return new WaitForSeconds(0.015f);
        }

        pauseTime = false;
        mTouchEnabled = true;
    }

    /// <summary>
    /// Swaps the tiles in two slots; each tile takes the home position of the slot it moves into,
    /// and both index fields are rewritten so index matches the slot.
    /// </summary>
    private void SwapTile(int i1, int j1, int i2, int j2, bool onlyOriginalPosition) {

       
        if (i1 == i2 && j1 == j2)
            return;

        // 애니메이션에서 입은 피해를 최소화하기 위해 originalPosition을 옮김
        Vector3 pos1 = Vector3.zero, pos2 = Vector3.zero;
        // Read before the swap, so these are the slots' positions rather than the tiles'.
        pos1 = mBoards[i1 , j1].originalPosition;
        pos2 = mBoards[i2, j2].originalPosition;
        ArrangeNumber temp = mBoards[i1, j1];
        mBoards[i1, j1] = mBoards[i2, j2];
        mBoards[i2, j2] = temp;
        // With onlyOriginalPosition true the transforms are left where they are, and Update calls
        // returnToOriginal afterwards; false also snaps the transforms, as the shuffle needs.
        if (onlyOriginalPosition) {
            mBoards[i1, j1].originalPosition = pos1;
            mBoards[i2, j2].originalPosition = pos2;
        } else {
            mBoards[i1, j1].transform.position = pos1;
            mBoards[i2, j2].transform.position = pos2; 
            mBoards[i1, j1].originalPosition =pos1;
            mBoards[i2, j2].originalPosition = pos2;
        }
        mBoards[i1, j1].index = new Vector2(i1, j1);
        mBoards[i2, j2].index = new Vector2(i2, j2);
    }

   

    /// <summary>
    /// Rescores the whole board each time, setting rather than adding: 50 points per numbered tile
    /// in its home slot. Slot [i, j] expects j*cols + i + 1, so [2, 1] on a 4-wide board wants 7,
    /// and a full solve scores 15 * 50 = 750.
    /// </summary>
    public void CheckComplete() {
        int cols = mBoards.GetLength(0);
        int rows = mBoards.GetLength(1);

        bool complete = true;
        int score = 0;
        for(int i = 0; i < cols; i++) {
            for(int j = 0; j < rows; j++) {
                // The gap is skipped wherever it is; completion still forces it into the last
                // slot, because the tile numbered for any other slot would then sit elsewhere and
                // fail the check.
                if (mBoards[i,j].number == 0)
                        continue;
                
                if(mBoards[i, j].number == ((j*cols) + (i+1))) {
                    score += 50;
                } else {
                    complete = false;
                }
            }
        }

        SetScore(score);

        // A solved board starts the completion coroutine; otherwise only the score changes.
        if(!complete) {
            return;
        }

        // Complete Async
        StartCoroutine(CompleteAnimationAsync());
    }

    /// <summary>
    /// Freezes the board and the clock, shows the clear panel, then over 2 s turns the remaining
    /// time into score at 10 points per second before calling GameEnd.
    /// </summary>
    IEnumerator CompleteAnimationAsync() {

        // Time left is read once, before pauseTime is set.
        int remainTime = GetRemainTime();

        mTouchEnabled = false;

        pauseTime = true;
        mRemainTimeText.text = remainTime.ToString();
        yield return new WaitForSeconds(1.0f);

        mClearPanel.SetActive(true);
        mClearPanel.transform.localScale = new Vector3(0, 0, 0);
        // The panel grows from zero to full size over 0.3 s with a DOTween scale.
        mClearPanel.transform.DOScale(new Vector3(1, 1, 1), 0.3f).SetEase(Ease.Linear);

        AudioManager.shared().PlayEffect(AudioManager.shared().mEndAudio);

        yield return new WaitForSeconds(2.0f);

        // Animation
        float startTime = Time.time;
        float animationDuration = 2.0f;
        int startScore = GetScore();
        // Example: a score of 750 with 40 s left gives 1150; at t = 0.5 the score reads 950 and
        // the timer 20.
        int finalScore = GetScore() + remainTime * 10;
        int prevScore = startScore;
        while(true) {
            float t = (Time.time - startTime) / animationDuration;
            // t is clamped, so the last pass shows finalScore and 0 before the break.
            t = Mathf.Min(1.0f, t);

            int score = (int)((float)startScore * (1.0f - t) + (float)finalScore * t);
            int rtime = (int)((float)remainTime * (1.0f - t));

            SetScore(score);
            mRemainTimeText.text = rtime.ToString();

            // prevScore only advances when the sound actually plays, so a skipped tick is heard on
            // a later change.
            if (score != prevScore)
            {
                // 사운드 효과
                if (!AudioManager.shared().IsPlaying(AudioManager.shared().mTouchAudio))
                {
                    AudioManager.shared().PlayEffect(AudioManager.shared().mTouchAudio);
                    prevScore = score;
                }
            }

            if (t >= 1.0f)
                break;

            yield return new WaitForSeconds(0.01f);
        }

        SetScore(finalScore);

        yield return new WaitForSeconds(1.5f);

        // GameEnd runs 1.5 s after the count finishes.
        GameEnd();
    }

    
}

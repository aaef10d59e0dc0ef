/*
 * Builds a fill puzzle in Unity UI. A cols by rows board is randomly carved into numbered regions
 * grown from seed cells, and each region becomes a draggable piece in a tray slot. The player
 * drags pieces onto the grid of empty tiles until every tile holds a number. OnCreateLevel calls
 * CreateTiles, which gets regions from CreateFitBoard, turns them into FitBlockGroup pieces and
 * then builds the EmptyBlock tiles in mTileBoard. Update handles one drag at a time through
 * mSelectedBlockGroup, and the tiles' isHighlighted flags carry state from the fit check to
 * PutToBoard. CheckComplete hands off to GotoNextStepAsync, which clears the level before the next
 * one is built.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using DG.Tweening;

/// <summary>
/// Set of board cells claimed by one generated region, with its running bounding box.
/// TryCreateFitBoard numbers regions from 1 because 0 marks a free board cell.
/// </summary>
public class BlockRegion {
    public int number;
    /// <summary>
    /// Starts high so the first AddIndexList sets it to that cell, which works while indices stay
    /// below 1000. max starts at 0 and is still right because no index is negative.
    /// </summary>
    public Vector2 min = new Vector3(1000, 1000);
    public Vector3 max = new Vector3(0, 0);
    public List<Vector2> indexList = new List<Vector2>();
    public BlockRegion(int number) {
        this.number = number;
    }
    /// <summary>
    /// Widens the bounding box to take in the cell, then records it. Duplicates are not filtered,
    /// but the board value written alongside keeps a cell from being offered again.
    /// </summary>
    public void AddIndexList(Vector2 index) {
        min.x = Mathf.Min(min.x, index.x);
        min.y = Mathf.Min(min.y, index.y);
        max.x = Mathf.Max(max.x, index.x);
        max.y = Mathf.Max(max.y, index.y);
        indexList.Add(index);
    }
    /// <summary>
    /// Tells whether adding the cell would stretch the region to size or more along either axis,
    /// measured as max minus min, so a region stays at most size cells wide and tall. Example with
    /// size.x 3: cells x 0..1 plus x 2 give a span of 2 and pass; adding x 3 instead gives 3 and is
    /// refused.
    /// </summary>
    public bool IsSizeOver(Vector2 index, Vector2 size) {
        Vector2 tmin = this.min, tmax = this.max;
        tmin.x = Mathf.Min(tmin.x, index.x);
        tmin.y = Mathf.Min(tmin.y, index.y);
        tmax.x = Mathf.Max(tmax.x, index.x);
        tmax.y = Mathf.Max(tmax.y, index.y);
        if ((tmax.x - tmin.x) >= size.x) return true;
        if ((tmax.y - tmin.y) >= size.y) return true;
        return false;
    }
    /// <summary>
    /// Lays the region into a cols by rows grid shifted so its bounding box starts at 0, and
    /// centres it when centeralign is set, rounding down when the slack is odd. Rows are mirrored,
    /// so region row 0 goes to the last array row. Example: cols 5 and a box from x 2 to 4 give
    /// width 3 and xOffset (5 - 3) * 0.5 = 1, so the cells land in columns 1 to 3.
    /// </summary>
    public int[,] ToArray(bool centeralign, int cols, int rows) {

        int xOffset = 0, yOffset = 0;

        if (centeralign) {
            xOffset = (int)((cols - (int)(max.x - min.x + 1)) * 0.5f);
            yOffset = (int)((rows - (int)(max.y - min.y + 1)) * 0.5f);
        }

        // A region wider than the grid would give a negative offset. Clamping to 0 together with
        // the bounds test below drops the cells that do not fit rather than indexing outside the
        // array.
        xOffset = Mathf.Max(0, xOffset);
        yOffset = Mathf.Max(0, yOffset);

        int[,] arr = new int[cols, rows];

        for (int i = 0; i < indexList.Count(); i++) {
            int x1 = (int)indexList[i].x - (int)min.x, y1 = (int)indexList[i].y - (int)min.y;
            if (x1 >= 0 && x1 < cols && y1 >= 0 && y1 < rows) {
                arr[xOffset + x1, rows - 1 - (yOffset + y1)] = number;
            }
        }
        return arr;
    }
}

public partial class FitBlockGameController : GameController {

    public GameObject mTilePrefab;
    public GameObject mBoardPanel;
    public GameObject mBlockSlotPanel;
    /// <summary>
    /// CreateTiles indexes this array by region index, so there must be a slot for each region.
    /// Each piece's home position and tray scale come from its slot.
    /// </summary>
    public GameObject[] mBlockSlots;
    public GameObject mBlockGroupPrefab;
    public GameObject mEmptyBlockPrefab;

    /// <summary>
    /// Pieces of the current level in region order; Update takes the first one in this order that
    /// is under the pointer.
    /// </summary>
    List<FitBlockGroup> mBlockGroups = new List<FitBlockGroup>();
    /// <summary>
    /// Drop position reported by CheckFitBlockPosition for the held piece, passed to PutToBoard on
    /// release.
    /// </summary>
    Vector3 mSelectedBlockGroupTargetPos = new Vector3();
    bool mTouchEnabled = false;
    /// <summary>
    /// Tiles indexed [column, row] with row 0 at the bottom. A tile's number is 0 when free,
    /// otherwise the number of the piece covering it. Null between levels.
    /// </summary>
    EmptyBlock[,] mTileBoard = null;

    FitBlockGroup mSelectedBlockGroup = null;
    /// <summary>
    /// Fit count for the held piece; on release the piece is placed only if this equals its block
    /// count.
    /// </summary>
    int mSelectedBlockGroupFitBlocks = 0;

    // Use this for initialization
    void Awake () {
        // Starts cleared, so touch stays off and the board panel is hidden until OnCreateLevel
        // runs. The null board and empty piece list leave nothing to destroy here.
        OnClearLevel();
	}

    public override int OnGetGameMaxTime() {
        return 90;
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

    // Update is called once per frame
    public void Update () {

        bool isMoved = false;

        // Input is ignored between levels and while the game is not in play; OnClearLevel and
        // GotoNextStepAsync turn mTouchEnabled off.
        if (!mTouchEnabled || !IsPlaying()) return;

        if (Input.GetMouseButtonDown (0)) {
            Vector3 mouse = Input.mousePosition;

            // Picking a piece frees its tiles and takes back its score so a placed piece can be
            // moved again; a piece that was never placed frees nothing.
            for (int i = 0; i < mBlockGroups.Count(); i++) {
                if (mBlockGroups[i].IsTouched(mouse)) {

                    AudioManager.shared().PlayEffect(AudioManager.shared().mTouchAudio);

                    mSelectedBlockGroup = mBlockGroups[i];
                    // Last among its siblings, the piece draws above the others while it is
                    // dragged.
                    mSelectedBlockGroup.transform.SetAsLastSibling();

                    ClearNumberOnBoard(mSelectedBlockGroup.number);

                    // Setting selected tweens the piece to board scale, so its blocks match the
                    // tile size while dragged.
                    mBlockGroups[i].selected = true;
                    isMoved = true;

                    break;
                }
            }
        }

        // Runs every frame the piece is held, including the press frame, keeping it under the
        // pointer raised by a tenth of its own height.
        if (mSelectedBlockGroup != null) {
            Vector3 mouse = Input.mousePosition;
            Vector3 targetPos;

            // Projects the screen point onto the plane of the piece's RectTransform through the
            // main camera, giving a world position to assign.
            RectTransformUtility.ScreenPointToWorldPointInRectangle(mSelectedBlockGroup.transform as RectTransform, mouse, Camera.main, out targetPos);

            float yHeight = (mSelectedBlockGroup.transform as RectTransform).rect.height;
            targetPos.y += yHeight * 0.1f;

            mSelectedBlockGroup.transform.position = targetPos;

            isMoved = true;
        }

        if (Input.GetMouseButtonUp (0)) {
            if (mSelectedBlockGroup != null) {

                // A drop counts only when the fit count equals the piece's block count, and
                // PutToBoard then numbers the tiles still highlighted. Any other drop tweens the
                // piece back to its slot and drops the highlights.
                if (mSelectedBlockGroupFitBlocks == mSelectedBlockGroup.blockCount) {
                    PutToBoard(mSelectedBlockGroup, mSelectedBlockGroupTargetPos);
                    CheckComplete();
                } else {
                    mSelectedBlockGroup.ReturnToOriginal();
                    ResetIntersectionStatus();
                }
                mSelectedBlockGroup = null;
                mSelectedBlockGroupFitBlocks = 0;
            }
        }

        // The fit count is worked out after the release branch, so it is only refreshed while a
        // piece is still held; a piece let go in the frame it was picked up has none and goes back.
        if (isMoved) {
            if (mSelectedBlockGroup) {
                mSelectedBlockGroupFitBlocks = CheckFitBlockPosition(mSelectedBlockGroup, true, out mSelectedBlockGroupTargetPos);
            }
        }
    }

    /// <summary>
    /// Ends the level once no tile has number 0, playing the correct sound and starting
    /// GotoNextStepAsync.
    /// </summary>
    void CheckComplete() {

        bool complete = true;

        for (int x = 0; x < mTileBoard.GetLength(0); x++) {
            for (int y = 0; y < mTileBoard.GetLength(1); y++) {
                if (mTileBoard[x, y].number == 0) {
                    complete = false;
                    break;
                }
            }
        }

        if (complete) {

            AudioManager.shared().PlayEffect(AudioManager.shared().mCorrectAudio);

            StartCoroutine(GotoNextStepAsync(true));
        }
    }

    /// <summary>
    /// Uses the highlights left by the latest fit count, so nothing may reset them before it.
    /// Scores 10 per block, which ClearNumberOnBoard takes back on pickup: a 4-block piece adds 40,
    /// then loses 40. Always returns true.
    /// </summary>
    bool PutToBoard(FitBlockGroup group, Vector3 targetPos) {
        SetNumberToHighlightedBlock(group.number);

        AddScore(group.blockCount * 10);

        AudioManager.shared().PlayEffect(AudioManager.shared().mTouchAudio);

        group.PutToBoard(targetPos);

        return true;
    }

    /// <summary>
    /// Used when a drop is refused and at the start of each fit count, so stale highlights never
    /// reach SetNumberToHighlightedBlock.
    /// </summary>
    void ResetIntersectionStatus() {
        for (int x = 0; x < mTileBoard.GetLength(0); x++) {
            for (int y = 0; y < mTileBoard.GetLength(1); y++) {
                mTileBoard[x, y].isHighlighted = false;
            }
        }
    }

    /// <summary>
    /// Frees every tile holding this number and subtracts 10 per freed tile.
    /// </summary>
    void ClearNumberOnBoard(int number) {

        int clearedBlockCount = 0;

        for (int x = 0; x < mTileBoard.GetLength(0); x++) {
            for (int y = 0; y < mTileBoard.GetLength(1); y++) {
                if (mTileBoard[x,y].number == number) {
                    mTileBoard[x,y].number = 0;
                    clearedBlockCount++;
                }
            }
        }

        AddScore(-clearedBlockCount * 10);
    }

    void SetNumberToHighlightedBlock(int number) {
        for (int x = 0; x < mTileBoard.GetLength(0); x++) {
            for (int y = 0; y < mTileBoard.GetLength(1); y++) {
                if (mTileBoard[x, y].isHighlighted) {
                    mTileBoard[x, y].number = number;
                }
            }
        }
    }

    /// <summary>
    /// Tells whether any tile rect contains a point 2 units to either side of any block's screen
    /// centre, with the piece where it is now.
    /// </summary>
    bool CheckGroupAndBoardIntersection(FitBlockGroup group) {
        for (int x = 0; x < mTileBoard.GetLength(0); x++) {
            for (int y = 0; y < mTileBoard.GetLength(1); y++) {
                if (group.IsCenterContained(mTileBoard[x, y].transform as RectTransform)) {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Counts free tiles the piece would cover if moved to pos, highlighting exactly those and
    /// clearing every other highlight. The offset pos minus the piece's current position is added
    /// to each block's screen point in IsContainedToRect. Tiles that already hold a number never
    /// count, so overlapping another piece keeps the count below blockCount.
    /// </summary>
    int CalFitBlocksOnBoard(FitBlockGroup group, Vector2 pos) {
        int fitblocks = 0;

        ResetIntersectionStatus();

        Vector2 movePos = new Vector2(pos.x - group.transform.position.x, pos.y - group.transform.position.y);

        for (int x = 0; x < mTileBoard.GetLength(0); x++) {
            for (int y = 0; y < mTileBoard.GetLength(1); y++) {
                if (group.IsContainedToRect(movePos, mTileBoard[x, y].transform as RectTransform) && mTileBoard[x, y].number == 0) {
                    mTileBoard[x, y].isHighlighted = true;
                    fitblocks++;
                } else {
                    mTileBoard[x, y].isHighlighted = false;
                }
            }
        }

        return fitblocks;
    }



    /// <summary>
    /// Destroys all tiles and pieces and drops the selection so the next level starts from nothing.
    /// With nothing built it only hides the panel.
    /// </summary>
    public override void OnClearLevel() {
        mTouchEnabled = false;
        mBoardPanel.SetActive(false);

        if (mTileBoard != null) {
            for (int x = 0; x < mTileBoard.GetLength(0); x++) {
                for (int y = 0; y < mTileBoard.GetLength(1); y++) {
                    if (mTileBoard[x, y] != null)
                        GameObject.Destroy(mTileBoard[x, y].gameObject);
                }
            }
        }
        mTileBoard = null;

        for (int i = 0; i < mBlockGroups.Count(); i++) {
            GameObject.Destroy(mBlockGroups[i].gameObject);
        }
        mBlockGroups.Clear();

        mSelectedBlockGroup = null;
    }


    /// <summary>
    /// OnCreateLevel reads a factor's i1 and i2 as board columns and rows, i3 as the number of
    /// regions and i4 as the largest piece side.
    /// </summary>
    public override List<LevelGameFactorList> GetLevelFactorListTable() {

        return new List<LevelGameFactorList> {
            new LevelGameFactorList(1, // 1 ~ 11
                new GameFactor[]{
                    new GameFactor(1, 4, 4, 5, 3),
                    new GameFactor(5, 5, 5, 5, 3),
                }
            ),
            new LevelGameFactorList(12, // 12 ~ 12
                new GameFactor[]{
                    new GameFactor(1, 5, 5, 5, 3),
                    new GameFactor(5, 5, 5, 5, 3),
                }
            ),
        };
    }

    /// <summary>
    /// Resets drag state first and enables touch only after CreateTiles has filled mBlockGroups and
    /// mTileBoard, which Update needs.
    /// </summary>
    public override void OnCreateLevel (int step, GameFactor factor)
    {
        mSelectedBlockGroupFitBlocks = 0;
        mSelectedBlockGroup = null;

        mBoardPanel.SetActive(true);
        mBlockSlotPanel.SetActive(true);

        CreateTiles(factor.i1, factor.i2, factor.i3, new Vector2(factor.i4, factor.i4));

        mTouchEnabled = true;
    }
        
    /// <summary>
    /// Tile side is the smallest of 90% of panel width per column, panel height per row, 30% of
    /// panel width and 140. Example: an 800 by 600 panel with 4 by 4 tiles gives min(180, 150, 240,
    /// 140) = 140.
    /// </summary>
    void CreateTiles(int cols, int rows, int count, Vector2 blockMaxSize) {

        Rect rect = mBoardPanel.transform.GetComponent<RectTransform>().rect;

        float blockSize = Mathf.Min(rect.width * 0.9f / cols, rect.height / rows);
        blockSize = Mathf.Min(rect.width * 0.3f, blockSize);
        blockSize = Mathf.Min(140, blockSize);

        Vector2 pos = new Vector2();
        Vector2 size = new Vector2(blockSize, blockSize);

        float sliceMargin = 1;
        // pos is the lower-left corner of the grid centred in the panel, with 1 unit between
        // tiles. In the example pos.x = -400 + (800 - 560 - 3) * 0.5 = -281.5, and tile centres
        // run from -211.5 to 211.5.
        pos.x = -rect.width * 0.5f + (rect.width - size.x * cols - sliceMargin * (cols-1)) * 0.5f;
        pos.y = -rect.height * 0.5f + (rect.height - size.y * rows - sliceMargin * (rows-1)) * 0.5f;



        // The regions may not cover the whole board if generation ran out of attempts; pieces are
        // built from whatever it returns.
        List<BlockRegion> blockRegions = CreateFitBoard(cols, rows, count, blockMaxSize);

        for (int i = 0; i < blockRegions.Count(); i++) {

            // Every piece uses a blockMaxSize grid, so all pieces share one group size whatever
            // their shape.
            int[,] blocks = blockRegions[i].ToArray(true, (int)blockMaxSize.x, (int)blockMaxSize.y);
            
            GameObject gblockGroup = GameObject.Instantiate(mBlockGroupPrefab, transform);
            RectTransform blockTransform = gblockGroup.transform as RectTransform;
            // The group is blockMaxSize tiles across at board tile size; in the tray it is scaled
            // so its width is 90% of its slot's width.
            blockTransform.sizeDelta = new Vector2(size.x * blockMaxSize.x, size.y * blockMaxSize.y);

            FitBlockGroup blockGroup = gblockGroup.GetComponent<FitBlockGroup>();
            blockGroup.number = blockRegions[i].number;

            RectTransform slotTransform = mBlockSlots[i].transform as RectTransform;
            var factor = slotTransform.sizeDelta.x * 0.9f / blockTransform.sizeDelta.x;
            Vector3 origScale = new Vector3(factor, factor, factor);

            // These setters also move and scale the piece at once, so it starts in its slot.
            blockGroup.originalPosition = mBlockSlots[i].transform.position;
            blockGroup.originalScale = origScale;
            blockGroup.SetBlocks(blocks);

            mBlockGroups.Add(blockGroup);
        }



        // Tiles are indexed [x, y] with y growing upward from pos, the same layout
        // FitBlockGroup.SetBlocks gives a piece's blocks.
        mTileBoard = new EmptyBlock[cols, rows];

        for (int y = 0; y < rows; y++) {
            for (int x = 0; x < cols; x++) {

                Vector3 blockPos = new Vector3(pos.x + x * (size.x + sliceMargin) + size.x * 0.5f, pos.y + y * (size.y + sliceMargin) + size.y * 0.5f, 0);
                
                GameObject gb = GameObject.Instantiate(mEmptyBlockPrefab, mBoardPanel.transform);
                gb.transform.localPosition = blockPos;
                RectTransform rtransform = gb.transform as RectTransform;
                rtransform.sizeDelta = new Vector2(size.x, size.y);

                EmptyBlock block = gb.GetComponent<EmptyBlock>();
                block.number = 0;
                block.isHighlighted = false;

                mTileBoard[x, y] = block;
            }
        }
    }

    /// <summary>
    /// Builds one tile from mTilePrefab under parent; scale supplies its width and height, not a
    /// transform scale.
    /// </summary>
    public FitBlock createTile(int number, Vector3 pos, Vector3 scale, Transform parent) {
        GameObject gb = GameObject.Instantiate(mTilePrefab, parent);
        gb.transform.localPosition = pos;
        RectTransform rtransform = gb.transform as RectTransform;
        rtransform.sizeDelta = new Vector2(scale.x, scale.y);

        FitBlock block = gb.GetComponent<FitBlock>();
        block.number = number;
        
        return block;
    }

    /// <summary>
    /// Flashes this object's Image to the wrong-answer colour for 0.2 seconds, then restores the
    /// colour it had.
    /// </summary>
    IEnumerator WrongAnswerAsync() {
        Image image = this.GetComponent<Image>();

        Color oldColor = image.color;
        image.color = GameConfig.gWrongBgColor;
        yield return new WaitForSeconds(0.2f);
        image.color = oldColor;
    }

    /// <summary>
    /// Retries up to 50 times until a try fills every cell. Each try refills regions, so after 50
    /// failures it holds the last incomplete try. The log shows the try count on success and 51
    /// after all fail.
    /// </summary>
    List<BlockRegion> CreateFitBoard(int cols, int rows, int count, Vector2 size) {
        List<BlockRegion> regions = new List<BlockRegion>();

        int loopCount = 0;
        while (loopCount++ < 50) {
            if (TryCreateFitBoard(regions, cols, rows, count, size)) break;
        }

        Debug.Log(">> block board generated: try count " + loopCount);
        return regions;
    }

    /// <summary>
    /// One attempt: seeds count regions numbered from 1, grows them in rounds until none can grow
    /// or cols * rows rounds pass, and succeeds only if no cell is left at 0. count may be at most
    /// the nine start points.
    /// </summary>
    bool TryCreateFitBoard(List<BlockRegion> regions, int cols, int rows, int count, Vector2 size) {

        int[,] boards = new int[cols, rows];
        List<Vector2> startPoints = CreateStartPoint(boards, count);

        regions.Clear();

        int number = 0;

        for (int i = 0; i < count; i++) {

            Vector2 index = startPoints[i];

            boards[(int)index.x, (int)index.y] = ++number;
            BlockRegion b = new BlockRegion(number);
            b.AddIndexList(index);
            regions.Add(b);

        }

        int loop = 0;
        // A round that grows adds at least one cell, so cols * rows rounds can fill the board; the
        // loop usually ends sooner when ExpandFitBoard reports no growth.
        int loopCount = cols * rows;
        while (loop++ < loopCount) {
            if (!ExpandFitBoard(boards, regions, size)) break;
        }

        bool isComplete = true;

        for (int x = 0; x < cols; x++) {
            for (int y = 0; y < rows; y++) {
                if (boards[x,y] == 0) {
                    isComplete = false;
                    break;
                }
            }
        }

        return isComplete;
    }

    /// <summary>
    /// Returns the four corners, the centre and the four edge midpoints in random order. count is
    /// not used; the caller takes the first count of these nine.
    /// </summary>
    List<Vector2> CreateStartPoint(int[,] boards, int count) {
		int cols = boards.GetLength (0);
		int rows = boards.GetLength (1);

		List<Vector2> orderedPos = new List<Vector2> () {
			new Vector2 (0, 0),new Vector2 (cols-1, rows-1),
			new Vector2 (cols-1, 0),new Vector2 (0, rows-1),
			new Vector2 (cols/2, rows/2),new Vector2 (0, rows/2),
            new Vector2 (cols-1, rows/2),new Vector2 (cols/2, 0),
            new Vector2 (cols/2, rows-1),
		};

        return orderedPos.OrderBy(i => Random.value).ToList();
    }

    /// <summary>
    /// Splits the board into an rt by rt grid in random order, where rt is the ceiling of the
    /// square root of count. Example: count 5 and 5 columns give rt 3 and ws 2, so column bands
    /// start at 0, 2 and 4 and end at 2, 4 and 5.
    /// </summary>
    List<Partition> CreatePartition(int[,] boards, int count) {

        int cols = boards.GetLength(0);
        int rows = boards.GetLength(1);

        int rt = (int)Mathf.Ceil(Mathf.Sqrt(count));
        int ws = (int)Mathf.Ceil((float)cols / rt);
        int hs = (int)Mathf.Ceil((float)rows / rt);

        var partitions = new List<Partition>();

        for (int x = 0; x < rt; x++) {
            for (int y = 0; y < rt; y++) {
                Partition partition = new Partition(
                    new Vector2(Mathf.Min(cols - 1, x * ws), Mathf.Min(rows - 1, y * hs)),
                    new Vector2(Mathf.Min(cols, x * ws + ws), Mathf.Min(rows, y * hs + hs)));
                partitions.Add(partition);
            }
        }

        partitions = partitions.OrderBy(i => Random.value).ToList();

        return partitions;
    }

    /// <summary>
    /// One growth round: gives each region, in random order, at most one random free neighbour
    /// within its size limit. The region's number goes onto the board at once, so a later region
    /// this round cannot take the same cell. The shuffle makes a local list, so the caller's order
    /// is kept while its regions change. Returns false when no region grew.
    /// </summary>
    bool ExpandFitBoard(int[,] boards, List<BlockRegion> regions, Vector2 size) {
        int cols = boards.GetLength(0);
        int rows = boards.GetLength(1);

        bool expanded = false;

        regions = regions.OrderBy(i => Random.value).ToList();
        
        for (int i = 0; i < regions.Count(); i++) {
            List<Vector2> allIndex = GetAdjacentFreeCells(boards, regions[i], size);

            if (allIndex.Count() > 0) {
                var rnd = Random.Range(0, allIndex.Count());
                var index = allIndex[rnd];
                boards[(int)index.x, (int)index.y] = regions[i].number;
                regions[i].AddIndexList(allIndex[rnd]);
                expanded = true;
            }
        }

        return expanded;
    }


    /// <summary>
    /// Collects free, in-bounds cells beside any region cell in the four main directions that keep
    /// the region within size. The HashSet drops cells reached from two region cells, so each
    /// candidate is listed once for the random pick.
    /// </summary>
    List<Vector2> GetAdjacentFreeCells(int[,] boards, BlockRegion region, Vector2 size) {

        HashSet<Vector2> set = new HashSet<Vector2>();

        for (int i = 0; i < region.indexList.Count(); i++) {

            var indexX = (int)region.indexList[i].x;
            var indexY = (int)region.indexList[i].y;

            if (indexX - 1 >= 0 && boards[indexX - 1, indexY] == 0 && !region.IsSizeOver(new Vector2(indexX - 1, indexY), size)) {
                set.Add(new Vector2(indexX - 1, indexY));
            }

            if (indexX + 1 < boards.GetLength(0) && boards[indexX + 1, indexY] == 0) { // X+
                if (!region.IsSizeOver(new Vector2(indexX + 1, indexY), size)) {
                    set.Add(new Vector2(indexX + 1, indexY));
                }
            }
            if (indexY - 1 >= 0 && boards[indexX, indexY - 1] == 0 && !region.IsSizeOver(new Vector2(indexX, indexY - 1), size)) { // Y-
                set.Add(new Vector2(indexX, indexY - 1));
            }
            if (indexY + 1 < boards.GetLength(1) && boards[indexX, indexY + 1] == 0 && !region.IsSizeOver(new Vector2(indexX, indexY + 1), size)) { //Y+
                set.Add(new Vector2(indexX, indexY + 1));
            }
        }
        return set.ToList();
    }

    /// <summary>
    /// Turns touch off at once so no new drag starts, clears the level after 0.1 s and asks for the
    /// next step after another 0.3 s.
    /// </summary>
    IEnumerator GotoNextStepAsync(bool stepup) {
        mTouchEnabled = false;

        yield return new WaitForSeconds(0.1f);

        OnClearLevel();

        yield return new WaitForSeconds(0.3f);

        NextStep(stepup);
    }
}

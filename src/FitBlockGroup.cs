/*
 * Shows one puzzle piece as a grid of FitBlock children and answers pointer and overlap questions
 * about it for the controller. SetBlocks builds the children from a numbered array. selected,
 * ReturnToOriginal and PutToBoard move the piece between its tray slot and the board with DOTween
 * tweens, and mIsUsedOnBoard switches how IsTouched tests the pointer. The overlap tests turn each
 * block's world centre into a screen point with the main camera.
 */
using UnityEngine;
using DG.Tweening;

public class FitBlockGroup : MonoBehaviour {

    public GameObject mFitBlockPrefab;

    /// <summary>
    /// Null until SetBlocks runs; entries are null where the array held 0, and the loops here skip
    /// those cells.
    /// </summary>
    FitBlock[,] mBlocks = null;
    int mBlockCount = 0;

    bool mSelected = false;
    bool mIsUsedOnBoard = false;

    int mNumber;
    /// <summary>
    /// Scale used while dragged and on the board; at 1 the blocks match the board tile size under
    /// the controller's sizing.
    /// </summary>
    Vector3 mScaleOnBoard = new Vector3(1, 1, 1);
    Vector3 mOriginalScale = new Vector3(1, 1, 1);
    Vector3 mOriginalPosition = new Vector3(0, 0, 0);


    /// <summary>
    /// Destroys the block children and forgets the grid; does nothing if SetBlocks has not run.
    /// </summary>
    public void Clear () {
        if (mBlocks != null) {
            for (int x = 0; x < mBlocks.GetLength (0); x++) {
                for (int y = 0; y < mBlocks.GetLength (1); y++) {
                    if (mBlocks [x, y] != null)
                        GameObject.Destroy (mBlocks [x, y].gameObject);
                }
            }
            mBlocks = null;
            mBlockCount = 0;
        }
    }

    public int number {
        get { return mNumber; }
        set { mNumber = value; }
    }

    public int blockCount {
        get { return mBlockCount; }
    }

    public Vector3 originalPosition {
        get { return mOriginalPosition; }
        // Assigning also moves the piece there at once, without a tween.
        set { mOriginalPosition = value; transform.position = value; }
    }

    public Vector3 originalScale {
        get { return mOriginalScale; }
        set { mOriginalScale = value; transform.localScale = value; }
    }

    public bool usedOnBoard {
        get { return mIsUsedOnBoard; }
        set { mIsUsedOnBoard = value; }
    }

    /// <summary>
    /// Only true starts a tween to mScaleOnBoard; false leaves the scale alone, so ReturnToOriginal
    /// tweens it back itself.
    /// </summary>
    public bool selected {
        get { return mSelected; }
        set {
            mSelected = value;
            if (mSelected) {
                transform.DOScale (mScaleOnBoard, 0.15f);
            }
        }
    }

    public void ReturnToOriginal() {
        selected = false;
        mIsUsedOnBoard = false;
        transform.DOMove(mOriginalPosition, 0.15f).SetEase(Ease.Linear);
        transform.DOScale(mOriginalScale, 0.15f).SetEase(Ease.Linear);
    }

    /// <summary>
    /// True as soon as any block's screen centre, shifted by movePos, puts a point 2 units
    /// down-left or up-right of it inside targetRect; one touching block is enough.
    /// </summary>
    public bool IsContainedToRect(Vector2 movePos, RectTransform targetRect) {
        int cols = mBlocks.GetLength (0);
        int rows = mBlocks.GetLength (1);

        for (int y = 0; y < rows; y++) {
            for (int x = 0; x < cols; x++) {
                if (mBlocks [x, y] != null) {
                    Vector3 spos = RectTransformUtility.WorldToScreenPoint (Camera.main, mBlocks [x, y].transform.position) + movePos;
                    if (RectTransformUtility.RectangleContainsScreenPoint (targetRect, spos + new Vector3 (-2, -2, 0))
                        || RectTransformUtility.RectangleContainsScreenPoint (targetRect, spos + new Vector3 (2, 2, 0))) {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public bool IsCenterContained(RectTransform targetRect) {
        int cols = mBlocks.GetLength(0);
        int rows = mBlocks.GetLength(1);

        for (int y = 0; y < rows; y++) {
            for (int x = 0; x < cols; x++) {
                if (mBlocks[x, y] != null) {
                    Vector3 spos = RectTransformUtility.WorldToScreenPoint(Camera.main, mBlocks[x, y].transform.position);
                    if (RectTransformUtility.RectangleContainsScreenPoint(targetRect, spos + new Vector3(-2, -2, 0))
                        || RectTransformUtility.RectangleContainsScreenPoint(targetRect, spos + new Vector3(2, 2, 0))) {
                        return true; // 한 점이라도 들어가면 TRUE
                    }
                }
            }
        }
        return false;
    }


    /// <summary>
    /// In the tray the whole group rect takes the touch. Once on the board only the block rects do,
    /// so the empty parts of a placed piece's rect do not catch the pointer.
    /// </summary>
    public bool IsTouched(Vector3 mouse) {

        if (!mIsUsedOnBoard) {
            if (RectTransformUtility.RectangleContainsScreenPoint (transform as RectTransform, mouse)) {
                return true;
            }
        } else {
            int cols = mBlocks.GetLength (0);
            int rows = mBlocks.GetLength (1);

            for (int y = 0; y < rows; y++) {
                for (int x = 0; x < cols; x++) {
                    if (mBlocks [x, y] != null) {
                        if (RectTransformUtility.RectangleContainsScreenPoint (mBlocks [x, y].transform as RectTransform, mouse)) {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Marks the piece as placed at once, while the move to pos tweens over 0.1 s.
    /// </summary>
    public void PutToBoard(Vector3 pos) {
        transform.DOMove (pos, 0.1f).SetEase(Ease.Linear);
        mIsUsedOnBoard = true;
    }

    /// <summary>
    /// Lays the blocks on the same 1-unit-spaced grid as the board, with y growing upward.
    /// blockSize is the smaller of width per column and height per row. The controller passes a
    /// blockMaxSize array and sizes the group to blockMaxSize tiles, so blockSize equals the board
    /// tile size. mBlockCount counts the nonzero entries and is what the controller compares with
    /// its fit count.
    /// </summary>
    public void SetBlocks(int[,] blocks) {
        int cols = blocks.GetLength (0);
        int rows = blocks.GetLength (1);

        mBlocks = new FitBlock[cols, rows];

        Rect rect = (transform as RectTransform).rect;

        float blockSize = Mathf.Min(rect.width / cols, rect.height / rows);

        Vector2 pos = new Vector2();
        Vector2 size = new Vector2(blockSize, blockSize);

        float sliceMargin = 1;
        pos.x = -rect.width * 0.5f + (rect.width - size.x * cols - sliceMargin * (cols-1)) * 0.5f;
        pos.y = -rect.height * 0.5f + (rect.height - size.y * rows - sliceMargin * (rows-1)) * 0.5f;

        mBlockCount = 0;
        for (int y = 0; y < rows; y++) {
            for (int x = 0; x < cols; x++) {
                if (blocks [x, y] == 0) {
                    continue;
                }

                Vector3 blockPos = new Vector3 (pos.x + x * (size.x + sliceMargin) + size.x * 0.5f, pos.y + y * (size.y + sliceMargin) + size.y * 0.5f, 0);

                GameObject gb = GameObject.Instantiate (mFitBlockPrefab, transform);
                gb.transform.localPosition = blockPos;
                RectTransform rtransform = gb.transform as RectTransform;
                rtransform.sizeDelta = new Vector2 (size.x, size.y);

                FitBlock block = gb.GetComponent<FitBlock> ();
                block.number = blocks [x, y];

                mBlocks [x, y] = block;
                mBlockCount++;
            }
        }
    }
}

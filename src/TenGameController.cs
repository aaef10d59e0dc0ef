using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Make 10: a drag across side-by-side number tiles whose numbers add up to 10 clears them for 10
/// points a tile; any other chain costs 10 points and flashes the background.
/// </summary>
public class TenGameController : GameController
{
    public GameObject mTilePrefab;

    Color mBackgroundColor;
    bool mTouchEnabled;

    /// <summary>
    /// Tiles on the board with their cells (column, row).
    /// </summary>
    Dictionary<NumberTile, Vector2> mTiles = new Dictionary<NumberTile, Vector2>();
    /// <summary>
    /// Tiles of the chain being dragged, in drag order.
    /// </summary>
    List<NumberTile> mChain = new List<NumberTile>();
    bool mDragging;

    private void Start()
    {
        var img = GetComponent<Image>();
        img.color = GameConfig.gDefaultGameBgColor;
        mBackgroundColor = img.color;
    }

    /// Game Import
    public override void OnGameStop()
    {
    }

    public override void OnGamePause()
    {
    }

    public override void OnGameResume()
    {
    }

    // Level defines
    public override List<LevelGameFactorList> GetLevelFactorListTable()
    {
        // Each GameFactor row is read here as (step, cols, rows).
        return new List<LevelGameFactorList>() {
            // easy
            new LevelGameFactorList(1, new GameFactor[] {
                new GameFactor(1, 2, 2),
                new GameFactor(3, 3, 2),
                new GameFactor(5, 3, 3),
                new GameFactor(8, 4, 3),
                new GameFactor(12, 4, 4),
            }),
            // medium
            new LevelGameFactorList(12, new GameFactor[] {
                new GameFactor(1, 3, 2),
                new GameFactor(3, 3, 3),
                new GameFactor(5, 4, 3),
                new GameFactor(8, 4, 4),
                new GameFactor(12, 5, 4),
            }),
        };
    }

    // Level/Stage control function
    public override void OnCreateLevel(int step, GameFactor factor)
    {
        CreateTiles(factor.i1, factor.i2);
        mTouchEnabled = true;
    }

    private void Update()
    {
        if (!mTouchEnabled || !IsPlaying())
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            mDragging = true;
        }

        if (mDragging)
        {
            // The chain grows by the tile under the pointer when it is new and beside the last one.
            foreach (var pair in mTiles)
            {
                if (!mChain.Contains(pair.Key) && RectTransformUtility.RectangleContainsScreenPoint(pair.Key.transform as RectTransform, Input.mousePosition)
                    && (mChain.Count == 0 || (mTiles[mChain[mChain.Count - 1]] - pair.Value).magnitude == 1))
                {
                    mChain.Add(pair.Key);
                    pair.Key.GetComponent<Image>().color = GameConfig.gGameYellowColor;
                    AudioManager.shared().PlayEffect(AudioManager.shared().mTouchAudio);
                }
            }
        }

        if (Input.GetMouseButtonUp(0) && mDragging)
        {
            mDragging = false;
            CheckChain();
        }
    }

    void CheckChain()
    {
        if (mChain.Count == 0)
        {
            return;
        }

        int sum = 0;
        foreach (var tile in mChain)
        {
            sum += tile.number;
        }

        if (sum == 10)
        {
            AudioManager.shared().PlayEffect(AudioManager.shared().mCorrectAudio);
            AddScore(10 * mChain.Count);
            foreach (var tile in mChain)
            {
                mTiles.Remove(tile);
                Destroy(tile.gameObject);
            }
        }
        else
        {
            AudioManager.shared().PlayEffect(AudioManager.shared().mMissAudio);
            StartCoroutine(ChangeBackgroundColor(GameConfig.gWrongBgColor));
            AddScore(-10);
            foreach (var tile in mChain)
            {
                tile.GetComponent<Image>().color = mTilePrefab.GetComponent<Image>().color;
            }
        }
        mChain.Clear();

        // A cleared board is the next step, built as LowNumberGameController does.
        if (mTiles.Count == 0)
        {
            mTouchEnabled = false;
            var seq = DOTween.Sequence();
            seq.AppendInterval(0.3f);
            seq.AppendCallback(() => OnClearLevel());
            seq.AppendInterval(0.3f);
            seq.AppendCallback(() => NextStep(true));
        }
    }

    private IEnumerator ChangeBackgroundColor(Color color)
    {
        var image = GetComponent<Image>();
        image.color = color;
        yield return new WaitForSeconds(0.2f);
        image.color = mBackgroundColor;
    }

    // clear level
    public override void OnClearLevel()
    {
        foreach (var tile in mTiles.Keys)
        {
            Destroy(tile.gameObject);
        }
        mTiles.Clear();
        mChain.Clear();
        mDragging = false;
    }

    /// <summary>
    /// The cells are taken in snake order (left to right, then back), so each touches the next, and
    /// cut into runs of two or three whose numbers add up to 10: the board can always be cleared.
    /// </summary>
    void CreateTiles(int cols, int rows)
    {
        var rect = (this.transform as RectTransform).rect;
        float size = Mathf.Min(rect.width * 0.3f, 140);

        List<Vector2> cells = new List<Vector2>();
        for (int r = 0; r < rows; ++r)
        {
            for (int c = 0; c < cols; ++c)
            {
                cells.Add(new Vector2(r % 2 == 0 ? c : cols - 1 - c, r));
            }
        }

        for (int i = 0; i < cells.Count;)
        {
            int left = cells.Count - i;
            // A run of three never leaves a single cell behind.
            int length = (left == 3 || (left > 4 && Random.Range(0, 2) == 0)) ? 3 : 2;
            int rest = 10;
            for (int k = 0; k < length; ++k, ++i)
            {
                // Each tile leaves at least 1 for every tile after it and at most 9 for each.
                int after = length - 1 - k;
                int number = after == 0 ? rest : Random.Range(Mathf.Max(1, rest - 9 * after), rest - after + 1);
                rest -= number;

                Vector2 cell = cells[i];
                var go = Instantiate(mTilePrefab, GameUtils.GetGridTilePosition(rect, cols, rows, (int)cell.x, (int)cell.y, size), Quaternion.identity, this.transform);
                (go.transform as RectTransform).sizeDelta = new Vector2(size, size);
                var tile = go.GetComponent<NumberTile>();
                tile.number = number;
                mTiles.Add(tile, cell);
            }
        }
    }
}

using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Same tiles: tiles in pairs of the same colour are shown for a moment and turned face down. Two
/// tapped tiles of a pair stay open and score; two different ones turn back and cost 10 points.
/// </summary>
public class SameTilesGameController : GameController
{
    public GameObject mTilePrefab;

    // One colour a pair, so a board holds at most this many pairs.
    static Color[] sPairColors = {
        GameConfig.gGameRedColor, GameConfig.gGameBlueColor, GameConfig.gGameGreenColor, GameConfig.gGameYellowColor,
        GameUtils.hexToColor("16A085FF"), GameUtils.hexToColor("E67E22FF"), GameUtils.hexToColor("9B59B6FF"), GameUtils.hexToColor("34495EFF"),
    };

    Color mBackgroundColor;
    bool mTouchEnabled;
    List<ColorTile> mTiles = new List<ColorTile>();
    // The first tile of the two being picked; null before it.
    ColorTile mOpenTile;
    int mFoundPairs;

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
        // Each GameFactor row is read here as (step, pairs, cols, seconds shown).
        return new List<LevelGameFactorList>() {
            // easy
            new LevelGameFactorList(1, new GameFactor[] {
                new GameFactor(1, 3, 3, 1.5f),
                new GameFactor(4, 4, 4, 2),
                new GameFactor(8, 6, 4, 2.5f),
                new GameFactor(12, 8, 4, 3),
            }),
            // medium
            new LevelGameFactorList(12, new GameFactor[] {
                new GameFactor(1, 4, 4, 2),
                new GameFactor(4, 6, 4, 2.5f),
                new GameFactor(8, 8, 4, 3),
                new GameFactor(12, 8, 4, 2.5f),
            }),
        };
    }

    // Level/Stage control function
    public override void OnCreateLevel(int step, GameFactor factor)
    {
        mFoundPairs = 0;
        CreateTiles(factor.i1, factor.i2);
        StartCoroutine(PlayLevelAsync(factor.f3));
    }

    /// <summary>
    /// The tiles are open for the given seconds, then turned face down and taps open.
    /// </summary>
    IEnumerator PlayLevelAsync(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        foreach (var tile in mTiles)
        {
            SetOpen(tile, false);
        }
        mTouchEnabled = true;
    }

    void SetOpen(ColorTile tile, bool open)
    {
        tile.bgColor = open ? sPairColors[tile.number] : GameConfig.gGreyBgColor;
        // An open tile takes no tap.
        tile.GetComponent<Button>().enabled = !open;
    }

    void OnTileClicked(ColorTile tile)
    {
        if (!mTouchEnabled)
        {
            return;
        }

        SetOpen(tile, true);
        if (mOpenTile == null)
        {
            AudioManager.shared().PlayEffect(AudioManager.shared().mTouchAudio);
            mOpenTile = tile;
        }
        else if (mOpenTile.number == tile.number)
        {
            AudioManager.shared().PlayEffect(AudioManager.shared().mCorrectAudio);
            AddScore(10);
            mOpenTile = null;
            mFoundPairs++;
            if (mFoundPairs * 2 == mTiles.Count)
            {
                mTouchEnabled = false;
                var seq = DOTween.Sequence();
                seq.AppendInterval(0.3f);
                seq.AppendCallback(() => OnClearLevel());
                seq.AppendInterval(0.3f);
                seq.AppendCallback(() => NextStep(true));
            }
        }
        else
        {
            StartCoroutine(WrongPairAsync(mOpenTile, tile));
            mOpenTile = null;
        }
    }

    // Both tiles show for 0.5s with taps held, then turn back.
    IEnumerator WrongPairAsync(ColorTile first, ColorTile second)
    {
        mTouchEnabled = false;
        AudioManager.shared().PlayEffect(AudioManager.shared().mMissAudio);
        AddScore(-10);
        var image = GetComponent<Image>();
        image.color = GameConfig.gWrongBgColor;
        yield return new WaitForSeconds(0.2f);
        image.color = mBackgroundColor;
        yield return new WaitForSeconds(0.3f);
        SetOpen(first, false);
        SetOpen(second, false);
        mTouchEnabled = true;
    }

    // clear level
    public override void OnClearLevel()
    {
        mTouchEnabled = false;
        mOpenTile = null;
        for (int i = 0; i < mTiles.Count; ++i)
        {
            Destroy(mTiles[i].gameObject);
        }
        mTiles.Clear();
    }

    void CreateTiles(int pairs, int cols)
    {
        var rect = (this.transform as RectTransform).rect;
        float size = Mathf.Min(rect.width * 0.3f, 140);
        int rows = (pairs * 2 + cols - 1) / cols;

        // Two of each colour index, drawn at random into the cells.
        List<int> colors = new List<int>();
        for (int i = 0; i < pairs * 2; ++i)
        {
            colors.Add(i / 2);
        }

        for (int i = 0; i < pairs * 2; ++i)
        {
            int index = Random.Range(0, colors.Count);
            var go = Instantiate(mTilePrefab, GameUtils.GetGridTilePosition(rect, cols, rows, i % cols, i / cols, size), Quaternion.identity, this.transform);
            (go.transform as RectTransform).sizeDelta = new Vector2(size, size);
            var tile = go.GetComponent<ColorTile>();
            tile.number = colors[index];
            colors.RemoveAt(index);
            SetOpen(tile, true);
            go.GetComponent<Button>().onClick.AddListener(() => OnTileClicked(tile));
            mTiles.Add(tile);
        }
    }
}

/*
 * Runs a tap-the-numbers-in-ascending-order game on a UI panel. For each level step, OnCreateLevel
 * builds a grid of tiles that carry distinct random numbers. Every tile is kept in mTiles, and a
 * second list, mOrderTiles, holds them sorted by number. Each tap is checked against the head of
 * mOrderTiles: a match scores, greys and disables the tile, while a miss costs points and flashes
 * the background. Once mOrderTiles is empty, the level is cleared and the next step is requested
 * after short tween delays.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LowNumberGameController : GameController
{
    public GameObject mTilePrefab;

    Color mBackgroundColor;

    /// <summary>
    /// mTiles owns every spawned tile so they can be destroyed. mOrderTiles holds the tiles still
    /// to tap, smallest number first.
    /// </summary>
    List<Tile> mTiles = new List<Tile>();
    List<Tile> mOrderTiles = new List<Tile>();

    private void Start()
    {
        var img = GetComponent<Image>();
        img.color = GameConfig.gDefaultGameBgColor;
        // Kept so ChangeBackgroundColor can restore the panel after a miss flash.
        mBackgroundColor = img.color;
    }

    /// Game Import
    public override int OnGetGameMaxTime()
    {
        return GameConfig.gDefaultGameTime;
    }

    public override void OnGameStart(int gamelevel)
    {
        base.OnGameStart(gamelevel);
    }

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
        return new List<LevelGameFactorList>() {
            // easy
            new LevelGameFactorList(1, new GameFactor[] {
                new GameFactor(1, 2, 1, 30),
                new GameFactor(2, 2, 2, 30),
                new GameFactor(4, 2, 2, 30),
                new GameFactor(5, 3, 3, 30),
                new GameFactor(10, 3, 3, 30),
                new GameFactor(11, 4, 4, 30),
                new GameFactor(15, 4, 4, 30),
            }),
            // medium
            new LevelGameFactorList(12, new GameFactor[] {
                new GameFactor(1, 2, 2, 30),
                new GameFactor(2, 3, 3, 30),
                new GameFactor(4, 3, 3, 30),
                new GameFactor(5, 3, 3, 30),
                new GameFactor(10, 4, 4, 30),
                new GameFactor(11, 4, 4, 30),
                new GameFactor(15, 4, 4, 30),
            }),
        };
    }

    // Level/Stage control function
    public override void OnCreateLevel(int step, GameFactor factor)
    {
        CreateTiles(factor.i1, factor.i2, factor.i3);
    }

    void OnTileClicked(Tile tile)
    {
        // Only the smallest remaining number is accepted. The correct tile is disabled so it
        // cannot be tapped again.
        if (tile == mOrderTiles[0])
        {
            tile.bgColor = GameUtils.hexToColor("694E4EFF");
            tile.enabled = false;
            mOrderTiles.Remove(tile);
            AudioManager.shared().PlayEffect(AudioManager.shared().mTouchAudio);
            AddScore(10);
        }
        else
        {
            AudioManager.shared().PlayEffect(AudioManager.shared().mMissAudio);
            StartCoroutine(ChangeBackgroundColor(GameConfig.gWrongBgColor));
            AddScore(-10);
        }

        if (mOrderTiles.Count == 0)
        {
            // The 0.3s gaps let the last tap's feedback show before the tiles are destroyed and
            // the next step builds new ones.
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
        // Destroying the objects and clearing both lists leaves no stale tile for OnTileClicked to
        // compare against.
        for (int i = 0; i < mTiles.Count; ++i)
        {
            Destroy(mTiles[i].gameObject);
        }
        mTiles.Clear();
        mOrderTiles.Clear();
    }

    void CreateTiles(int cols, int rows, int maxnumber)
    {
        var rect = (this.transform as RectTransform).rect;

        float ctrlWidth = 140;
        // Tiles are 140 wide unless that exceeds 30% of the panel width.
        ctrlWidth = Mathf.Min(rect.width * 0.3f, ctrlWidth);
        var start_position = new Vector2();
        var item_size = new Vector2(ctrlWidth, ctrlWidth);
        var interval = 30;

        // Centers the grid. For a 1080-wide rect with 3 columns of 140 and 30-unit gaps, this
        // leaves (1080-420-60)/2 = 300 on each side.
        start_position.x = (rect.width - item_size.x * cols - interval * (cols - 1)) * 0.5f;
        start_position.y = (rect.height - item_size.y * rows - interval * (rows - 1)) * 0.5f;

        // The pool holds 1..maxnumber and each tile removes the number it draws, so numbers never
        // repeat and maxnumber must be at least cols*rows.
        List<int> numbers = new List<int>();
        for (int i = 1; i <= maxnumber; ++i)
        {
            numbers.Add(i);
        }

        for (int r = 0; r < rows; ++r)
        {
            for (int c = 0; c < cols; ++c)
            {
                int index = Random.Range(0, numbers.Count);
                int number = numbers[index];
                numbers.RemoveAt(index);

                // Each tile centre is offset by whole cells plus half a cell. With the numbers
                // above, column 0 sits at 370 and column 1 at 540, before scaling.
                Vector3 position = new Vector3(
                    start_position.x + c * (item_size.x + interval) + item_size.x * 0.5f,
                    start_position.y + r * (item_size.y + interval) + item_size.y * 0.5f);
                position.x *= BrainGameManager.instance.scaleFactor;
                position.y *= BrainGameManager.instance.scaleFactor;

                var tile = CreateTile(number, position, item_size);
                AddTileByOrder(tile);
            }
        }
    }

    void AddTileByOrder(Tile tile)
    {
        mTiles.Add(tile);

        // This is an insertion-sort step: the tile goes before the first entry that is not smaller
        // than it, or at the end. Inserting 3, 1, 2 yields 1, 2, 3.
        for (int i = 0; i <= mOrderTiles.Count; ++i)
        {
            if (i == mOrderTiles.Count)
            {
                mOrderTiles.Add(tile);
                break;
            }

            if (mOrderTiles[i].number >= tile.number)
            {
                mOrderTiles.Insert(i, tile);
                break;
            }
        }
    }

    Tile CreateTile(int number, Vector3 position, Vector2 size)
    {
        var go = Instantiate(mTilePrefab, position, Quaternion.identity, this.transform);
        var btn = go.GetComponent<Button>();
        Tile tile = go.GetComponent<Tile>();

        RectTransform trans = tile.transform as RectTransform;
        trans.sizeDelta = new Vector2(size.x, size.y);
        tile.number = number;
        // The closure captures this tile, so each button reports its own tile to OnTileClicked.
        btn.onClick.AddListener(() => OnTileClicked(tile));

        return tile;
    }
}

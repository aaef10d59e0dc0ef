/*
 * Builds the find-fruit board and scores its taps. OnCreateLevel passes a factor row's columns,
 * rows and fruit count to CreateTiles, which fills a grid of button tiles and binds each tile's
 * click to OnTileClicked along with whether it shows a fruit. mFruitCount holds the fruits not yet
 * touched; when it reaches zero, a DOTween sequence clears the board and then calls NextStep. A
 * wrong tap costs 10 points and starts a coroutine that flashes the panel's Image, then restores
 * the colour saved in Start.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Find fruits: some tiles of the board show a fruit and the rest something else. A touched fruit
/// scores and goes; anything else costs 10 points and flashes the background.
/// </summary>
public class SpeedTouchGameController : GameController
{
    public GameObject mTilePrefab;
    /// <summary>
    /// A tile's sprite is picked at random from this array or mOtherSprites, so each array needs at
    /// least one sprite; an empty one makes the index in CreateTiles go out of range.
    /// </summary>
    public Sprite[] mFruitSprites;
    public Sprite[] mOtherSprites;

    /// <summary>
    /// Saved in Start after the default colour is applied, so each flash goes back to that default.
    /// </summary>
    Color mBackgroundColor;

    List<GameObject> mTiles = new List<GameObject>();
    /// <summary>
    /// Set to the level's fruit count in CreateTiles and lowered by one for each fruit touched.
    /// </summary>
    int mFruitCount;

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
        // Each GameFactor row is read here as (step, cols, rows, fruits).
        return new List<LevelGameFactorList>() {
            // easy
            new LevelGameFactorList(1, new GameFactor[] {
                new GameFactor(1, 3, 3, 2),
                new GameFactor(3, 3, 3, 3),
                new GameFactor(5, 4, 4, 4),
                new GameFactor(8, 4, 4, 5),
                new GameFactor(12, 5, 5, 6),
            }),
            // medium
            new LevelGameFactorList(12, new GameFactor[] {
                new GameFactor(1, 4, 4, 3),
                new GameFactor(3, 4, 4, 4),
                new GameFactor(5, 5, 5, 5),
                new GameFactor(8, 5, 5, 6),
                new GameFactor(12, 5, 6, 7),
            }),
        };
    }

    // Level/Stage control function
    public override void OnCreateLevel(int step, GameFactor factor)
    {
        CreateTiles(factor.i1, factor.i2, factor.i3);
    }

    void OnTileClicked(GameObject tile, bool fruit)
    {
        if (fruit)
        {
            AudioManager.shared().PlayEffect(AudioManager.shared().mTouchAudio);
            AddScore(10);
            // The tile is only hidden, so it takes no more clicks; it stays in mTiles until
            // OnClearLevel destroys it.
            tile.SetActive(false);
            mFruitCount--;
            // No fruit left is the next step, built as LowNumberGameController does.
            if (mFruitCount == 0)
            {
                var seq = DOTween.Sequence();
                seq.AppendInterval(0.3f);
                seq.AppendCallback(() => OnClearLevel());
                seq.AppendInterval(0.3f);
                seq.AppendCallback(() => NextStep(true));
            }
        }
        else
        {
            AudioManager.shared().PlayEffect(AudioManager.shared().mMissAudio);
            StartCoroutine(ChangeBackgroundColor(GameConfig.gWrongBgColor));
            AddScore(-10);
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
        for (int i = 0; i < mTiles.Count; ++i)
        {
            Destroy(mTiles[i]);
        }
        mTiles.Clear();
    }

    void CreateTiles(int cols, int rows, int fruits)
    {
        var rect = (this.transform as RectTransform).rect;
        // Tiles are 30% of the panel width, capped at 140; a 400-wide panel gives 120.
        float size = Mathf.Min(rect.width * 0.3f, 140);

        // Drawing and removing a random flag shuffles them, so exactly that many tiles are fruits.
        List<bool> fruitFlags = new List<bool>();
        for (int i = 0; i < cols * rows; ++i)
        {
            // The first `fruits` flags are true; a 3 by 3 board with 2 fruits starts as 2 true and
            // 7 false.
            fruitFlags.Add(i < fruits);
        }
        mFruitCount = fruits;

        for (int r = 0; r < rows; ++r)
        {
            for (int c = 0; c < cols; ++c)
            {
                int index = Random.Range(0, fruitFlags.Count);
                bool fruit = fruitFlags[index];
                fruitFlags.RemoveAt(index);

                var go = Instantiate(mTilePrefab, GameUtils.GetGridTilePosition(rect, cols, rows, c, r, size), Quaternion.identity, this.transform);
                (go.transform as RectTransform).sizeDelta = new Vector2(size, size);
                Sprite[] sprites = fruit ? mFruitSprites : mOtherSprites;
                go.GetComponent<Image>().sprite = sprites[Random.Range(0, sprites.Length)];
                // go and fruit are declared inside the loop, so each listener keeps its own tile
                // and flag.
                go.GetComponent<Button>().onClick.AddListener(() => OnTileClicked(go, fruit));
                mTiles.Add(go);
            }
        }
    }
}

/*
 * Spawns countdown tiles into empty slots and lets the player tap them down to zero. After
 * OnCreateLevel, GameLoop polls every 0.1s, and while the game is playing, CheckAndCreateTile
 * fills one random empty slot at most every 0.5s. Each tap decrements a tile. Reaching zero starts
 * the tile's delayed removal, which frees its slot for a later spawn, while going past zero
 * triggers the miss path. The loop runs until OnGameStop sets mStop.
 */
using DG.Tweening;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Number five game
/// </summary>
public class NumberFiveGameController : GameController
{
    public GameObject mTilePrefab;
    public GameObject[] mSlots;

    bool mTouchEnabled = false;
    int mLevel = 0;
    /// <summary>
    /// Ends GameLoop once set.
    /// </summary>
    bool mStop = false;

    void Awake()
    {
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
        mStop = true;
    }

    public override void OnGamePause()
    {
    }

    public override void OnGameResume()
    {
    }

    // clear level
    public override void OnClearLevel()
    {
    }

    public override void OnCreateLevel(int step, GameFactor factor)
    {
        StartCoroutine(GameLoop());
    }


    IEnumerator GameLoop()
    {
        float lastCreateTime = Time.time;
        mTouchEnabled = true;
        while (!mStop)
        {
            yield return new WaitForSeconds(0.1f);
            if (IsPlaying())
            {
                // Spawns are paced by elapsed time rather than by loop passes, so a paused game
                // spawns nothing and the first tile comes about 0.5s after the start.
                if (Time.time - lastCreateTime >= 0.5f)
                {
                    lastCreateTime = Time.time;
                    CheckAndCreateTile();
                }
            }
        }
    }

    void CheckAndCreateTile()
    {
        // find empty slot
        var emptySlots = new System.Collections.Generic.List<GameObject>();
        for (int i = 0; i < mSlots.Count(); ++i)
        {
            // A slot counts as empty when it has no child, which becomes true once its tile has
            // been destroyed.
            if (mSlots[i].transform.childCount == 0)
            {
                emptySlots.Add(mSlots[i]);
            }
        }

        if (emptySlots.Count() > 0)
        {
            int index = Random.Range(0, emptySlots.Count());
            GameObject emptySlot = emptySlots[index];

            var tileObj = Instantiate(mTilePrefab, emptySlot.transform);
            var numberTile = tileObj.GetComponent<NumberFiveTile>();
            // Random.Range with int bounds excludes the maximum, so tiles start at 1 to 4 taps.
            numberTile.count = Random.Range(1, 5);
            numberTile.mButton.onClick.AddListener(() => OnTileClicked(numberTile));

            tileObj.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 0.3f, 1, 1f);
        }
    }

    public void OnTileClicked(NumberFiveTile tile)
    {
        // tile.enabled is the tile component's own flag; it is cleared on a miss so the tile
        // ignores further taps.
        if (!mTouchEnabled || !tile.enabled)
            return;

        // A tap past zero reaches -1 and counts as a miss: the tile is frozen, shown at 0 and
        // removed 0.5s later, and input is paused until the flash ends.
        tile.count--;
        if (tile.count == 0)
        {
            // Red marks a finished tile; it is destroyed 0.5s later if its count is still zero.
            tile.bgColor = GameConfig.gRedButtonColor;
            tile.StartCompleteTimer();
        }
        else if (tile.count == -1)
        {
            tile.StartCompleteTimer();
            tile.bgColor = GameConfig.gWrongBgColor;
            tile.enabled = false;
            mTouchEnabled = false;
            AudioManager.shared().PlayEffect(AudioManager.shared().mMissAudio);

            tile.count = 0;
            StartCoroutine(WrongAnswerAsync());
        }
    }

    IEnumerator WrongAnswerAsync()
    {
        var image = GetComponent<Image>();
        // Restores the colour read at the start, not a fixed default.
        var oldColor = image.color;
        image.color = GameConfig.gWrongBgColor;
        yield return new WaitForSeconds(0.1f);
        image.color = oldColor;
        mTouchEnabled = true;
    }

    IEnumerator ChangeBackgroundColorAsync(Color color)
    {
        var image = GetComponent<Image>();
        var oldColor = image.color;
        image.color = color;
        yield return new WaitForSeconds(0.2f);
        image.color = oldColor;
    }
}

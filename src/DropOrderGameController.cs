using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drop order game: blocks fall one after another onto cells of the board; once the last has
/// landed they must be touched in the order they fell.
/// </summary>
public class DropOrderGameController : GameController
{
    public Camera mCamera;
    public GameObject mBoard;
    public GameObject mBlockPrefab;
    bool mTouchEnabled = false;
    Color mBackgroundColor;
    List<DropBlock> mBlocks = new List<DropBlock>();
    /// Order of the block to be touched next.
    int mNextOrder;

    // The camera is set up as MemoryBlockGameController's: one world unit is one view pixel.
    private void Start()
    {
        mBackgroundColor = mCamera.backgroundColor;
        mCamera.enabled = true;
        var size = GameUtils.GetGameViewSize();
        mCamera.orthographic = true;
        mCamera.orthographicSize = size.y * 0.5f;
        mCamera.transform.localPosition = new Vector3(0, 0, -100);
        mCamera.nearClipPlane = 0.3f;
        mCamera.farClipPlane = 1000;
        mCamera.transform.localRotation = Quaternion.identity;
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
        // Each GameFactor row is read here as (step, blocks, board size).
        return new List<LevelGameFactorList>() {
            // easy
            new LevelGameFactorList(1, new GameFactor[] {
                new GameFactor(1, 3, 3),
                new GameFactor(4, 4, 3),
                new GameFactor(8, 5, 4),
                new GameFactor(12, 6, 4),
            }),
            // medium
            new LevelGameFactorList(12, new GameFactor[] {
                new GameFactor(1, 4, 3),
                new GameFactor(4, 5, 4),
                new GameFactor(8, 6, 4),
                new GameFactor(12, 7, 5),
            }),
        };
    }

    // clear level
    public override void OnClearLevel()
    {
        mTouchEnabled = false;
        for (int i = 0; i < mBlocks.Count; i++)
        {
            Destroy(mBlocks[i].gameObject);
        }
        mBlocks.Clear();
    }

    private void Update()
    {
        if (!mTouchEnabled || !IsPlaying())
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = mCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, float.PositiveInfinity))
            {
                DropBlock block = hit.transform.GetComponent<DropBlock>();
                // A block already touched is disabled and takes no more touches.
                if (block && block.enabled)
                {
                    CheckBlock(block);
                }
            }
        }
    }

    void CheckBlock(DropBlock block)
    {
        if (block.order == mNextOrder)
        {
            AudioManager.shared().PlayEffect(AudioManager.shared().mTouchAudio);
            AddScore(10);
            block.color = GameConfig.gGameRedColor;
            block.enabled = false;
            mNextOrder++;
            if (mNextOrder == mBlocks.Count)
            {
                StartCoroutine(GotoNextStepAsync(true));
            }
        }
        else
        {
            AudioManager.shared().PlayEffect(AudioManager.shared().mMissAudio);
            AddScore(-10);
            StartCoroutine(WrongAnswerAsync());
        }
    }

    /// Level/Stage control function
    public override void OnCreateLevel(int step, GameFactor factor)
    {
        mNextOrder = 0;
        int size = factor.i2;
        // Board is built in unit cells and scaled by 130 to get on-screen size.
        mBoard.transform.localScale = new Vector3(130, 130, 130);

        // Distinct cells drawn at random, centred on the board as MemoryBlockBoard does.
        List<Vector3> cells = new List<Vector3>();
        for (int i = 0; i < size * size; ++i)
        {
            cells.Add(new Vector3(i % size - size * 0.5f + 0.5f, i / size - size * 0.5f + 0.5f, 0));
        }
        for (int i = 0; i < factor.i1; ++i)
        {
            int cellIndex = Random.Range(0, cells.Count);
            var go = Instantiate(mBlockPrefab, mBoard.transform);
            DropBlock block = go.GetComponent<DropBlock>();
            block.index = cells[cellIndex];
            block.order = i;
            block.color = GameConfig.gGameBlueColor;
            cells.RemoveAt(cellIndex);
            // Each block waits above the board, out of the way, until its turn to fall.
            go.transform.localPosition = new Vector3(block.index.x, size, 0);
            go.SetActive(false);
            mBlocks.Add(block);
        }

        StartCoroutine(DropBlocksAsync());
    }

    /// <summary>
    /// Blocks fall in their order, 0.6s apart; touches open once the last has landed.
    /// </summary>
    IEnumerator DropBlocksAsync()
    {
        yield return new WaitForSeconds(0.5f);
        foreach (DropBlock block in mBlocks)
        {
            block.gameObject.SetActive(true);
            block.transform.DOMove(mBoard.transform.TransformPoint(block.index), 0.4f).SetEase(Ease.OutQuad);
            yield return new WaitForSeconds(0.6f);
        }
        mTouchEnabled = true;
    }

    IEnumerator WrongAnswerAsync()
    {
        mCamera.backgroundColor = GameConfig.gWrongBgColor;
        yield return new WaitForSeconds(0.2f);
        mCamera.backgroundColor = mBackgroundColor;
    }

    IEnumerator GotoNextStepAsync(bool stepup)
    {
        mTouchEnabled = false;
        yield return new WaitForSeconds(0.3f);
        OnClearLevel();
        yield return new WaitForSeconds(0.3f);
        NextStep(stepup);
    }
}

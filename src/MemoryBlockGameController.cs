/*
 * Runs a memory game on a 3D board viewed by an orthographic camera. OnCreateLevel picks the board
 * size and the number of blocks to remember from the step. It shows the board for a second, hides
 * every block and then enables touch. Update raycasts each click onto a hidden block, and
 * CheckBlockAsync reveals it, then either scores and counts the hit against mRightCount or
 * re-hides the block on a miss. When all targets are found, GotoNextStepAsync disables touch,
 * clears the board and requests the next step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MemoryBlockGameController : GameController
{
    public Camera mCamera;
    public MemoryBlockBoard mBlockBoard;
    /// <summary>
    /// Gates clicks; it is true only between the end of the memorise phase and a level change.
    /// </summary>
    bool mTouchEnabled = false;

    Color mBackgroundColor;

    int mAnswerCount;
    int mRightCount;

    private void Start()
    {
        mBackgroundColor = mCamera.backgroundColor;
        mCamera.enabled = true;
        var size = GameUtils.GetGameViewSize();
        mCamera.orthographic = true;
        // Orthographic size is half the view height, so the camera spans the game view's height in
        // world units.
        mCamera.orthographicSize = size.y * 0.5f;
        mCamera.transform.localPosition = new Vector3(0, 0, -100);
        mCamera.nearClipPlane = 0.3f;
        mCamera.farClipPlane = 1000;
        mCamera.transform.localRotation = Quaternion.identity;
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

    // clear level
    public override void OnClearLevel()
    {
        mTouchEnabled = false;
        mBlockBoard.Clear();
    }

    private void Update()
    {
        if (!mTouchEnabled)
        {
            return;
        }

        if (!IsPlaying())
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = mCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, float.PositiveInfinity))
            {
                MemoryBlock block = hit.transform.GetComponent<MemoryBlock>();
                // A block still shown is being judged or was found already.
                if (block && block.enabled && block.hidden)
                {
                    StartCoroutine(CheckBlockAsync(block));
                }
            }
        }
    }

    IEnumerator CheckBlockAsync(MemoryBlock block)
    {
        // The block is shown before judging, and the 0.1s pause lets the player see its face.
        block.hidden = false;
        yield return new WaitForSeconds(0.1f);

        if (block.memory)
        {
            AddScore(10);
            // Disabling the component makes Update ignore this block for the rest of the level.
            block.enabled = false;
            mAnswerCount++;
            if (mAnswerCount == mRightCount)
            {
                StartCoroutine(GotoNextStepAsync(true));
            }
        }
        else
        {
            AddScore(-10);
            block.hidden = true;
            StartCoroutine(WrongAnswerAsync());
        }
    }

    /// Level/Stage control function
    public override void OnCreateLevel(int step, GameFactor factor)
    {
        // Reset per level. mRightCount is set below from the step; for example, step 4 gives a 4x4
        // board with 6 blocks to find.
        mAnswerCount = 0;

        float ctrlWidth = 130;
        // create board
        if (step <= 1)
        {
            mRightCount = 2;
            mBlockBoard.CreateBlocks(new Vector2(3, 3), mRightCount);
        }
        else if (step <= 3)
        {
            mRightCount = 4;
            mBlockBoard.CreateBlocks(new Vector2(4, 4), mRightCount);
        }
        else if (step <= 5)
        {
            mRightCount = 6;
            mBlockBoard.CreateBlocks(new Vector2(4, 4), mRightCount);
        }
        else if (step <= 10)
        {
            mRightCount = 8;
            mBlockBoard.CreateBlocks(new Vector2(5, 5), mRightCount);
        }
        else
        {
            mRightCount = 10;
            mBlockBoard.CreateBlocks(new Vector2(5, 5), mRightCount);
        }
        mBlockBoard.transform.localScale = new Vector3(ctrlWidth, ctrlWidth, ctrlWidth);

        StartCoroutine(PlayLevelAsync(step));
    }

    IEnumerator PlayLevelAsync(int level)
    {
        yield return new WaitForSeconds(1.0f);
        // Blocks stay visible for 1s to be memorised, and touch opens 0.5s after they are hidden.
        mBlockBoard.hideAll();
        yield return new WaitForSeconds(0.5f);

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
        // Touch is closed first so no clicks land on blocks while the board is cleared.
        mTouchEnabled = false;
        yield return new WaitForSeconds(0.3f);
        OnClearLevel();
        yield return new WaitForSeconds(0.3f);
        NextStep(stepup);
    }

}

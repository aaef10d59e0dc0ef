/*
 * Builds a random pile of colored blocks on a width-by-depth grid, keeps the created blocks in a
 * list, and can destroy them again. CreateBlocks picks a block count, drops each block onto a
 * random column that is not yet full, and creates it from the prefab under the pivot object. It
 * then shifts the pivot to center the pile and starts spinning the board around its Y axis. The
 * blocks property counts blocks actually placed. That can be fewer than requested when no free
 * column is found. Clear destroys every listed block and empties the list.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class BlockBoard : MonoBehaviour {

    public GameObject mBlockContentForPivot;
    public GameObject mBlockPrefab;

    Vector3 mBlockBoardSize;

    /// <summary>
    /// Only blocks that were really created end up in this list, so its Count is the correct answer
    /// to the counting question.
    /// </summary>
    List<Block> mBlocks = new List<Block>();

    public BlockBoard () {
    }

    void Awake() {
    }

    public Vector3 boardSize {
        get {
            return mBlockBoardSize;
        }
    }

    public int blocks {
        get {
            return mBlocks.Count;
        }
    }

    public void Clear() {
        for(int i = 0; i < mBlocks.Count; i++) {
            Destroy(mBlocks[i].gameObject);
        }
        mBlocks.Clear();
    }

    public void CreateBlocks(Vector3 size, int min, int max) {
        // Each cell holds how many blocks are already stacked in that (x, z) column, which is also
        // the y of the next block placed there.
        int[,] board = new int[(int)size.x, (int)size.z];
        int ix, iz;
        ix = iz = 0;

        Color[] colorPool = {
            GameUtils.hexToColor("1ABC9C"),
            GameUtils.hexToColor("2ECC71"),
            GameUtils.hexToColor("3498DB"),
            GameUtils.hexToColor("9B59B6"),
            GameUtils.hexToColor("34495E"),
            GameUtils.hexToColor("F1C40F"),
            GameUtils.hexToColor("E67E22"),
            GameUtils.hexToColor("E74C3C"),
            GameUtils.hexToColor("ECF0F1"),
            GameUtils.hexToColor("95A5A6"),
            GameUtils.hexToColor("16A085"),
            GameUtils.hexToColor("27AE60"),
            GameUtils.hexToColor("2980B9"),
            GameUtils.hexToColor("8E44AD"),
            GameUtils.hexToColor("F39C12"),
            GameUtils.hexToColor("D35400"),
            GameUtils.hexToColor("C0392B"),
            GameUtils.hexToColor("BDC3C7"),
            GameUtils.hexToColor("7F8C8D"),
        };
        mBlockBoardSize = size;

        List<Color> shuffledColors = new List<Color>(colorPool);
        // Shuffles by sorting on a fresh random key per color.
        shuffledColors = shuffledColors.OrderBy(i => Random.value).ToList();

        int totalBlocks = (int)size.x * (int)size.y * (int)size.z;
        // The integer Random.Range excludes its upper bound, so min 12 and max 16 on a 3×3×3 board
        // gives 12 to 15 blocks, capped at 27.
        int count = Mathf.Min(totalBlocks, Random.Range(min, max));

        for (int i=0; i < count; i++)
        {
            int ct = 0;
            // The loop allows up to 31 tries (ct from 0 to 30). When every try hits a full column,
            // ct ends at 31 and this block is skipped.
            int mt = 30;
            do
            {
                ix = Random.Range(0, (int)size.x);
                iz = Random.Range(0, (int)size.z);

                if (board[ix, iz] < (int)size.y)
                {
                    break;
                }

            } while (++ct <= mt);

            if (ct > mt)
            {
                continue;
            }

            // The new block sits on top of its column. Colors cycle through the 19 shuffled
            // entries, indexed by loop count, including skipped iterations.
            Block block = CreateBlock(new Vector3(ix, board[ix, iz], iz), shuffledColors[i % shuffledColors.Count]);
            board[ix, iz]++;
            mBlocks.Add(block);
        }

        // Moves the content back by half the board size on each axis, so the parent's spin turns
        // about the middle of the pile rather than its corner.
        mBlockContentForPivot.transform.localPosition = new Vector3(-size.x * 0.5f, -size.y * 0.5f, -size.z * 0.5f);
        
        // Each loop adds 360 degrees over 5 seconds at constant speed. Incremental looping 1000
        // times keeps the board turning well past any single round.
        transform.DOLocalRotate(new Vector3(0, 360, 0), 5.0f, RotateMode.LocalAxisAdd)
            .SetEase(Ease.Linear)
            .SetLoops(1000, LoopType.Incremental)
            .SetDelay(0.0f);

    }

    Block CreateBlock(Vector3 pos, Color color) {
        // Instantiate with a parent treats pos as a world position, so the local position and
        // rotation are set again below.
        GameObject blockObject = GameObject.Instantiate(mBlockPrefab, pos, Quaternion.identity, mBlockContentForPivot.transform); 

        Block block = blockObject.GetComponent<Block>();
        blockObject.transform.localPosition = pos;
        blockObject.transform.localRotation = Quaternion.identity;

        block.color = color;

        return block;
    }
}

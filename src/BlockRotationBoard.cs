/*
 * Builds a memory puzzle board by filling a grid twice with the same random mix of marked and
 * plain cells. One copy is a small visible grid in the problem layer; the other is a face-hidden
 * grid in the answer layer, which the controller rotates and reveals one block at a time. Clear
 * destroys both sets.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class BlockRotationBoard : MonoBehaviour {
	public GameObject mBlockPrefab;
	public GameObject mProblemLayer;
	public GameObject mAnswerLayer;

	private Vector2 mBlockBoardSize;
	private Animator mAnimator;
	private List<RotationBlock> mBlocks = new List<RotationBlock>();
	private List<RotationBlock> mRotationBlocks = new List<RotationBlock>();

	void Awake()
	{
		mAnimator = GetComponent<Animator> ();

		// The problem copy sits above at half scale and the answer grid sits below, both in the
		// board's local units.
		mProblemLayer.transform.localPosition = new Vector3 (0.0f, 1.8f, 0.0f);
		mProblemLayer.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);

		mAnswerLayer.transform.localPosition = new Vector3(0.0f, -1.5f, 0.0f);
	}

	public Vector2 boardSize { get { return mBlockBoardSize; } }
	public int blocks { get { return mBlocks.Count; } }

	public void Clear()
	{
		for(int i = 0; i < mBlocks.Count; i ++)
		{
			Destroy (mBlocks [i].gameObject);
		}

		for(int i = 0; i < mRotationBlocks.Count; i ++)
		{
			Destroy (mRotationBlocks [i].gameObject);
		}

		mBlocks.Clear ();
		mRotationBlocks.Clear ();
	}

	public void CreateBlocks(Vector2 size, int count)
	{
		int n = (int)(size.x * size.y);
		mBlockBoardSize = size;
		// Builds a pool of count true and n - count false entries. Drawing from it without
		// replacement places exactly count marked cells when count is at most n.
		List<bool> blocks = new List<bool> ();

		for (int i = 0; i < count; i++) {
			blocks.Add (true);
		}

		for(int i = 0; i < n - count; i ++)
		{
			blocks.Add (false);
		}

		mAnswerLayer.transform.localRotation = Quaternion.identity;

		// (-size.x/2.0), (-size.y/2.0)
		Vector3 bpos = new Vector3 (-(size.x ) * 0.5f + 0.5f, -(size.y) * 0.5f + 0.5f, 0.0f);

		// The grid is centered on the layer origin. A 3 by 3 board starts at -1, so its cells sit
		// at -1, 0 and 1; a 2 by 2 board uses -0.5 and 0.5.
		for(int i = 0; i < size.x; i ++)
		{
			for(int j = 0; j < size.y; j ++)
			{
				int index = Random.Range (0, blocks.Count);

				bool memory = blocks [index];
				blocks.RemoveAt (index);

				RotationBlock cloneblock = CreateBlock (new Vector3 (bpos.x + i, bpos.y+j, 0.0f), memory, mProblemLayer.transform);
				// Problem blocks are disabled so the tap handler ignores them.
				cloneblock.enabled = false;
				mBlocks.Add (cloneblock);

				cloneblock = CreateBlock (new Vector3 (bpos.x + i, bpos.y+j, 0.0f), memory, mAnswerLayer.transform);
				cloneblock.SetHidden (true, false, 0.0f);

				mRotationBlocks.Add (cloneblock);
			}
		}
	}

	private RotationBlock CreateBlock(Vector3 pos, bool flag, Transform parent)
	{
		GameObject item = Instantiate (mBlockPrefab, pos, Quaternion.identity, parent);
		RotationBlock blockCtrl = item.GetComponent<RotationBlock> ();
		item.transform.localPosition = pos;
		item.transform.localRotation = Quaternion.identity;

		blockCtrl.memory = flag;
		if (flag) {
			blockCtrl.faceColor = GameUtils.hexToColor ("E74C3C");
		} else {
			// Plain cells show their body color on the face, so only marked cells stand out.
			blockCtrl.faceColor = blockCtrl.color;
		}
		return blockCtrl;
	}

	public void RotateAnswerLayer(int angle, float duration)
	{
		// Adds to the current angle; CreateBlocks resets this layer's rotation, so each level
		// starts unrotated.
		mAnswerLayer.transform.DORotate (new Vector3 (0.0f, 0.0f, angle), duration, RotateMode.LocalAxisAdd).SetEase(Ease.Linear);
	}

	public void HideAll()
	{
		for(int i = 0; i < mRotationBlocks.Count; i ++)
		{
			mRotationBlocks [i].SetHidden (true, true, 0.2f);
		}
	}
}

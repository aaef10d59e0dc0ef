/*
 * Builds a grid of memory blocks as children of this board. A given number of randomly chosen
 * cells become memory cells with a red face, and the rest are plain blue. CreateBlocks fills the
 * grid and records its size, Clear destroys every block, and hideAll sets every block hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class MemoryBlockBoard : MonoBehaviour {
	public GameObject mBlockPrefab;

	private Vector2 mBlockBoardSize;
	private Animator mAnimator;
	private List<MemoryBlock> mBlocks = new List<MemoryBlock> ();

	// Use this for initialization
	void Awake () {
		mAnimator = GetComponent<Animator> ();
	}

	public Vector2 boardSize{
		get { return mBlockBoardSize;}
	}

	public int blocks{
		get { return mBlocks.Count;}
	}

	public void Clear(){
		for (int i = 0; i < mBlocks.Count; i++) {
			Destroy(mBlocks[i].gameObject);
		}

		mBlocks.Clear ();
	}

	public void CreateBlocks(Vector2 size, int count){
		int sum = (int)(size.x * size.y);
		mBlockBoardSize = size;

		List<bool> memoryFlag = new List<bool> ();
		for(int i = 0; i < count; ++i){
			memoryFlag.Add (true);
		}

		// When count is greater than the cell count, no false flags are added and the surplus true
		// flags are never drawn.
		for(int i = 0; i < sum- count; ++i){
			memoryFlag.Add (false);
		}

		// Centers the grid on the board. For example, a 4x3 size gives an offset of (-1.5, -1), so
		// cells run from x -1.5 to 1.5 and from y -1 to 1.
		Vector3 offset = new Vector3(-size.x*0.5f + 0.5f, -size.y*0.5f + 0.5f, 0f);
		for(int i = 0; i < size.x; ++i){
			for(int j = 0; j < size.y; ++j){
				// Draws a flag and removes it for each cell, so each flag is used at most once.
				int index = Random.Range(0, memoryFlag.Count);
				bool flag = memoryFlag[index];
				memoryFlag.RemoveAt(index);

				MemoryBlock memoryBlock = CreateBlock(new Vector3(offset.x+i, offset.y+j, 0f), flag);
				mBlocks.Add(memoryBlock);
			}
		}
	}

	private MemoryBlock CreateBlock(Vector3 pos, bool flag){
		var go = Instantiate(mBlockPrefab, pos, Quaternion.identity, transform);
		MemoryBlock memoryBlock = go.GetComponent<MemoryBlock> ();
		// Sets the position again in local space, because Instantiate treated pos as a world
		// position.
		go.transform.localPosition = pos;
		go.transform.localRotation = Quaternion.identity;
		memoryBlock.color = GameConfig.gGameBlueColor;
		memoryBlock.memory = flag;
		if (flag) {
			memoryBlock.faceColor = GameConfig.gGameRedColor;
		}else{
			memoryBlock.faceColor = memoryBlock.color;
		}
		return memoryBlock;
	}

	public void hideAll(){
		for (int i =0; i < mBlocks.Count; ++i) {
			mBlocks[i].hidden = true;
		}
	}
}

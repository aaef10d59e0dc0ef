/*
 * A spawned block that shows its type as a color and destroys itself once it falls far enough
 * behind its target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemBlock : MonoBehaviour {
	public GameObject mTargetObject;

	private int mBlockType;
	private Renderer mRenderer;
	private float mDeadline = -5.0f;
	private bool mStop = false;

	void Awake()
	{
		mRenderer = GetComponent<Renderer> ();
	}

	public float zDeadline
	{
		get { return mDeadline; }
		set { mDeadline = value; }
	}

	public int blockType
	{
		get{ return mBlockType; }

		set { 
			mBlockType = value;
			mRenderer.material.color = BlockRaceGameController.blockcolors [value];
		}
	}

	void Start()
	{
		StartCoroutine (CheckDeadLine ());
	}

	private IEnumerator CheckDeadLine()
	{
		while (!mStop) {
			yield return new WaitForSeconds (0.3f);

			// Checked every 0.3 s. With a deadline of -3 and the target at z 20, a block at z 17
			// or less is destroyed.
			if (transform.position.z - mTargetObject.transform.position.z <= mDeadline) {
				Destroy (gameObject);
			}

		}
	}
}

/*
 * A board cell that shows or hides its colored face by turning a quarter turn about its y axis.
 * The memory flag marks whether the cell is one to find.
 */
using UnityEngine;
using DG.Tweening;

public class RotationBlock : MonoBehaviour {
	private Vector3 mIndex;

	private Renderer mFaceRenderer;
	private Renderer mRenderer;
	private GameObject mColorFace;

	private bool mHidden = false;
	private bool mMemory = false;

	void Awake()
	{
		mColorFace = transform.Find ("ColorFace").gameObject;
		mFaceRenderer = mColorFace.GetComponent<Renderer> ();
		mRenderer = GetComponent<Renderer> ();
	}

	public void SetHidden(bool flag, bool animation, float duration)
	{
		// Without animation, the face is toggled now and the tween runs with zero duration. With
		// animation, the face changes only when the turn completes.
		if (!animation) {
			duration = 0.0f;
			mColorFace.SetActive (!flag);
		}

		// Hiding adds +90 and showing adds -90, so calls must alternate to return the block to its
		// starting orientation.
		if (flag) {
			transform.DORotate (new Vector3 (0.0f, 90.0f, 0.0f), duration, RotateMode.LocalAxisAdd).OnComplete (() => {
				mHidden = flag;
				mColorFace.SetActive (!flag);
			});
		} else {
			transform.DORotate (new Vector3 (0.0f, -90.0f, 0.0f), duration, RotateMode.LocalAxisAdd).OnComplete (() => {
				mHidden = flag;
				mColorFace.SetActive (!flag);
			});
		}
	}

	public bool memory { 
		get { return mMemory; } 
		set { mMemory = value; } 
	}
	public Vector3 index { 
		get { return mIndex; } 
		set { mIndex = value; }
	}

	public Color color { 
		get { return mRenderer.material.color; } 
		set { mRenderer.material.color = value; } 
	}

	public Color faceColor { 
		get { return mFaceRenderer.material.color; } 
		set { mFaceRenderer.material.color = value; } 
	}
}

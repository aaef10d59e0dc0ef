/*
 * Wraps a button tile so callers set its number, colors and clickability through properties. Awake
 * must run first, because every property reads the button, image or child text that Awake caches.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnswerTile : MonoBehaviour {
	public Button mButton;

	private int mNumber;
	private Text mNumberText;
	private Image mBgImage;
	// Use this for initialization
	void Awake () {
		mButton = GetComponent<Button> ();
		mBgImage = GetComponent<Image> ();
		mNumberText = GetComponentInChildren<Text> ();
	}

	public bool enabled
	{
		get{ return mButton.enabled; }
		set{ mButton.enabled = value; }
	}

	public int number
	{
		get { return mNumber; }
		// Stores the value and updates the shown text together, so the two always match.
		set { mNumber = value; mNumberText.text = value.ToString (); }
	}

	public Color bgColor
	{
		get { return mBgImage.color; }
		set { mBgImage.color = value; }
	}

	public Color numberColor
	{
		get { return mNumberText.color; }
		set { mNumberText.color = value; }
	}
}

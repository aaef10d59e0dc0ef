/*
 * Shows an integer in the Text found on this object or its children in Awake, and rewrites the
 * text each time the number is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumberTile : MonoBehaviour {
	private Text mText;
	private int mNumber;

	void Awake() {
		mText = GetComponentInChildren<Text> ();
	}

	public int number {
		get {
			return mNumber;
		}
		set {
			mNumber = value;
			mText.text = mNumber.ToString ();
		}
	}
}

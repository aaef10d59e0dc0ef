/*
 * Keeps a tile's integer number and reads or writes the color of the Image on the same object.
 * That Image is cached in Awake, so bgColor works only after Awake has run.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorTile : MonoBehaviour {
	Image mBgImage;

	bool mSelected;
	int mNumber;

	void Awake() {
		mBgImage = GetComponent<Image> ();
	}

	public int number {
		get {
			return mNumber;
		}
		set {
			mNumber = value;
		}
	}

	public Color bgColor {
		get {
			return mBgImage.color;
		}
		set {
			mBgImage.color = value;
		}
	}
}

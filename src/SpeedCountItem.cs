using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One scattered shape of the speed count board; the controller sets its shape and sprite.
/// </summary>
public class SpeedCountItem : MonoBehaviour {

	public float mForceScale = 1;
	int mShape;
	Image mImage;

	void Awake() {
		mImage = GetComponent<Image> ();
	}

	public int shape {
		get { return mShape; }
		set { mShape = value; }
	}

	public Image image {
		get { return mImage; }
	}
}

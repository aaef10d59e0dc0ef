using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One cell of the fit board: number is the piece that covers it (0 when free), and a highlighted
/// cell is one the held piece would cover.
/// </summary>
public class EmptyBlock : MonoBehaviour {

    public Color mNormalColor = GameConfig.gGreyBgColor;
    public Color mHighlightedColor = GameConfig.gGameYellowColor;

    int mNumber;
    bool mIsHighlighted;
    Image mImage;

    void Awake() {
        mImage = GetComponent<Image>();
    }

    public int number {
        get { return mNumber; }
        set { mNumber = value; }
    }

    public bool isHighlighted {
        get { return mIsHighlighted; }
        set {
            mIsHighlighted = value;
            mImage.color = mIsHighlighted ? mHighlightedColor : mNormalColor;
        }
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One cell of a FitBlockGroup, coloured by the number of its piece.
/// </summary>
public class FitBlock : MonoBehaviour {

    static Color[] sColors = {
        GameConfig.gGameRedColor, GameConfig.gGameBlueColor, GameConfig.gGameGreenColor,
        GameConfig.gGameYellowColor, GameUtils.hexToColor("9B59B6FF"),
    };

    int mNumber;
    Image mImage;

    void Awake() {
        mImage = GetComponent<Image>();
    }

    public int number {
        get { return mNumber; }
        set {
            mNumber = value;
            // Numbers start at 1; more pieces than colours reuse them in turn.
            mImage.color = sColors[(mNumber - 1) % sColors.Length];
        }
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A number tile of the arithmetic game
/// </summary>
public class ArithmeticTile : MonoBehaviour
{
    private Text mText;

    private void Awake()
    {
        // The text is looked up in Awake, so setting text before Awake runs fails.
        mText = GetComponentInChildren<Text>();
    }

    public string text
    {
        get { return mText.text; }
        set
        {
            mText.text = value;
        }
    }
}

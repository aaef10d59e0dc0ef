/*
 * A numbered button tile whose value, colours and clickability are set by the controller that owns
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tile : MonoBehaviour
{
    int mNumber;
    Text mNumberText;
    Image mBgImage;
    Button mButton;

    private void Awake()
    {
        mButton = GetComponent<Button>();
        mBgImage = GetComponent<Image>();
        mNumberText = GetComponentInChildren<Text>();
    }

    /// <summary>
    /// Hides MonoBehaviour.enabled and toggles the Button instead, so a disabled tile stops taking
    /// clicks while this component stays active.
    /// </summary>
    public new bool enabled
    {
        get { return mButton.enabled; }
        set { mButton.enabled = value; }
    }

    public int number
    {
        get { return mNumber; }
        set
        {
            mNumber = value;
            mNumberText.text = value.ToString();
        }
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

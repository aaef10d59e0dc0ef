/*
 * Shows a number tile that can be selected, moved back to a stored position and popped in with a
 * delayed scale animation. The background colour comes from the selection flag, and setting the
 * number to zero recolours both the background and the text.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ArrangeNumber : MonoBehaviour
{
    public GameObject mTouchedPanel;
    public Color mSelectedColor = Color.red;
    public Color mNormalColor = Color.yellow;

    int mNumber;
    /// <summary>
    /// Grid index for the tile, set from outside and only stored here.
    /// </summary>
    Vector2 mIndex = Vector2.one;
    Text mText;
    Image mBgImage;
    bool mSelected;

    Vector3 mOriginalPosition = new Vector3();

    private void Awake()
    {
        mBgImage = GetComponent<Image>();
        mText = GetComponentInChildren<Text>();

        UpdateUI();
    }

    public void ShowAnimation(float delay)
    {
        // Starts almost invisible and grows to full size after the delay, with a slight OutBack
        // overshoot.
        transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
        transform.DOScale(new Vector3(1, 1, 1), 0.3f).SetDelay(delay).SetEase(Ease.OutBack);
    }

    public void UpdateUI()
    {
        // Repaints the background from mSelected and overrides any colour set earlier through
        // bgColor.
        mBgImage.color = mSelected ? mSelectedColor : mNormalColor;
    }

    /** Original Position  */
    public Vector3 originalPosition
    {
        get { return mOriginalPosition; }
        set { mOriginalPosition = value; }
    }

    public Vector2 index
    {
        get { return mIndex; }
        set { mIndex = value;}
    }

    public void returnToOriginal()
    {
        // Moves in world space over 0.15 s; originalPosition stays the zero vector unless it is
        // assigned first.
        transform.DOMove(originalPosition, 0.15f).SetEase(Ease.Linear);
    }

    public int number
    {
        get { return mNumber; }
        set {
            mNumber = value;

            mText.text = mNumber.ToString();

            // Only zero changes the colours; other values keep whatever colours are current.
            if (mNumber == 0)
            {
                bgColor = GameUtils.hexToColor("00000000");
                fgColor = GameUtils.hexToColor("00000000");
            }
        }
    }

    public Color bgColor
    {
        get { return mBgImage.color; }
        set { mBgImage.color = value; }
    }

    public Color fgColor
    {
        get { return mText.color; }
        set { mText.color = value; }
    }
}

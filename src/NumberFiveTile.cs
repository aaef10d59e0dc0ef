/*
 * A tappable tile showing a remaining count, with a restartable timer that destroys it half a
 * second after it reaches zero.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class NumberFiveTile : MonoBehaviour
{
    public Button mButton;
    int mCount;
    Text mText;
    Image mBgImage;
    Coroutine mCompleteCheckCoroutine;


    private void Awake()
    {
        mButton = GetComponent<Button>();
        mBgImage = GetComponent<Image>();
        mText = GetComponentInChildren<Text>();
    }

    public int count
    {
        get { return mCount; }
        set
        {
            mCount = value;
            // Every assignment also rewrites the label text.
            mText.text = value.ToString();
        }
    }

    public Color bgColor
    {
        set { mBgImage.color = value; }
        get { return mBgImage.color; }
    }

    public Color fgColor
    {
        set { mText.color = value; }
        get { return mText.color; }
    }

    /// <summary>
    /// Stops any pending removal.
    /// </summary>
    public void StopCheckComplete()
    {
        if (mCompleteCheckCoroutine != null)
        {
            StopCoroutine(mCompleteCheckCoroutine);
        }
    }

    public void StartCompleteTimer()
    {
        // Stopping the previous coroutine first means only the latest call's 0.5s wait can destroy
        // the tile.
        StopCheckComplete();
        mCompleteCheckCoroutine = StartCoroutine(CheckComplete());
    }

    IEnumerator CheckComplete()
    {
        yield return new WaitForSeconds(0.5f);
        // Rechecked after the wait, so a tile whose count has moved away from zero survives.
        if (count == 0)
        {
            Destroy(gameObject);
        }
    }
}

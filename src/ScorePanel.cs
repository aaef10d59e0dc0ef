using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a score, a brain score and a rate as text. Setting any of the three values rewrites all
/// three labels at once.
/// </summary>
public class ScorePanel : MonoBehaviour 
{

	public Text mScoreText;
	public Text mBrainScoreText;
	public Text mBrainRateText;

	private int mScore = 0;
	private int mBrainScore = 0;
	private float mBrainRate = 0.0f;

    private string mScorePrefix;

	public int score
    { 
		get { return mScore; }			
        set {
            mScore = value;

            UpdateUI();
		}
	}

	public int brainScore
	{ 
		get { return mBrainScore; }	
		set {
            mBrainScore = value;

            UpdateUI();

            }
	}

	public float brainRate
	{
		get { return mBrainRate; }
		set
		{
            mBrainRate = value;
            UpdateUI();
        }
    }

    /// <summary>
    /// The prefix is only stored here; it appears the next time score, brainScore or brainRate is
    /// set.
    /// </summary>
    public string scorePrefix
    {
        get { return mScorePrefix; }
        set
        {
            mScorePrefix = value;
        }
    }

    void UpdateUI()
    {
        mScoreText.text = mScorePrefix + mScore;
        mBrainScoreText.text = "BQ " + mBrainScore;
        // A rate of 12.5 renders as "RATE 12.5 %".
        mBrainRateText.text = "RATE " + mBrainRate + " %";
    }
}

/*
 * Shows elapsed time on a slider, remaining whole seconds and the score as text, and toggles the
 * pause button. PlayPage drives it each frame during play.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDDisplay : MonoBehaviour {

    public Slider mTimeSlider;
    public Text mScoreText;
    public Text mTimeText;
    public Button mPauseButton;

    protected int mScore = 0;
    protected PlayPage mPlayPage;

    public HUDDisplay () {
    }

    void Awake() {
    }

    public PlayPage playPage {
        set {
            mPlayPage = value;
        }
        get {
            return mPlayPage;
        }
    }

    public float maxTime {
        set {
            // Also resets minValue to 0. Setting this before time makes the remaining-time text
            // use the new maximum.
            mTimeSlider.maxValue = value;
            mTimeSlider.minValue = 0;
        }
        get {
            return mTimeSlider.maxValue;
        }
    }

    public float time {
        set {
            mTimeSlider.value = value;
            // Remaining time is rounded up, so a maximum of 60 at time 12.3 shows 48.
            mTimeText.text = "" + (int) Mathf.Ceil((mTimeSlider.maxValue - value));
        }
        get {
            return mTimeSlider.value;
        }
    }

    public float remainTime {
        get {
            // Derived from the slider, so it reflects the slider's own value range rather than a
            // separate counter.
            return mTimeSlider.maxValue - mTimeSlider.value;
        }
    }

    public bool enablePause {
        set {
            mPauseButton.gameObject.SetActive(value);
        }
        get {
            return mPauseButton.gameObject.activeSelf;
        }
    }

    public int score {
        set {
            mScore = value;
            // The label is rebuilt on every assignment, including each AddScore.
            mScoreText.text = GameString.getString("TEXT_SCORE") + " " + mScore;
        }
        get {
            return mScore;
        }
    }
}

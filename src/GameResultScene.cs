/*
 * Runs the result screen shown after a game. It reports scores to the leaderboard, fills in the
 * score panel, animates the level-point bar and the counting final score, and then shows the
 * buttons and any new-high or level-up feedback. Control passes from ShowResult through the
 * panel's scale tween to OnScorePanelPopuped, which sets the animation state that Update reads
 * each frame. Update ends in OnAnimationEnd, or OnScorePanelPopuped calls it directly for a zero
 * score. The current game's level and points change here, when the panel appears.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameResultScene : BaseScene 
{
    public GameObject mResultPanel;

    public Text mTitleText;
    public Image mExitButtonImage;

    public Button mReplayButton;
    public Button mNextButton;
    public Button mRankButton;

    public GameObject mScorePanelBox;   // score result image
    public GameObject mButtonPanel;

    public GameObject mNewHighImage;
    public Text mGameScoreValue;
    public Text mBonusScoreValue;
    public Text mFinalScoreValue;
    public Text mHighScoreValue;

    public Slider mLevelUpPointSlider;
    public GameObject mLevelPanel;
    public Text mLevelText;
    public LevelUpPopup mLevelUpPopup;

    private Color mGameColor;
    private bool mScoreAnimation;
    /// <summary>
    /// These are the bar fractions before and after this game's score, both kept in 0..1 for the
    /// slider.
    /// </summary>
    private float mCurrentPointProgress;
    private float mTargetPointProgress;
    private float mTargetScores;
    private float mScoreAnimationDurationTime;
    private float mScoreAnimationTime;
    private bool mLevelUp;
    private int mTargetLevel;
    
    // Use this for initialization
    void Start () 
    {
        ShowResult();
    }

    public Color color {
        get{ return mGameColor; }
        set
        {
            mGameColor = value;
            mScorePanelBox.GetComponent<Image>().color = mGameColor;
            mReplayButton.GetComponent<Image>().color = mGameColor;
            mNextButton.GetComponent<Image>().color = mGameColor;
            mExitButtonImage.color = mGameColor;
            mRankButton.GetComponent<Image>().color = mGameColor;
            mTitleText.color = mGameColor;
        }
    }

    public void ShowResult()
    {
        AudioManager.shared().PlayEffect(AudioManager.shared().mEndAudio);
        // The brain score sent below is the stored best, which SetGameResult has already updated
        // for this game before loading this scene.
        BrainGame game = GameSession.shared().currentGame;
        
        // send score to gamecenter
        SocialManager.SendScore(game.mLeaderboardID, game.mFinalScore, null);
        // send brainscore to gamecenter
        SocialManager.SendScore(SocialManager.mBrainScoreLeaderboard, GameRecordManager.shared().GetHighBrainScore().brainscore, null);

        color = GameUtils.hexToColor(game.mGameColor);
        mResultPanel.SetActive(true);
        mLevelUpPopup.gameObject.SetActive(false);
        mScorePanelBox.SetActive(false);
        mButtonPanel.SetActive(false);
        mNewHighImage.gameObject.SetActive(false);
        mLevelUpPointSlider.gameObject.SetActive(false);
        mLevelPanel.gameObject.SetActive(false);
        mGameScoreValue.text = game.mGameScore.ToString();
        mBonusScoreValue.text = "+" + game.mLevelBonusRate + "%";
        mFinalScoreValue.text = game.mFinalScore.ToString();
        mHighScoreValue.text = game.highscore.ToString();
        mLevelText.text = "<size=22>LV</size>\n" + game.gamelevel.ToString();
        // Starts nearly invisible so the OutBack tween grows it, with a small overshoot, to full
        // size after a 0.3 s delay; its completion starts the point animation.
        mScorePanelBox.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
        mScorePanelBox.SetActive(true);
        mScorePanelBox.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack).SetDelay(0.3f).OnComplete(
            delegate
            {
                OnScorePanelPopuped();
            });
        ShowAnimation();
    }

    public void OnScorePanelPopuped()
    {
        BrainGame game = GameSession.shared().currentGame;

        mCurrentPointProgress = 0;
        // A next-level requirement of zero or less leaves the bar full and skips any point or
        // level change.
        if (game.GetNextLevelUpPoints() > 0)
        {
            // current progress
            mCurrentPointProgress = (float)game.gamepoints / (float)game.GetNextLevelUpPoints();
            mCurrentPointProgress = Mathf.Min(1, mCurrentPointProgress);    
        }
        else
        {
            mCurrentPointProgress = 1;
        }
        // The starting value is measured before this game's score is added; for example, 400 of
        // 1000 points gives 0.4.
        mLevelUpPointSlider.value = mCurrentPointProgress;

        mLevelUpPointSlider.gameObject.SetActive(true);
        mLevelPanel.gameObject.SetActive(true);

        if (game.GetNextLevelUpPoints() > 0)
        {
            // target progress
            game.gamepoints += game.mFinalScore;
            // Continuing the example, a final score of 300 gives 700 points and a target of 0.7. A
            // score of 600 or more reaches 1, which raises the level and resets points to 0,
            // dropping any surplus.
            float progress = (float)game.gamepoints / (float)game.GetNextLevelUpPoints();
            progress = Mathf.Min(1, progress);
            if (progress >= 1)
            {
                game.gamelevel++;
                game.gamepoints = 0;
                mLevelUp = true;
                mTargetLevel = game.gamelevel;
            }
            mTargetPointProgress = progress;
        }
        else
        {
            mLevelUp = false;
            mTargetPointProgress = 1f;
        }
        

        // prepare target score
        if (game.mFinalScore > 0)
        {
        // prepare animation
        mScoreAnimation = true;
        mScoreAnimationDurationTime = 1.5f;
        mScoreAnimationTime = 0;
        mTargetScores = game.mFinalScore;
        }
        else
        {
            // A zero score has nothing to count up, so the end step runs at once and the slider
            // keeps its starting value.
            OnAnimationEnd();
        }
    }

    void Update()
    {
        if (!mScoreAnimation)
        {
            return;
        }
        
        mScoreAnimationTime += Time.deltaTime;
        
        // Progress is linear over 1.5 s. At 0.75 s current is 0.5, so in the example the slider
        // reads 0.55 and the score shows 150 of 300.
        float current = mScoreAnimationTime / mScoreAnimationDurationTime;
        current = Mathf.Min(1, current);
        
        float value = (1 - current) * mCurrentPointProgress + current * mTargetPointProgress;
        mLevelUpPointSlider.value = value;
        
        int nvalue = (int)(current * mTargetScores);
        mFinalScoreValue.text = nvalue.ToString();
        
        // Restarts the touch sound whenever it stops, giving a repeated tick while the numbers
        // count.
        if (!AudioManager.shared().IsPlaying(AudioManager.shared().mTouchAudio))
        {
            AudioManager.shared().PlayEffect(AudioManager.shared().mTouchAudio);   
        }

        if (current >= 1)
        {
            // Cleared before OnAnimationEnd so that call happens once and later frames return
            // early.
            mScoreAnimation = false;
            OnAnimationEnd();
        }
    }

    public void OnAnimationEnd()
    {
        BrainGame game = GameSession.shared().currentGame;
        if (game.mIsNewHighScore)
        {
            // Reset so the badge is not shown again for the same result.
            game.mIsNewHighScore = false;
            
            Sequence seq = DOTween.Sequence();
            seq.AppendCallback(()=>
            {
                mNewHighImage.gameObject.SetActive(true);
                // Pulses between normal size and 1.3 times, 0.3 s per half cycle, for 100 half
                // cycles.
                mNewHighImage.transform.DOScale(new Vector3(1.3f, 1.3f, 1.3f), 0.3f).SetLoops(100,LoopType.Yoyo);
            });
        }

        if (mLevelUp)
        {
            // The result panel stays hidden while the popup is open, and OnCloseLevelUpPopup shows
            // it again.
            mResultPanel.SetActive(false);
            
            mLevelText.text = "<size=22>LV</size>\n" + mTargetLevel.ToString();
            mButtonPanel.SetActive(true);
            mLevelUpPopup.Show(mTargetLevel, OnCloseLevelUpPopup);
        }
        else
        {
            mButtonPanel.SetActive(true);
        }
    }

    public void OnCloseLevelUpPopup()
    {
        mResultPanel.SetActive(true);
    }

    public void OnRanking()
    {
        AudioManager.shared().PlayEffect(AudioManager.shared().mMenuAudio);
        
        BrainGame game = GameSession.shared().currentGame;
        SocialManager.ShowLeaderboardUI(game.mLeaderboardID);
    }

    public void OnExitButton()
    {
        AudioManager.shared().PlayEffect(AudioManager.shared().mMenuAudio);
        HideAnimation(()=>{
           // Each navigation button unloads this scene after the hide animation; exit re-shows the
           // scene that started the session.
           SceneManager.UnloadSceneAsync("GameResultScene");
            GameSession.shared().GotoMain();
        }, 0.2f);
    }

    public void OnReplay()
    {
        AudioManager.shared().PlayEffect(AudioManager.shared().mMenuAudio);
        HideAnimation(()=>{
            SceneManager.UnloadSceneAsync("GameResultScene");
            // Replays the same current game; LoadGame can load it because SetGameResult already
            // unloaded it.
            GameSession.shared().PlayGame();    
        }, 0.2f);
    }

    public void OnNextGame()
    {
        AudioManager.shared().PlayEffect(AudioManager.shared().mMenuAudio);
        HideAnimation(()=>{
            SceneManager.UnloadSceneAsync("GameResultScene");
            BrainGame game = BrainGame.shared().GetRandomGame();
            // Uses the one-argument overload, so the random game keeps the session's earlier
            // return scene.
            GameSession.shared().StartGameList(game.mGameID);
        }, 0.2f);
    }
}

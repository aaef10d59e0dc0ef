/*
 * Shows the player's best brain score and a chart of its six component scores, filled in once the
 * scene's show animation ends. The buttons play the menu sound and then either leave through a
 * hide animation to the title or records scene, or open the brain score leaderboard directly.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Analytics;

public class PlayerScene : BaseScene 
{
    public BrainElementBox mBrainElementBox;
    public Text mBrainScoreText;

    void Start () {
   
    }

    /// <summary>
    /// Clears the new-record flag, then scales each component so that the largest becomes 100. For
    /// example, memory 50 with a largest component of 200 gives (int)(50 / 200 * 100f) = 25; the
    /// int cast truncates any fraction.
    /// </summary>
    public void UpdateUI()
    {
        GameRecordManager.shared().IsNewBrainScore = false;
        BrainScoreRecord score = GameRecordManager.shared().GetHighBrainScore();
        mBrainScoreText.text = GameUtils.ToScoreFormat(score.brainscore);

        float max = Mathf.Max(score.memory , score.calculation );
        max = Mathf.Max(max, score.solving);
        max = Mathf.Max(max, score.judgment);
        max = Mathf.Max(max, score.perception);
        max = Mathf.Max(max, score.concentration);
        // A floor of 1 keeps the division finite when every component is 0, and in that case every
        // bar comes out as 0.
        max = Mathf.Max(1, max);

        BrainElement el= new BrainElement();
        el.memory = (int)(score.memory / max * 100f);
        el.calculation = (int)(score.calculation / max * 100f);
        el.concentration = (int)(score.concentration / max * 100f);
        el.judgment = (int)(score.judgment / max * 100f);
        el.solving = (int)(score.solving / max * 100f);
        el.perception = (int)(score.perception / max * 100f);
        mBrainElementBox.element = el;
    }

    protected override void OnShowAnimationEnd()
    {
        UpdateUI();
    }

    public void OnClose()
    {
        AudioManager.shared().PlayEffect(AudioManager.shared().mMenuAudio);
        HideAnimation(() =>
        {
            GameManager.instance.GotoTitle();
        }, 0.2f);
    }

    public void OnViewRecords()
    {
        AudioManager.shared().PlayEffect(AudioManager.shared().mMenuAudio);
        HideAnimation(() =>
        {
            GameManager.instance.GotoRecordScene();
        }, 0.2f);
    }

    public void OnRanking()
    {
        AudioManager.shared().PlayEffect(AudioManager.shared().mMenuAudio);
        SocialManager.ShowLeaderboardUI(SocialManager.mBrainScoreLeaderboard);
    }
}

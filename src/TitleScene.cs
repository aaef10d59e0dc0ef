/*
 * Main menu scene. After its show animation ends, it may ask for a review, then recalculates the
 * brain score and refreshes every game box and the player box. Menu buttons play the menu sound,
 * then either leave through HideAnimation to another scene or a game session, or open the
 * leaderboards, the review page or a social page directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

using DG.Tweening;

public class TitleScene : BaseScene {

    public Button mPlayChallengeButton;
    public PlayerBox mPlayerBox;
    public GameObject mGameListPanel;

    // Use this for initialization
    void Awake () {

    }

	// Use this for initialization
	void Start () 
	{
        float width = ((RectTransform)transform).rect.width;
        width *= GameManager.instance.scaleFactor;

        ShowAnimation();
    }

    // Update is called once per frame
    void Update()
    {
        // Releasing Escape quits the application.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    protected override void OnShowAnimationEnd()
    {
        base.OnShowAnimationEnd();
        CheckReviewAlarm();
        RefreshUI();
    }

    public void RefreshUI()
    {
        // The brain score is recalculated and saved before the boxes redraw, so they read the
        // current value. Children without a BrainGameBox are skipped.
        GameSession.shared().CalAndSaveBrainScore();
        foreach (Transform child in mGameListPanel.transform)
        {
            BrainGameBox box = child.GetComponent<BrainGameBox>();
            if (box != null)
                box.UpdateUI();
        }

        mPlayerBox.UpdateUI();
    }

    public void OnPlayerLevel()
    {
        AudioManager.shared().PlayEffect(AudioManager.shared().mMenuAudio);
        HideAnimation(() =>
        {
            GameManager.instance.GotoPlayerScene();
		}, 0.2f);
    }

	public void OnCommingSoon()
	{
        AudioManager.shared().PlayEffect(AudioManager.shared().mMenuAudio);
    }

    public void OnOptions()
    {
        AudioManager.shared().PlayEffect(AudioManager.shared().mMenuAudio);
        HideAnimation(() =>
        {
            GameManager.instance.GotoOption();
        }, 0.2f);
    }

    public void OnRanking()
    {
        AudioManager.shared().PlayEffect(AudioManager.shared().mMenuAudio);
        string eventName = "Menu";
        var eventAttrib = new Dictionary<string, object>();
        eventAttrib.Add("menu", "ranking");
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, eventAttrib);

        LogManager.log("> Touch onranking.");

        // When signed out, the leaderboard opens only after a successful login. A failed login, or
        // one already in progress, shows nothing.
        if (!SocialManager.IsAuth())
            SocialManager.Login((bool success , string error) => {
                if(success)
                    SocialManager.ShowLeaderboardUI();
            });
        else
            SocialManager.ShowLeaderboardUI();
    }

    public void OnGameDifficulty()
    {
        AudioManager.shared().PlayEffect(AudioManager.shared().mMenuAudio);
        HideAnimation(() =>
        {
            GameManager.instance.GotoDifficulty();
        }, 0.2f);
    }

    public void OnPlayGame(string gamename)
    {
        AudioManager.shared().PlayEffect(AudioManager.shared().mMenuAudio);

        // The session starts inside the hide callback, with gamename passed on as the game ID.
        HideAnimation(() => {
            GameSession.shared().StartGameList(this, gamename);
        }, 0.2f);
    }

    public void OnPlayChallenge()
    {
        AudioManager.shared().PlayEffect(AudioManager.shared().mMenuAudio);

        HideAnimation(() =>
        {
            // Picks a random game and starts a session with its mGameID, the same path that
            // OnPlayGame takes for a named game.
            BrainGame game = BrainGame.shared().GetRandomGame();
            GameSession.shared().StartGameList(this, game.mGameID);
        }, 0.2f);
    }

    public void CheckReviewAlarm()
    {
        if (GameManager.instance.gameData != null)
        {
            // Prompts only when gameData exists, the alert isn't disabled and
            // playCountAfterReviewAlert has reached GameConfig.mReviewAlertCount.
            if (GameManager.instance.gameData.disableReviewAlert == false && GameManager.instance.gameData.playCountAfterReviewAlert >= GameConfig.mReviewAlertCount)
            {
                Popup.Create(this.gameObject.transform, GameString.getString("REVIEW_MESSAGE"),
                                     Popup.PopupType.YesNoPopup, (int result) =>
                                     {
                                         // 0 is the Yes button's code from Popup.OnOK; any other
                                         // code just closes the popup.
                                         if (result == 0)
                                         {
                                             GameManager.instance.GotoReview();
                                         }
                                         else
                                         {

                                         }
                                         // Either answer disables the alert and saves it, so this
                                         // check stays silent afterwards while the flag stays set.
                                         GameManager.instance.gameData.disableReviewAlert = true;
                                         GameManager.instance.gameData.Save();
                                     });
            }
        }
    }

    public void OnReviewButton()
    {
        AudioManager.shared().PlayEffect(AudioManager.shared().mMenuAudio);
        GameManager.instance.GotoReview();
    }

    public void OnFacebookButton()
    {
        AudioManager.shared().PlayEffect(AudioManager.shared().mMenuAudio);
        // Logs a Menu analytics event, then opens the page through the native app's link when its
        // package is installed, and through the web link otherwise.
        string eventName = "Menu";
        var eventAttrib = new Dictionary<string, object>();
        eventAttrib.Add("menu", "facebook");
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, eventAttrib);

        // open app
        if (GameUtils.CheckPackageIsExist("com.facebook.katana"))
        {
            Application.OpenURL("fb://page/100000000000001");
        }
        else
        {
            Application.OpenURL("https://www.facebook.com/100000000000001");
        }
    }

    /// <summary>
    /// Set by OnApplicationPause and read by OpenFacebookPageForIOS to tell whether opening the app
    /// link left the application.
    /// </summary>
    bool mApplicationPaused;

    IEnumerator OpenFacebookPageForIOS()
    {
        /*
         Try to open facebook app for ios wthout confirm(facebook app only)
            if facebook app is not installed - webview apge will be opened
            if facebook app is installed - fb://page url is work but little bit slow
         */
        Application.OpenURL("fb://profile/100000000000001");
        // The one-second wait gives the app link time to switch away; if no pause was seen by
        // then, the web page opens instead.
        yield return new WaitForSeconds(1);

        // A seen pause is consumed here, so the next attempt starts clear.
        if (mApplicationPaused)
            mApplicationPaused = false;
        else
            Application.OpenURL("https://www.facebook.com/100000000000001");
    }

    private void OnApplicationPause(bool status)
    {
        // Set on every pause callback, whether pausing or resuming, because the status argument is
        // not read.
        mApplicationPaused = true;
    }

}

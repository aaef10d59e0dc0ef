/*
 * Options screen. Toggle handlers flip a setting in GameManager.instance.gameData, call RefreshUI
 * to relabel their buttons, and apply the change through AudioManager or LocalNotificationManager.
 * Other handlers reset saved data after a yes/no popup, log an analytics event and open a store
 * page, or go to review. OnClose saves gameData, then animates back to the title.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

using DG.Tweening;

public class OptionScene : BaseScene {
	public Text mBGButtonText;
	public Text mSoundButtonText;
	public Text mVersionText;
	public Text mBGMText;
	public Text mNotificationText;

	void Start () {
		RefreshUI ();
	}

    public void OnResetData()
    {
        Popup.PopupCallback callback = delegate(int result)
        {
            // Only result 0 clears anything. PlayerPrefs.DeleteAll removes every stored key,
            // including values written by GameUtils.SaveValidateValue.
            if (result == 0)
            {
                PlayerPrefs.DeleteAll();
            }
            else
            {

            }
        };

        Popup.Create(this.gameObject.transform, GameString.getString("ALERT_RESET_GAME"), Popup.PopupType.YesNoPopup, callback);
    }

    public void OnDarkCube()
    {   
        AudioManager.shared().PlayEffect(AudioManager.shared().mMenuAudio);
        
		var menu = new Dictionary<string, object>() {
			{ "menu", "darkcube" }
		};
        Analytics.CustomEvent("Menu", menu);

        // Opens a store page through a market URL scheme, using the app id held in GameConfig.
        Application.OpenURL("market://details?id=" + GameConfig.mDarkCubeGooglePlayAppID);                    
    }



    public void OnReview() {

        AudioManager.shared().PlayEffect(AudioManager.shared().mMenuAudio);        
        GameManager.instance.GotoReview();
	}

	public void OnClose() {
		// Saves before the hide animation, so settings toggled on this screen are written even
		// though the scene change happens later, in the callback.
		GameManager.instance.gameData.Save ();		
		AudioManager.shared().PlayEffect(AudioManager.shared().mMenuAudio);
		HideAnimation (delegate {
			GameManager.instance.GotoTitle ();
		}, 0.2f);
	}

	public void OnBGMusic() {

		AudioManager.shared().PlayEffect(AudioManager.shared().mMenuAudio);
		
		GameManager.instance.gameData.musicMute = !GameManager.instance.gameData.musicMute;
		// RefreshUI relabels the button first, then CheckAudioMute applies the new flag to
		// playback.
		RefreshUI ();           
        AudioManager.shared().CheckAudioMute();
	}

	public void OnBGMSelect() {
		// Toggles between tracks 0 and 1: 1 - 0 = 1 and 1 - 1 = 0.
		GameManager.instance.gameData.bgmNumber = 1 - GameManager.instance.gameData.bgmNumber;
		AudioManager.shared().PlayBackgroundMusic();
		RefreshUI ();
	}

	public void OnSound() {
        AudioManager.shared().PlayEffect(AudioManager.shared().mMenuAudio);

		GameManager.instance.gameData.soundMute = !GameManager.instance.gameData.soundMute;		
		RefreshUI ();
        AudioManager.shared().CheckAudioMute();
	}

    public void OnLocalNotification() {
        GameManager.instance.gameData.disableLocalNotification = !GameManager.instance.gameData.disableLocalNotification;
		RefreshUI ();
        // Cancels any pending reminder and, unless notifications are now disabled, reschedules it
        // right away.
        LocalNotificationManager.instance.UpdateNotification();
    }

	void RefreshUI() {

		mVersionText.text =  GameString.getString("TEXT_APP_TITLE") + " " + Application.version;
		mSoundButtonText.text = GameManager.instance.gameData.soundMute ? GameString.getString("MENU_SOUND_OFF") : GameString.getString("MENU_SOUND_ON");
		mBGButtonText.text = GameManager.instance.gameData.musicMute ? GameString.getString("MENU_MUSIC_OFF") : GameString.getString("MENU_MUSIC_ON");
        mNotificationText.text = GameManager.instance.gameData.disableLocalNotification ? GameString.getString("MENU_NOTIFICATION_OFF") : GameString.getString("MENU_NOTIFICATION_ON");
		// Shows bgmNumber plus one, so track 0 is labelled BGM 1.
		mBGMText.text = GameString.getString("MENU_BGM") + " " + (GameManager.instance.gameData.bgmNumber+1).ToString();
	}

}

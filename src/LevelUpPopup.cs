/*
 * Level-up dialog. Show stores the close callback, activates the object, sets the level text and
 * plays a sound. Close plays a sound, hides the object, then invokes that callback.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LevelUpPopup : MonoBehaviour {

	public Text mText;

	public int level {
		set {
			mText.text = value.ToString();
		}
	}

	public delegate void OnCloseHandler();
	OnCloseHandler mHandler;

	public void Show(int level, OnCloseHandler handler) {
		mHandler = handler;
		gameObject.SetActive(true);

		this.level = level;

		AudioManager.shared().PlayEffect(AudioManager.shared().mChallengeResultAudio);
	}

	public void Close() {

		AudioManager.shared().PlayEffect(AudioManager.shared().mMenuAudio);
		gameObject.SetActive(false);

		if(mHandler != null){
			mHandler();
		}
		
	}
}

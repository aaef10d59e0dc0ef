/*
 * Difficulty screen whose close action saves game data and returns to the title. On start both
 * buttons get the same color.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DifficultyScene : BaseScene {

	public Button mNormalButton;
	public Button mHardButton;
	
	Color mDisabledColor = GameUtils.hexToColor("349BDB");
	Color mEnabledColor = GameUtils.hexToColor("F1C40F");
	// Use this for initialization
	void Start () 
	{
		RefreshUI();
	}

	void RefreshUI()
	{
		mNormalButton.image.color = mDisabledColor;
		mHardButton.image.color = mDisabledColor;
	}
	
	public void OnClose()
	{
		// save game data.
		GameManager.instance.gameData.Save();

		AudioManager.shared().PlayEffect(AudioManager.shared().mMenuAudio);

		// The title is shown from the hide callback, after the data was saved above.
		HideAnimation(() => {
			GameManager.instance.GotoTitle();
		}, 0.2f);
	}

	public void OnDifficulty(string mode)
	{
	}
	
}

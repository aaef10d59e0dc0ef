/*
 * Intro screen for the game chosen in GameSession. It may show an ad first, then takes its colors,
 * texts, level and high score from that game. From here the player starts the game or exits;
 * either way the screen requests its own unload before handing control to GameSession. A level
 * panel, built on first open, lists every level and marks those reached.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;

public class GameIntroScene : BaseScene 
{
	public GameObject mBgPanel;
	public Text mGameTitleText;
	public Text mGameDescText;
	public Image mCloseImage;
	public GameObject mGameDescBox;

	public Button mPlayButton;

	public BrainElementBox mElementBox;
	
	public Image mLevelBoxImage;
	public Text mLevelText;
	public Text mHighScoreText;
	public GameObject mLevelInfoPanel;
	public GameObject mLevelInfoListPanel;
	public Image mLevelInfoCloseButtonImage;
	public Text mLevelInfoTitleText;
	public GameObject mLevelItemPrefab;
	private bool mLevelInfoGenerated = false;

	/// <summary>
	/// True while an ad from CheckAds is up; exit and play clicks do nothing while it is set,
	/// though the click sound still plays.
	/// </summary>
	bool IsAdsPopuped = false;

	// Use this for initialization
	void Start () 
	{
		CheckAds();

		mLevelInfoPanel.SetActive(false);
		BrainGame game = GameSession.shared().currentGame;
		
		Color gameColor = GameUtils.hexToColor(game.mGameColor);
		mBgPanel.GetComponent<Image>().color = gameColor;
		mElementBox.element = game.mBrainElement;
		mPlayButton.GetComponent<Image>().color = gameColor;
		mLevelInfoCloseButtonImage.GetComponent<Image>().color = gameColor;
		mLevelInfoTitleText.color = gameColor;
		
		mGameTitleText.text = game.mDisplayTitle;
		mGameDescText.text = game.mGameDesc;

		int gamelevel = game.gamelevel;
		// Rich text: the label at size 22, with the level number on the next line.
		mLevelText.text = "<size=22>"+GameString.getString("LEVEL_DISPLAY")+"</size>\n" + gamelevel;
		mHighScoreText.text = "<size=24>"+GameString.getString("TEXT_RESULT_HIGH")+"</size>\n<size=34>" +  GameUtils.ToScoreFormat(game.highscore) + "</size>";

	}

	public void OnExitClicked()
	{
		AudioManager.shared().PlayEffect(AudioManager.shared().mMenuAudio);

		if (IsAdsPopuped) return;

		SceneManager.UnloadSceneAsync("GameIntroScene");
		GameSession.shared().GameExit();
	}

	public void OnPlayClicked()
	{
		AudioManager.shared().PlayEffect(AudioManager.shared().mMenuAudio);

		if (IsAdsPopuped) return;

		SceneManager.UnloadSceneAsync("GameIntroScene");
		GameSession.shared().PlayGame();
	}

	public void CheckAds()
	{
		bool isShowed = false;
		if(GameManager.instance.gameData.adsUnlocked == false){
			isShowed = AdsManager.shared().CheckShowAds((bool success) =>
			{
				IsAdsPopuped = false;
			}, false);
		}
 
		// True only when ads are not unlocked and CheckShowAds reports an ad shown; its callback
		// sets it back to false.
		IsAdsPopuped = isShowed;
	}

	public void CreateLevelInfos(int gamelevel, Color bgColor)
	{
		BrainGame game = GameSession.shared().currentGame;
		for ( int i = 0; i < game.GetMaxLevel(); i++ )
		{
			GameObject item = Instantiate(mLevelItemPrefab, mLevelInfoListPanel.transform);
			LevelItem levelItem = item.GetComponent<LevelItem>();
			levelItem.bgColor = bgColor;
			levelItem.gamelevel = i + 1;
			// With 12 levels and gamelevel 3, items 1 to 3 are marked clear and items 4 to 12 are
			// not.
			levelItem.clear = (levelItem.gamelevel <= gamelevel);
		}
		
	}

	public void OnLevelInfoPage()
	{
		AudioManager.shared().PlayEffect(AudioManager.shared().mMenuAudio);
		mLevelInfoPanel.SetActive(true);

		// Items are made once per scene load, so reopening the panel reuses them with the level
		// read at first open.
		if ( mLevelInfoGenerated == false )
		{
			mLevelInfoGenerated = true;

			BrainGame game = GameSession.shared().currentGame;
		
			Color gameColor = GameUtils.hexToColor(game.mGameColor);
			CreateLevelInfos(game.gamelevel, gameColor);
		}
	}

	public void OnIntroPage()
	{
		AudioManager.shared().PlayEffect(AudioManager.shared().mMenuAudio);
		mLevelInfoPanel.SetActive(false);
	}

}

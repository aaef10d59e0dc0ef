// The scenes a game passes through in the console player: GameIntroScene (guide, level, high
// score, skill bars, level list) and GameResultScene (scores, level bar, LevelUpPopup), and the
// prefab Prefabs/UI/Popup.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
	static void MenuScenes()
	{
		SceneManager.Register("GameIntroScene", () =>
		{
			GameIntroScene intro = Build.Full(Build.Canvas().transform, "GameIntroScene").AddComponent<GameIntroScene>();
			Transform t = intro.transform;
			intro.mBgPanel = Build.Image(t, "BgPanel", Color.white, 0, 0, 1080, 1920).gameObject;
			intro.mCloseImage = Build.Button(t, "ExitButton", "X", intro, "OnExitClicked", -440, 860, 140, 120).image;
			intro.mGameTitleText = Build.Text(t, "GameTitleText", "", 0, 760, 900, 100);
			intro.mGameDescBox = Build.Image(t, "GameDescBox", Color.white, 0, 520, 1000, 300).gameObject;
			intro.mGameDescText = Build.Text(intro.mGameDescBox.transform, "GameDescText", "", 0, 0, 950, 280);
			intro.mLevelBoxImage = Build.Button(t, "LevelBox", null, intro, "OnLevelInfoPage", -250, 230, 400, 200).image;
			intro.mLevelText = Build.Text(intro.mLevelBoxImage.transform, "LevelText", "", 0, 0, 400, 200);
			Image high = Build.Image(t, "HighScoreBox", Color.white, 250, 230, 400, 200);
			intro.mHighScoreText = Build.Text(high.transform, "HighScoreText", "", 0, 0, 400, 200);
			intro.mElementBox = MenuElementBox(t, -200);
			intro.mPlayButton = MenuButton(t, "PlayButton", "MENU_START", intro, "OnPlayClicked", 0, -700, 800, 180);

			// The level list page, over the intro; Start hides it.
			intro.mLevelInfoPanel = Build.Image(t, "LevelInfoPanel", Color.white, 0, 0, 1080, 1920).gameObject;
			Transform l = intro.mLevelInfoPanel.transform;
			intro.mLevelInfoTitleText = MenuLabel(l, "LevelInfoTitleText", "LEVEL_INFO_TITLE", 0, 820);
			intro.mLevelInfoListPanel = Build.Node(l, "LevelInfoListPanel", 0, 100, 990, 960);
			MenuGrid grid = intro.mLevelInfoListPanel.AddComponent<MenuGrid>();
			grid.columns = 3;
			grid.cell = new Vector2(330, 240);
			MenuLabel(l, "LevelGuideText", "LEVEL_GUIDE_TEXT", 0, -560, 1000, 120);
			intro.mLevelInfoCloseButtonImage = Build.Button(l, "CloseButton", "X", intro, "OnIntroPage", 0, -780, 300, 120).image;

			GameObject item = Build.Prefab("LevelItem", 300, 200);
			item.AddComponent<Image>();
			LevelItem level = item.AddComponent<LevelItem>();
			level.mLevelImage = Build.Image(item.transform, "LevelImage", Color.white, 0, 40, 80, 80);
			level.mLevelText = Build.Text(item.transform, "LevelText", "", 0, -50, 300, 80);
			intro.mLevelItemPrefab = item;
		});

		SceneManager.Register("GameResultScene", () =>
		{
			GameResultScene result = Build.Full(Build.Canvas().transform, "GameResultScene").AddComponent<GameResultScene>();
			result.mResultPanel = Build.Image(result.transform, "ResultPanel", Color.white, 0, 0, 1080, 1920).gameObject;
			Transform r = result.mResultPanel.transform;
			result.mTitleText = MenuLabel(r, "TitleText", "TEXT_RESULT", 0, 820);
			result.mExitButtonImage = Build.Button(r, "ExitButton", "X", result, "OnExitButton", -440, 860, 140, 120).image;

			result.mScorePanelBox = Build.Image(r, "ScorePanelBox", Color.white, 0, 350, 1000, 640).gameObject;
			Transform s = result.mScorePanelBox.transform;
			MenuLabel(s, "GameScoreLabel", "TEXT_GAME_SCORE", -250, 240, 450);
			result.mGameScoreValue = Build.Text(s, "GameScoreValue", "", 250, 240);
			MenuLabel(s, "BonusScoreLabel", "TEXT_LEVEL_BONUS_SCORE", -250, 120, 450);
			result.mBonusScoreValue = Build.Text(s, "BonusScoreValue", "", 250, 120);
			MenuLabel(s, "FinalScoreLabel", "TEXT_FINAL_SCORE", -250, 0, 450);
			result.mFinalScoreValue = Build.Text(s, "FinalScoreValue", "", 250, 0);
			MenuLabel(s, "HighScoreLabel", "TEXT_RESULT_HIGH", -250, -120, 450);
			result.mHighScoreValue = Build.Text(s, "HighScoreValue", "", 250, -120);
			result.mNewHighImage = Build.Image(s, "NewHighImage", Color.red, 430, -120, 100, 60).gameObject;
			Build.Text(result.mNewHighImage.transform, "Text", "NEW", 0, 0, 100, 60);

			result.mLevelPanel = Build.Image(r, "LevelPanel", Color.white, -400, -150, 200, 200).gameObject;
			result.mLevelText = Build.Text(result.mLevelPanel.transform, "LevelText", "", 0, 0, 200, 200);
			result.mLevelUpPointSlider = Build.Slider(r, "LevelUpPointSlider", 100, -150, 700, 40);

			result.mButtonPanel = Build.Node(r, "ButtonPanel", 0, -600, 1000, 200);
			Transform b = result.mButtonPanel.transform;
			result.mReplayButton = MenuButton(b, "ReplayButton", "MENU_REPLAY", result, "OnReplay", -330, 0, 300, 150);
			result.mNextButton = MenuButton(b, "NextButton", "MENU_NEXT", result, "OnNextGame", 0, 0, 300, 150);
			result.mRankButton = MenuButton(b, "RankButton", "MENU_RANKING", result, "OnRanking", 330, 0, 300, 150);

			LevelUpPopup popup = Build.Image(result.transform, "LevelUpPopup", new Color(0, 0, 0, 0.5f), 0, 0, 1080, 1920).gameObject.AddComponent<LevelUpPopup>();
			MenuLabel(popup.transform, "Title", "MESG_LEVEL_UP", 0, 200);
			popup.mText = Build.Text(popup.transform, "LevelText", "", 0, 0, 400, 200);
			MenuButton(popup.transform, "OKButton", "BUTTON_OK", popup, "Close", 0, -250, 300, 150);
			result.mLevelUpPopup = popup;
		});

		// The popup covers the screen: Popup.Create puts it at the world origin, so its pivot is there.
		GameObject root = Build.Prefab("Popup");
		var rt = (RectTransform)root.transform;
		rt.anchorMin = Vector2.zero; rt.anchorMax = Vector2.one; rt.sizeDelta = Vector2.zero; rt.pivot = Vector2.zero;
		root.AddComponent<Image>().color = new Color(0, 0, 0, 0.5f);
		Popup p = root.AddComponent<Popup>();
		p.mContentPanel = Build.Image(root.transform, "ContentPanel", Color.white, 0, 0, 900, 600).gameObject;
		Transform c = p.mContentPanel.transform;
		p.mText = Build.Text(c, "Text", "", 0, 120, 850, 300);
		ButtonGroup Group(string name, string method, float x)
		{
			GameObject g = Build.Node(c, name, x, -180, 260, 140);
			Build.Button(g.transform, "Button", "", p, method, 0, 0, 260, 140);
			return g.AddComponent<ButtonGroup>();
		}
		p.mOKButtonGroup = Group("OKButtonGroup", "OnOK", -290);
		p.mNoButtonGroup = Group("NoButtonGroup", "OnNo", 290);
		p.mCancelButtonGroup = Group("CancelButtonGroup", "OnCancel", 0);
		// Unity's Resources has no Add and loads only assets saved under Resources folders in the
		// project; this stub call instead takes the load path and the prefab built in code above.
		Resources.Add("Prefabs/UI/Popup", root);
	}
}

// The main scene in the console player: camera, canvas with the menu pages (title, options,
// difficulty, player, records), GameManager, AudioManager, LocalNotificationManager, ScreenShots.
// Also the helpers the menu scenes share (labels with i18NText, buttons, skill bars, list layout).
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
	static void MainScene()
	{
		// Unity's SceneManager has no Register and loads only scenes saved in the build; this
		// stub's Register takes the scene name and a delegate that builds the scene in code.
		SceneManager.Register("main", () =>
		{
			GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
			manager.mMainCamera = Build.Camera();
			manager.mainCanvas = Build.Canvas();
			Transform canvas = manager.mainCanvas.transform;

			// Title: player box, a box for each game, challenge and the menu row.
			TitleScene title = Build.Full(canvas, "TitleScene").AddComponent<TitleScene>();
			Transform t = title.transform;
			MenuLabel(t, "TitleText", "TEXT_GAME_TITLE", 0, 830, 900, 120);
			Button playerButton = Build.Button(t, "PlayerBox", null, title, "OnPlayerLevel", 0, 620, 1000, 180);
			PlayerBox player = playerButton.gameObject.AddComponent<PlayerBox>();
			MenuLabel(player.transform, "BrainScoreLabel", "TEXT_BRAIN_SCORE", -250, 0);
			player.mScoreText = Build.Text(player.transform, "BrainScore", "", 200, 0);
			player.mNewHighImage = Build.Image(player.transform, "NewHighImage", Color.red, 420, 60, 100, 50).gameObject;
			Build.Text(player.mNewHighImage.transform, "Text", "NEW", 0, 0, 100, 50);
			title.mPlayerBox = player;
			title.mGameListPanel = Build.Node(t, "GameListPanel", 0, -20, 1020, 880);
			var games = BrainGame.shared().getGameList();
			for (int i = 0; i < games.Count; i++)
			{
				Button b = Build.Button(title.mGameListPanel.transform, "BrainGameBox" + (i + 1), null, null, null, -340 + 340 * (i % 3), 330 - 220 * (i / 3), 320, 200);
				BrainGameBox box = b.gameObject.AddComponent<BrainGameBox>();
				box.mTitleScene = title;
				box.mGameID = games[i].mGameID;
				box.mText = Build.Text(b.transform, "Title", "", 0, 40, 300, 60);
				box.mLevelBgImage = Build.Image(b.transform, "LevelBg", Color.white, -110, -55, 80, 60);
				box.mLevelText = Build.Text(box.mLevelBgImage.transform, "Level", "", 0, 0, 80, 60);
				box.mNewImage = Build.Image(b.transform, "NewImage", Color.red, 120, 75, 80, 40);
				Build.Text(box.mNewImage.transform, "Text", "NEW", 0, 0, 80, 40);
			}
			title.mPlayChallengeButton = MenuButton(t, "PlayChallengeButton", "MENU_RANDOM_PLAY", title, "OnPlayChallenge", 0, -600, 1000, 160);
			string[,] row = { { "OptionsButton", "MENU_OPTIONS", "OnOptions" }, { "RankingButton", "MENU_RANKING", "OnRanking" },
				{ "DifficultyButton", "GAME_DIFFICULTY_MENU", "OnGameDifficulty" }, { "ReviewButton", "MENU_REVIEW", "OnReviewButton" },
				{ "FacebookButton", "MENU_FACEBOOK", "OnFacebookButton" }, { "CommingSoonButton", "GAME_PREPARE_MENU", "OnCommingSoon" } };
			for (int i = 0; i < row.GetLength(0); i++) MenuButton(t, row[i, 0], row[i, 1], title, row[i, 2], -450 + 180 * i, -800, 170, 120);

			// Options
			OptionScene option = Build.Full(canvas, "OptionScene").AddComponent<OptionScene>();
			Transform o = option.transform;
			MenuLabel(o, "TitleText", "MENU_OPTIONS", 0, 820);
			option.mSoundButtonText = Build.Button(o, "SoundButton", "", option, "OnSound", 0, 600, 800, 130).GetComponentInChildren<Text>();
			option.mBGButtonText = Build.Button(o, "BGMusicButton", "", option, "OnBGMusic", 0, 440, 800, 130).GetComponentInChildren<Text>();
			option.mBGMText = Build.Button(o, "BGMSelectButton", "", option, "OnBGMSelect", 0, 280, 800, 130).GetComponentInChildren<Text>();
			option.mNotificationText = Build.Button(o, "NotificationButton", "", option, "OnLocalNotification", 0, 120, 800, 130).GetComponentInChildren<Text>();
			MenuButton(o, "ResetButton", "MENU_RESET_DATA", option, "OnResetData", 0, -40, 800, 130);
			MenuButton(o, "ReviewButton", "MENU_REVIEW", option, "OnReview", 0, -200, 800, 130);
			MenuButton(o, "DarkCubeButton", "MENU_DARK_CUBE", option, "OnDarkCube", 0, -360, 800, 130);
			option.mVersionText = Build.Text(o, "VersionText", "", 0, -600, 800, 80);
			Build.Button(o, "CloseButton", "X", option, "OnClose", 0, -800, 300, 120);

			// Difficulty: the modes call OnDifficulty with their name, as the editor's listener does.
			DifficultyScene difficulty = Build.Full(canvas, "DifficultyScene").AddComponent<DifficultyScene>();
			Transform d = difficulty.transform;
			MenuLabel(d, "TitleText", "GAME_DIFFICULTY_MENU", 0, 820);
			difficulty.mNormalButton = MenuButton(d, "NormalButton", "GAME_DIFFICULTY_NORMAL", null, null, 0, 200, 600, 150);
			difficulty.mNormalButton.onClick.AddListener(() => difficulty.OnDifficulty("NORMAL"));
			difficulty.mHardButton = MenuButton(d, "HardButton", "GAME_DIFFICULTY_HARD", null, null, 0, 0, 600, 150);
			difficulty.mHardButton.onClick.AddListener(() => difficulty.OnDifficulty("HARD"));
			Build.Button(d, "CloseButton", "X", difficulty, "OnClose", 0, -800, 300, 120);

			// Player page: brain score and the six skills.
			PlayerScene playerScene = Build.Full(canvas, "PlayerScene").AddComponent<PlayerScene>();
			Transform p = playerScene.transform;
			MenuLabel(p, "TitleText", "TEXT_BRAIN_SCORE", 0, 820);
			playerScene.mBrainScoreText = Build.Text(p, "BrainScoreText", "", 0, 680, 600, 100);
			playerScene.mBrainElementBox = MenuElementBox(p, 250);
			MenuLabel(p, "GuideText", "GUIDE_BRAIN_SCORE", 0, -150, 1000, 100);
			MenuButton(p, "RankingButton", "MENU_RANKING", playerScene, "OnRanking", -250, -500, 400, 150);
			MenuButton(p, "RecordsButton", "MENU_RECORDS", playerScene, "OnViewRecords", 250, -500, 400, 150);
			Build.Button(p, "CloseButton", "X", playerScene, "OnClose", 0, -800, 300, 120);

			// Records: a HighRecordItem per game, stacked in the list panel.
			GameRecordScene records = Build.Full(canvas, "GameRecordScene").AddComponent<GameRecordScene>();
			Transform r = records.transform;
			MenuLabel(r, "TitleText", "TEXT_GAME_HIGH_RECORDS", -100, 880, 700, 80);
			Build.Button(r, "CloseButton", "X", records, "OnClose", 440, 880, 120, 100);
			records.mListPanel = Build.Node(r, "ListPanel", 0, -80, 1000, 1500);
			records.mListPanel.AddComponent<MenuGrid>().cell = new Vector2(1000, 150);
			GameObject item = Build.Prefab("HighRecordItem", 1000, 140);
			Button itemButton = item.AddComponent<Button>();
			itemButton.targetGraphic = item.AddComponent<Image>();
			HighRecordItem high = item.AddComponent<HighRecordItem>();
			// Unity's UnityEvent has no instance AddPersistentListener: persistent listeners come
			// from the editor, or from the editor-only UnityEventTools, which takes a UnityAction;
			// this stub call takes the target component and the method name instead.
			itemButton.onClick.AddPersistentListener(high, "OnClicked");
			high.mGameNameText = Build.Text(item.transform, "GameName", "", -250, 0, 450, 100);
			high.mLevelText = Build.Text(item.transform, "Level", "", 100, 0, 200, 100);
			high.mHighScore = Build.Text(item.transform, "HighScore", "", 350, 0, 250, 100);
			records.mHighRecordItemPrefab = item;

			manager.mTitleScene = title.gameObject;
			manager.mOptionScene = option.gameObject;
			manager.mDifficultyScene = difficulty.gameObject;
			manager.mPlayerScene = playerScene.gameObject;
			manager.mGameRecordScene = records.gameObject;

			AudioManager audio = new GameObject("AudioManager").AddComponent<AudioManager>();
			audio.mMenuAudio = Build.Clip("Menu");
			audio.mTouchAudio = Build.Clip("Touch");
			audio.mMissAudio = Build.Clip("Miss");
			audio.mCorrectAudio = Build.Clip("Correct");
			audio.mEndAudio = Build.Clip("End", 1);
			audio.mChallengeResultAudio = Build.Clip("ChallengeResult", 1);
			audio.mBGM1Audio = Build.Clip("BGM1", 60);
			audio.mBGM2Audio = Build.Clip("BGM2", 60);
			new GameObject("LocalNotificationManager").AddComponent<LocalNotificationManager>();
			new GameObject("ScreenShots").AddComponent<ScreenShots>();
		});
	}

	/// <summary>A label whose text is a GameString key, translated by i18NText when it wakes.</summary>
	static Text MenuLabel(Transform parent, string name, string key, float x, float y, float w = 600, float h = 80)
	{
		Text text = Build.Text(parent, name, key, x, y, w, h);
		text.gameObject.AddComponent<i18NText>();
		return text;
	}

	static Button MenuButton(Transform parent, string name, string key, Component target, string method, float x, float y, float w, float h)
	{
		Button b = Build.Button(parent, name, key, target, method, x, y, w, h);
		b.GetComponentInChildren<Text>().gameObject.AddComponent<i18NText>();
		return b;
	}

	/// <summary>BrainElementBox with its six ElementBar children named by the skill keys.</summary>
	static BrainElementBox MenuElementBox(Transform parent, float y)
	{
		BrainElementBox box = Build.Node(parent, "BrainElementBox", 0, y, 1000, 540).AddComponent<BrainElementBox>();
		string[] keys = { "MEMORY", "CONCENTRATION", "PERCEPTION", "SOLVING", "JUDGMENT", "CALCULATION" };
		for (int i = 0; i < keys.Length; i++)
		{
			ElementBar bar = Build.Node(box.transform, keys[i], 0, 225 - 90 * i, 1000, 80).AddComponent<ElementBar>();
			bar.mElementNameText = Build.Text(bar.transform, "Name", "", -370, 0, 260, 80);
			bar.mElementSlider = Build.Slider(bar.transform, "Slider", 20, 0, 480, 40);
			bar.mElementValueText = Build.Text(bar.transform, "Value", "", 390, 0, 220, 80);
		}
		return box;
	}

	/// <summary>Stands in for a layout group: places the children in rows of cells from the top left.</summary>
	public class MenuGrid : MonoBehaviour
	{
		public int columns = 1;
		public Vector2 cell = new Vector2(100, 100);

		void LateUpdate()
		{
			Rect r = ((RectTransform)transform).rect;
			int i = 0;
			foreach (RectTransform c in transform)
			{
				// Unlike Unity's GridLayoutGroup, which also sizes each child to the cell and
				// applies padding and spacing, this only moves each child's anchored position to
				// its cell centre, in child order, every frame. For example, with 3 columns and a
				// 330 by 240 cell, the fifth child (i 4) lands in column 1, row 1, at x = xMin +
				// 495 and y = yMax - 360.
				c.anchoredPosition = new Vector2(r.xMin + cell.x * (i % columns + 0.5f), r.yMax - cell.y * (i / columns + 0.5f));
				i++;
			}
		}
	}
}

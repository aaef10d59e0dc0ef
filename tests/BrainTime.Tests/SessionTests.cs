/*
 * Follows a play session from the title to its saved result, then tests the rules behind it. These
 * cover the level bonus, levelling up at a point threshold, keeping the best brain score, holding
 * leaderboard scores until a signed-in report, and corrupt or altered saves. The last test covers
 * ad pacing on the intro's play button. Restarting with the same data folder checks what was
 * written to disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;
using static Harness;

public class SessionTests
{
	const string LowNumberID = "com.elvetro.braintime.lownumber";
	static BrainGame LowNumber => BrainGame.Find(LowNumberID);
	static void Do(params string[] commands) => Assert.DoesNotContain("no button", Harness.Run(commands));

	/// <summary>Taps the title's first box and steps until the intro has started (its Start ran this frame).</summary>
	static GameIntroScene OpenIntro()
	{
		Do("click Canvas/TitleScene/GameListPanel/BrainGameBox1");
		// Steps at most 60 frames. IsType fails the test if the intro never appeared.
		for (int i = 0; i < 60 && Harness.Find<GameIntroScene>() == null; i++) Player.Frames(1);
		return Assert.IsType<GameIntroScene>(Harness.Find<GameIntroScene>());
	}

	[Fact]
	public void TitleShowsEachGameWithItsLevelAndTheBrainScore()
	{
		string data = Harness.Start();
		BrainGame.Find("com.elvetro.braintime.sumnumbers").gamelevel = 3;
		LowNumber.highscore = 1200;
		// Values set on the first run are shown by the title after a restart on the same data.
		Harness.Start("main", data);
		string screen = Harness.Run("wait 0.5", "show");
		List<BrainGame> games = BrainGame.shared().getGameList();
		Assert.Equal(12, games.Count);
		// Box i + 1 shows game i's title and level, in the order of the game list.
		for (int i = 0; i < games.Count; i++)
		{
			string box = "Canvas/TitleScene/GameListPanel/BrainGameBox" + (i + 1);
			Assert.Contains(box + "/Title \"" + games[i].mDisplayTitle + "\"", screen);
			Assert.Contains(box + "/LevelBg/Level \"" + games[i].gamelevel + "\"", screen);
		}
		Assert.Contains("Canvas/TitleScene/PlayerBox/BrainScore \"" + GameUtils.ToScoreFormat(1200) + "\"", screen);
	}

	[Fact]
	public void LowNumberFromTheTitleToItsSavedResult()
	{
		string data = Harness.Start();
		Do("wait 0.5", "click Canvas/TitleScene/GameListPanel/BrainGameBox1", "wait 0.5", "click Canvas/GameIntroScene/PlayButton", "wait 2.5");
		// Taps the lowest-numbered enabled tile twelve times and waits five frames whenever none
		// is enabled. The 200-try cap ends the loop if the board stops offering tiles.
		for (int taps = 0, tries = 0; taps < 12 && tries < 200; tries++)
		{
			Tile tile = Engine.AllObjects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Tile>()).Where(t => t != null && t.enabled).OrderBy(t => t.number).FirstOrDefault();
			if (tile == null) { Player.Frames(5); continue; }
			Tap(tile);
			taps++;
		}
		// Twelve correct taps at 10 points each give 120.
		Assert.Equal(120, Harness.Find<HUDDisplay>().score);
		string screen = Harness.Run("wait 53", "show");
		Assert.Contains("GameScoreValue \"120\"", screen);
		Assert.Contains("BonusScoreValue \"+5%\"", screen);
		// At level 1 the bonus is 5% of 120, which is 6, so the final score is 126.
		Assert.Contains("FinalScoreValue \"126\"", screen);
		Assert.Equal(126, LowNumber.highscore);
		// The record line holds the level, game score, bonus and final score after the game ID.
		Assert.StartsWith("1.0," + LowNumberID + ",1,120,6,126,", File.ReadAllLines(Path.Combine(data, "gamerecords.dat")).Single());
		Do("click Canvas/GameResultScene/ResultPanel/ExitButton", "wait 0.5");
		Assert.NotNull(Harness.Find<TitleScene>());

		Harness.Start("main", data);
		Do("wait 0.5", "click Canvas/TitleScene/GameListPanel/BrainGameBox1", "wait 0.5");
		// The intro shows the saved best score of 126 after a restart.
		Assert.Contains("<size=34>126</size>", Harness.Run("show"));
	}

	[Fact]
	public void SetGameResultAddsTheLevelBonusAndKeepsTheBest()
	{
		Harness.Start();
		GameSession session = GameSession.shared();
		session.StartGameList(null, LowNumberID);
		BrainGame game = session.currentGame;
		game.gamelevel = 3;
		session.SetGameResult(200);
		// At level 3 the bonus rate is 15%, and 15% of 200 is 30, so the final score is 230, a new
		// best. The later 100 gives 115, and the best stays 230.
		Assert.Equal((15, 30, 230, 230, true), (game.mLevelBonusRate, game.mLevelBonusScore, game.mFinalScore, game.highscore, game.mIsNewHighScore));
		session.SetGameResult(100);
		Assert.Equal((115, 230, false), (game.mFinalScore, game.highscore, game.mIsNewHighScore));
	}

	[Fact]
	public void ResultRaisesTheLevelWhenThePointsReachTheThreshold()
	{
		foreach (int points in new[] { 249, 250 })
		{
			Harness.Start();
			GameSession.shared().StartGameList(null, LowNumberID);
			LowNumber.gamepoints = points;
			GameSession.shared().SetGameResult(48);
			Harness.Run("wait 3");
			// The result adds 50 points. A total of 300 or more raises the level to 2, resets the
			// points to 0 and shows the popup; 249 becomes 299 and stays at level 1.
			bool up = points + 50 >= 300;
			Assert.Equal(up ? (2, 0) : (1, points + 50), (LowNumber.gamelevel, LowNumber.gamepoints));
			Assert.Equal(up, Harness.Find<LevelUpPopup>() != null);
		}
		Assert.Equal("2", Harness.Find<LevelUpPopup>().mText.text);
	}

	[Fact]
	public void BrainScoreIsKeptOnlyWhenHigher()
	{
		string data = Harness.Start();
		GameRecordManager records = GameRecordManager.shared();
		Assert.True(records.AddHighBrainScoreToFile(new BrainScoreRecord { brainscore = 100, memory = 40 }));
		// A brain score equal to the stored one is refused as well as a lower one, so only the
		// first line is written.
		Assert.False(records.AddHighBrainScoreToFile(new BrainScoreRecord { brainscore = 100 }));
		Assert.False(records.AddHighBrainScoreToFile(new BrainScoreRecord { brainscore = 60 }));
		Assert.Single(File.ReadAllLines(Path.Combine(data, "brainscores.dat")));
		Harness.Start("main", data);
		BrainScoreRecord best = GameRecordManager.shared().GetHighBrainScore();
		Assert.Equal((100, 40), (best.brainscore, best.memory));
	}

	class SignedInPlatform : ISocialPlatform, ILocalUser
	{
		public ILocalUser localUser => this;
		public bool authenticated => true;
		public void Authenticate(Action<bool> callback) => callback(true);
		public void ReportScore(long score, string board, Action<bool> callback) => callback(true);
		public void ShowLeaderboardUI() { }
	}

	[Fact]
	public void PendingScoreIsKeptUntilAReportSucceedsAfterASignIn()
	{
		Harness.Start();
		string board = BrainGame.Find("com.elvetro.braintime.speedtouch").mLeaderboardID;
		int answers = 0;
		string[] boards = BrainGame.shared().getGameList().Select(g => g.mLeaderboardID).Append(SocialManager.mBrainScoreLeaderboard).ToArray();
		foreach (string other in boards) SocialManager.SendScore(other, 100, null);
		SocialManager.SendScore(board, 336, (success, error) => answers++);
		SocialManager.SendScore(board, 200, null);
		Harness.Run("wait 0.1");
		// Without a signed-in platform the highest unsent score, 336, is kept and the lower 200
		// does not replace it. The callback for the 336 send is answered once.
		Assert.Equal((336, 1), (SocialManager.GetPendingScore(board), answers));
		ISocialPlatform refusing = Social.Active;
		try
		{
			Social.Active = new SignedInPlatform();
			SocialManager.SendScore(board, 200, null);
			// A send alone does not clear the pending score; it is reported only when Login runs.
			Assert.Equal(336, SocialManager.GetPendingScore(board));
			SocialManager.Login(null);
			Assert.All(boards, b => Assert.Equal(0, SocialManager.GetPendingScore(b)));
		}
		finally { Social.Active = refusing; }
	}

	[Fact]
	public void ACorruptGameDataFileGivesDefaultsAndIsSavedOver()
	{
		string data = NewData();
		File.WriteAllText(Path.Combine(data, "gamedata.dat"), "not a save");
		Harness.Start("main", data);
		GameData gameData = GameManager.instance.gameData;
		// An unreadable gamedata.dat loads as defaults, and saving writes a valid file over it.
		Assert.Equal(0, gameData.playCountAfterAds);
		gameData.AddPlayCount(2);
		Assert.True(gameData.Save());
		Assert.Equal(2, GameData.Load().playCountAfterAds);
	}

	[Fact]
	public void SavedValuesRefuseATamperedEntry()
	{
		Harness.Start();
		LowNumber.highscore = 305;
		string saved = PlayerPrefs.GetString("highscores_" + LowNumberID);
		Assert.StartsWith("DAF_", saved);
		Assert.Equal(305, LowNumber.highscore);
		PlayerPrefs.SetString("highscores_" + LowNumberID, "J" + saved.Substring(1));
		// Changing the first character of the stored string makes the high score read as 0.
		Assert.Equal(0, LowNumber.highscore);
	}

	[Fact]
	public void AnAdComesEveryFifthPlayAndHoldsTheIntroUntilItEnds()
	{
		string data = Harness.Start();
		Harness.Run("wait 0.5");
		GameData gameData = GameManager.instance.gameData;
		gameData.AddPlayCount(5);
		GameIntroScene intro = OpenIntro();
		// Opening the intro at five plays resets the count.
		Assert.Equal(0, gameData.playCountAfterAds);
		intro.mPlayButton.onClick.Invoke();
		Player.Frames(2);
		// The first press does not reach the play page within two frames; a later press through
		// the click path does.
		Assert.Null(Harness.Find<PlayPage>());
		Do("click Canvas/GameIntroScene/PlayButton", "wait 0.1");
		Assert.NotNull(Harness.Find<PlayPage>());

		gameData.adsUnlocked = true;
		gameData.playCountAfterAds = 5;
		gameData.Save();
		Harness.Start("main", data);
		Harness.Run("wait 0.5");
		OpenIntro().mPlayButton.onClick.Invoke();
		Player.Frames(2);
		// With ads unlocked the press goes straight to the play page and the count rises to 6.
		Assert.NotNull(Harness.Find<PlayPage>());
		Assert.Equal(6, GameManager.instance.gameData.playCountAfterAds);
	}
}

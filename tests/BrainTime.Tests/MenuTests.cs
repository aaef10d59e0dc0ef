/*
 * Drives the title, options, player and records pages with click paths and reads the printed
 * `show` output. Harness.Start with the same data folder restarts the program on the saved files.
 * This shows which settings and scores outlast a restart.
 */
using System;
using System.Linq;
using Unity.Notifications.Android;
using UnityEngine;
using Xunit;

public class MenuTests
{
	static BrainGame Game(string name) => BrainGame.Find("com.elvetro.braintime." + name);
	/// <summary>
	/// Run prints "no button" when a click path does not reach a button, so every command passed to
	/// Do must reach its target.
	/// </summary>
	static void Do(params string[] commands) => Assert.DoesNotContain("no button", Harness.Run(commands));
	static ElementBar Bar(string skill) => Harness.Find<PlayerScene>().mBrainElementBox.transform.Find(skill).GetComponent<ElementBar>();

	[Fact]
	public void OptionsToggleSoundAndMusicAndResetWipesProgress()
	{
		string data = Harness.Start();
		Game("lownumber").highscore = 500;
		// Sound, music and the BGM choice are each toggled once.
		Do("wait 0.5", "click Canvas/TitleScene/OptionsButton", "wait 0.5",
			"click Canvas/OptionScene/SoundButton", "click Canvas/OptionScene/BGMusicButton", "click Canvas/OptionScene/BGMSelectButton");
		string screen = Harness.Run("show");
		Assert.Contains("SoundButton/Text \"SOUND OFF\"", screen);
		Assert.Contains("BGMusicButton/Text \"BGM OFF\"", screen);
		Assert.Contains("BGMSelectButton/Text \"BGM 2\"", screen);
		AudioSource[] sources = Harness.Find<AudioManager>().GetComponents<AudioSource>();
		// The first audio source is the music, now muted and playing BGM2; every other source is
		// muted too.
		Assert.True(sources[0].mute);
		Assert.Equal("BGM2", sources[0].clip.name);
		Assert.All(sources.Skip(1), s => Assert.True(s.mute));

		// The reset only takes effect once the popup's OK button confirms it, and it zeroes the
		// high score set above.
		Do("click Canvas/OptionScene/ResetButton", "wait 0.5", "click Canvas/OptionScene/Popup/ContentPanel/OKButtonGroup/Button", "wait 0.3", "click Canvas/OptionScene/CloseButton", "wait 0.5");
		Assert.Equal(0, Game("lownumber").highscore);
		Assert.NotNull(Harness.Find<TitleScene>());
		Harness.Start("main", data);
		GameData saved = GameManager.instance.gameData;
		// After the restart both mutes are still on, and the BGM number is stored as 1 while its
		// label reads BGM 2.
		Assert.Equal((true, true, 1), (saved.soundMute, saved.musicMute, saved.bgmNumber));
	}

	[Fact]
	public void NotificationOptionSchedulesAndCancelsTheReminder()
	{
		Harness.Start();
		// Notifications start on, so the first click turns them off with nothing scheduled. The
		// next click schedules one reminder in the future, and the third click cancels it.
		Do("wait 0.5", "click Canvas/TitleScene/OptionsButton", "wait 0.5", "click Canvas/OptionScene/NotificationButton");
		Assert.Contains("NotificationButton/Text \"Notification OFF\"", Harness.Run("show"));
		Assert.Empty(AndroidNotificationCenter.Scheduled);
		Do("click Canvas/OptionScene/NotificationButton");
		AndroidNotification n = Assert.Single(AndroidNotificationCenter.Scheduled);
		Assert.Equal(("Brain Time", "It's the brain time! Come back and play!"), (n.Title, n.Text));
		Assert.True(n.FireTime > DateTime.Now);
		Do("click Canvas/OptionScene/NotificationButton");
		Assert.Empty(AndroidNotificationCenter.Scheduled);
	}

	[Fact]
	public void PlayerPageShowsTheBrainScoreAndSkillsAgainstTheStrongest()
	{
		string data = Harness.Start();
		Game("lownumber").highscore = 1000;
		// The score is set on the first run and read back after the restart, where the player page
		// shows it.
		Harness.Start("main", data);
		Do("wait 0.5", "click Canvas/TitleScene/PlayerBox", "wait 0.5");
		Assert.Contains("Canvas/PlayerScene/BrainScoreText \"" + GameUtils.ToScoreFormat(1000) + "\"", Harness.Run("show"));
		// With only this game scored, concentration is full and the other skills are shown out of
		// 100.
		Assert.Equal((100, 29, 9), (Bar("CONCENTRATION").elementValue, Bar("JUDGMENT").elementValue, Bar("MEMORY").elementValue));
		Assert.Equal("29% (29/100)", Bar("JUDGMENT").mElementValueText.text);
		Do("click Canvas/PlayerScene/CloseButton", "wait 0.5");
		Assert.NotNull(Harness.Find<TitleScene>());
	}

	[Fact]
	public void RecordsListTheGamesByBestScoreAndPlayTheOneTapped()
	{
		string data = Harness.Start();
		Game("sumnumbers").highscore = 500;
		// Sum's 500 beats Low Number's 300, so Sum is listed first among the twelve games.
		Game("lownumber").highscore = 300;
		Harness.Start("main", data);
		Do("wait 0.5", "click Canvas/TitleScene/PlayerBox", "wait 0.5", "click Canvas/PlayerScene/RecordsButton", "wait 0.5");
		var items = Engine.AllObjects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<HighRecordItem>()).Where(i => i != null).ToList();
		Assert.Equal(12, items.Count);
		Assert.Equal(new[] { "Sum", "Low Number" }, items.Take(2).Select(i => i.mGameNameText.text));
		Assert.Equal("300", items[1].mHighScore.text);
		// Tapping a record opens that game's intro, and its exit returns to the records page.
		Harness.Run(FormattableString.Invariant($"tap {items[1].transform.position.x} {items[1].transform.position.y}"), "wait 0.5");
		Assert.Equal("Low Number", Harness.Find<GameIntroScene>().mGameTitleText.text);
		Do("click Canvas/GameIntroScene/ExitButton", "wait 0.5");
		Assert.NotNull(Harness.Find<GameRecordScene>());
	}

	[Fact]
	public void PlayerPageShowsEmptyBarsWhenEverySkillIsZero()
	{
		Harness.Start();
		Do("wait 0.5", "click Canvas/TitleScene/PlayerBox", "wait 0.5");
		Assert.Contains("Canvas/PlayerScene/BrainScoreText \"0\"", Harness.Run("show"));
		// Fresh data gives a brain score of 0, and every skill bar shows 0 with its slider at 0.
		Assert.All(new[] { "MEMORY", "CONCENTRATION", "PERCEPTION", "SOLVING", "JUDGMENT", "CALCULATION" },
			skill => Assert.Equal((0, 0f), (Bar(skill).elementValue, Bar(skill).mElementSlider.value)));
	}

	[Fact]
	public void GameStringFallsBackToEnglishThenToAnEmptyString()
	{
		string lang = Environment.GetEnvironmentVariable("LANG");
		// LANG is restored and GameString re-initialised in finally, so later tests use the
		// original language.
		try
		{
			Environment.SetEnvironmentVariable("LANG", "ko_KR.UTF-8");
			GameString.Init();
			Assert.Equal("시작", GameString.getString("MENU_START"));
			// A key with no Korean text falls back to English, and an unknown key gives an empty
			// string.
			Assert.Equal("Block Order", GameString.getString("GAME_BLOCK_ORDER"));
			Assert.Equal("", GameString.getString("NO_SUCH_KEY"));
		}
		finally
		{
			Environment.SetEnvironmentVariable("LANG", lang);
			GameString.Init();
		}
	}
}

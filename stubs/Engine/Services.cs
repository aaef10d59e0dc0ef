// Stand-ins for the phone's services. Unity Analytics prints each event. The social platform and
// Google Play Games: there is no account on this machine, so sign-in always refuses and score
// reports fail (each answers on a later frame, as the real services do). The Play Games and Google
// Play services types that the scripts only name get bare declarations.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok }

	public static class Analytics
	{
		public static AnalyticsResult CustomEvent(string name, IDictionary<string, object> data)
		{
			Console.WriteLine("[Analytics] " + name + " " + string.Join(", ", (data ?? new Dictionary<string, object>()).Select(p => p.Key + "=" + p.Value)));
			return AnalyticsResult.Ok;
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowLeaderboardUI();
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active = new GooglePlayGames.PlayGamesPlatform();
		public static ILocalUser localUser => Active.localUser;
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}
}

namespace GooglePlayGames
{
	using GooglePlayGames.BasicApi;
	using UnityEngine;

	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		public static PlayGamesPlatform Instance => (PlayGamesPlatform)Social.Active;
		/// <summary>
		/// Returns the platform that Social.Active already holds, while Play Games' Activate is
		/// what sets Social.Active.
		/// </summary>
		public static PlayGamesPlatform Activate() => Instance;

		public ILocalUser localUser => this;
		public bool authenticated => false;
		public void Authenticate(Action<bool> callback)
		{
			Console.WriteLine("[PlayGames] sign-in refused: no account on this machine");
			Engine.Later(() => callback(false));
		}
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			Console.WriteLine("[PlayGames] score " + score + " for " + board + " not sent: not signed in");
			Engine.Later(() => callback?.Invoke(false));
		}
		public void ShowLeaderboardUI() { Console.WriteLine("[PlayGames] leaderboards: not signed in"); }
		public void ShowLeaderboardUI(string board, LeaderboardTimeSpan span, Action<UIStatus> callback)
		{
			Console.WriteLine("[PlayGames] leaderboard " + board + ": not signed in");
			callback?.Invoke(UIStatus.NotAuthorized);
		}
		/// <summary>
		/// Does nothing, unlike Play Games, which signs the player out.
		/// </summary>
		public void SignOut() { }
	}
}

namespace GooglePlayGames.BasicApi
{
	public enum LeaderboardTimeSpan { Daily = 1, Weekly = 2, AllTime = 3 }
	public enum UIStatus { Valid = 1, InternalError = -2, NotAuthorized = -3 }
	public enum CommonStatusCodes { Success = 0, SignInRequired = 4 }
	public enum Gravity { TOP = 48, BOTTOM = 80, LEFT = 3, RIGHT = 5, CENTER_HORIZONTAL = 1 }
	public struct PlayGamesClientConfiguration { }
	public class PlayerStats { }
}

namespace GooglePlayGames.Native.PInvoke
{
	public class PlatformConfiguration { }
}

namespace Com.Google.Android.Gms.Common.Api
{
	public class Status { }
	public class GoogleApiClient { }
	public class PendingResult<R> { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public class Stats_LoadPlayerStatsResultObject { }
}

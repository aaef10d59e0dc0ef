/*
 * Static wrapper over Unity's Social API with Google Play Games as the platform: it activates the
 * platform once, signs in, reports leaderboard scores and opens leaderboard screens. For each
 * leaderboard, the highest unsent score is kept through GameUtils's stored values. A report made
 * while signed out, or one that fails, is therefore sent again by SendPendingScore, which runs
 * after every sign-in attempt.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class SocialManager
{
    public const string mSpeedTouchLeaderboard = "LEADERBOARD_ID_FIND_FRUITS";
    public const string mArithmeticLeaderboard = "LEADERBOARD_ID_ARITHMETIC";
    public const string mDropOrderLeaderboard = "LEADERBOARD_ID_DROP_ORDER";
    public const string mSpeedCountLeaderboard = "LEADERBOARD_ID_SPEED_COUNT";
    public const string mMakeTenLeaderboard = "LEADERBOARD_ID_MAKE_TEN";
    public const string mLowNumberLeaderboard = "LEADERBOARD_ID_LOW_NUMBER";
    public const string mSameTilesLeaderboard = "LEADERBOARD_ID_SAME_TILES";
    public const string mSumNumbersLeaderboard = "LEADERBOARD_ID_SUM";
    public const string mCountBlocksLeaderboard = "LEADERBOARD_ID_COUNT_BLOCKS";
    public const string mBlockRotationLeaderboard = "LEADERBOARD_ID_ROTATION";
    public const string mBrainScoreLeaderboard = "LEADERBOARD_ID_BRAIN_SCORE";
    public const string mFitBlocksLeaderboard = "LEADERBOARD_ID_FIT_BLOCKS";
    public const string mArrangeNumbersLeaderboard = "LEADERBOARD_ID_ARRANGE_NUMBERS";

    /// <summary>
    /// Set while Authenticate is in progress. A second Login during that time returns without
    /// invoking its callback.
    /// </summary>
    private static bool mAuthing = false;
	private static bool mInit = false;

    public delegate void SocialCallback(bool success, string error);

    /// <summary>
    /// Repeat calls do nothing, because mInit is only ever set to true, so activation happens once.
    /// </summary>
    public static void Init()
    {
        if (mInit)
            return;

        PlayGamesPlatform.Activate();
        mInit = true;
    }

	public static bool IsAuth()
	{	
		return Social.localUser.authenticated;
    }

	public static void Login(SocialCallback callback)
	{
		if (mAuthing)
			return;

        mAuthing = true;
		LogManager.log("> Try to socialmanager login.");

		Social.localUser.Authenticate((bool success) => 
		{
            LogManager.log("> Social Auth: " + success);
            mAuthing = false;

            // This also runs after a failed sign-in, in which case SendScore stops at its auth
            // check for each pending board.
            SendPendingScore();

            if (callback != null)
                callback(success, string.Empty);
        });        
    }

    public static void Logout()
    {
        // The cast requires PlayGamesPlatform to be the active social platform, as Init makes it.
        if (IsAuth())
        {
            ((GooglePlayGames.PlayGamesPlatform)(Social.Active)).SignOut();
        }
    }

    public static void SendScore(string leaderboard, int score, SocialCallback callback)
	{
        LogManager.log("> SendScore leaderboardid: " + leaderboard);

        // The score is stored as pending before reporting. It is cleared only when the report
        // confirms success and no higher score is pending, so a failure leaves it to be retried.
        SetPendingScore(leaderboard, score);

        if (!IsAuth())
        {
            if (callback != null)
                callback(false, "Not Auth");
            return;
        }

        Social.ReportScore(score, leaderboard, (bool success) =>
        {
            LogManager.log("> SendScore success: " + success + ", leaderboardid: " + leaderboard);

            // The pending score is cleared only if this report is at least the stored value. With
            // 500 pending, a successful report of 300 leaves 500 to be sent again.
            if (success && score >= GetPendingScore(leaderboard))
            {
                ResetPendingScore(leaderboard);
            }

            if (callback != null)
                callback(success, string.Empty);
        });
    }

	public static void ShowLeaderboardUI()
	{
        LogManager.log(">> ShowLeaderboardUI ");
		Social.ShowLeaderboardUI ();	
	}

    public static void ShowLeaderboardUI(string leaderboard)
    {
        // Goes through PlayGamesPlatform.Activate() and opens the named board with the all-time
        // span and no callback.
        PlayGamesPlatform.Activate().ShowLeaderboardUI(leaderboard, LeaderboardTimeSpan.AllTime, null);
    }


    /// <summary>
    /// Keeps the maximum: a score lower than the stored one is ignored, so the pending value only
    /// grows until ResetPendingScore writes 0.
    /// </summary>
    public static void SetPendingScore(string leaderboard, int score)
    {
        if (score > GetPendingScore(leaderboard))
            GameUtils.SaveValidateValue("pendingscore_" + leaderboard, score);
    }

    public static void ResetPendingScore(string leaderboard)
    {
        GameUtils.SaveValidateValue("pendingscore_" + leaderboard, 0);
    }

    public static int GetPendingScore(string leaderboard)
    {
        // Defaults to 0 when nothing is stored, which SendPendingScore treats as nothing to send.
        return GameUtils.LoadValidateValue("pendingscore_" + leaderboard, 0);
    }

    public static void SendPendingScore()
    {
        // Lists all thirteen leaderboard constants; a board missing from this array would never
        // have its pending score resent.
        string[] leaderboards = { mMakeTenLeaderboard, mDropOrderLeaderboard, mLowNumberLeaderboard, mSameTilesLeaderboard,  mArithmeticLeaderboard, 
                mSpeedCountLeaderboard, mSpeedTouchLeaderboard, mSumNumbersLeaderboard, mCountBlocksLeaderboard, mBlockRotationLeaderboard,
                mFitBlocksLeaderboard, mArrangeNumbersLeaderboard, mBrainScoreLeaderboard};

        foreach (string leaderboard in leaderboards)
        {
            int score = GetPendingScore(leaderboard);
            if (score > 0)
            {
                Debug.Log("> pending score " + leaderboard + " : " + score + " sending try...");
                SendScore(leaderboard, GetPendingScore(leaderboard), null);
            }
        }
    }
}

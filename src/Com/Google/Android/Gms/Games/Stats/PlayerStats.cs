using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Games.Stats
{
	/// <summary>
	/// A specific player's statistics snapshot.
	/// </summary>
	public interface PlayerStats
	{
		/// <summary>Avg duration of a play session, in seconds.</summary>
		/// <returns></returns>
		float getAverageSessionLength();

		/// <summary>Probability of player churning next day (1-day churn).
		/// </summary>
		/// <returns></returns>
		float getChurnProbability();

		/// <summary>Days since player last played the game.</summary>
		/// <returns></returns>
		int getDaysSinceLastPlayed();

		/// <summary>Num of purchases user made so far.</summary>
		/// <returns></returns>
		int getNumberOfPurchases();

		/// <summary>Num of in-game sessions ever.</summary>
		/// <returns></returns>
		int getNumberOfSessions();

		/// <summary>
		/// Session length percentile (0.0 = the least engaged players; 1.0 = the
		/// most engaged players).
		/// </summary>
		/// <returns></returns>
		float getSessionPercentile();

		/// <summary>Spend percentile (0.0 = the least spending players; 1.0 =
		/// the most spending players).</summary>
		/// <returns></returns>
		float getSpendPercentile();

		/// <summary>Probability to spend more than $0.00 next day.</summary>
		/// <returns></returns>
		float getSpendProbability();

		/// <summary>Probability to be within the Top 5% group of spenders
		/// (highest revenue).</summary>
		/// <returns></returns>
		float getHighSpenderProbability();

		/// <summary>Expected revenue from this user in 28 days.</summary>
		/// <returns></returns>
		float getTotalSpendNext28Days();
	}
}

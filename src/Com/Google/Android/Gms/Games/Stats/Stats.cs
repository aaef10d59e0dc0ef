using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Games.Stats
{
	/// <summary>
	/// Entry point to the Stats API. Use this API to retrieve statistics about player
	/// behavior. These include suggestions about whether a user is currently
	/// likely to churn or otherwise disengage with the game, or whether they are
	/// likely to spend more money in the immediate future. Games can use this
	/// information to, for example, alter spending rates for specific users,
	/// or to otherwise encourage engagement.
	/// </summary>
	public interface Stats
	{
		/// <summary>
		/// Get the latest numbers for the current user. Data cached on-device will
		/// be returned unless the force reload flag is set to true.
		/// </summary>
		/// <returns>
		/// A PendingResult containing all fields in {@link PlayerStats}, or null
		/// if none are available.
		/// </returns>
		/// <param name="client">A connected API client.</param>
		/// <param name="forceReload">If true, this call will clear any locally cached data and
		/// attempt to fetch the latest data from the server. This would commonly be
		/// used for something like a user-initiated refresh. Normally, this should
		/// be set to <code>false</code> to gain advantages of data caching.</param>
		Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject>
			loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient client,
				bool forceReload);
	}
}

namespace Com.Google.Android.Gms.Games.Stats
{
    /// <summary>
    /// Object holding a <see cref="PlayerStats"/> result and its associated status.
    /// </summary>
    public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result
    {
        /// <summary>
        /// Returns the player statistics. The contents of this object will depend on whether
        /// or not the data coming from the server has been used, or the cache. When data is
        /// taken from the server (status should be either {@link GamesStatusCodes#STATUS_OK}
        /// or {@link GamesStatusCodes#STATUS_REAL_TIME_ROOM_NOT_JOINED}), then the data will be
        /// populated. Check the contents of this object against null before use. If the data
        /// is null, use the cache version to obtain the information.
        /// </summary>
        PlayerStats getPlayerStats();
    }
}

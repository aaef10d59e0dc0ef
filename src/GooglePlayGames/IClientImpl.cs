using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.Native.PInvoke;

namespace GooglePlayGames
{

    internal interface IClientImpl
    {
        /// <summary>
        /// Platform-specific pieces the client needs: the platform configuration, the token client,
        /// player stats and popup gravity. The stats and gravity calls take a native API client
        /// pointer.
        /// </summary>
        PlatformConfiguration CreatePlatformConfiguration(PlayGamesClientConfiguration clientConfig);

        /// <summary>
        /// Creates the token client associated with this client.
        /// </summary>
        /// <param name="reset">If set to <c>true</c> reset.</param>
        TokenClient CreateTokenClient(bool reset);

        /// <summary>
        /// Fetches the player stats associated with this client.
        /// </summary>
        /// <returns>The player stats.</returns>
        /// <param name="apiClientPtr">API client pointer.</param>
        /// <param name="callback">Callback.</param>
        void GetPlayerStats(IntPtr apiClientPtr, Action<CommonStatusCodes, PlayerStats> callback);

        /// <summary>
        /// Sets the gravity for popups.
        /// </summary>
        /// <param name="apiClient">API client.</param>
        /// <param name="gravity">Gravity.</param>
        void SetGravityForPopups(IntPtr apiClient, Gravity gravity);
    }
}

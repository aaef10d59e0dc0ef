using System;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    /// <summary>
    /// Call order matters. The Set and Add request options must be applied before authenticating,
    /// and each getter returns a valid value only when its matching request flag was set. Check
    /// NeedsToRun before FetchTokens, and use the getters only after FetchTokens has returned
    /// results.
    /// </summary>
    internal interface TokenClient
    {

        /// <summary>
        /// Gets the email. This will only return a valid result if SetRequestEmail is set.
        /// </summary>
        /// <returns>The email.</returns>
        string GetEmail();

        /// <summary>
        /// Gets the serverside authentication code. This will only return a valid result
        /// if setRequestAuthCode is set.
        /// </summary>
        string GetAuthCode();

        /// <summary>
        /// Gets the id token. This will only return a valid result if SetRequestIdToken is
        /// set
        /// </summary>
        string GetIdToken();

        /// <summary>
        /// Fetch the token for another server. This generates a new authentication code
        /// which will then be sent to the callback.
        /// </summary>
        /// <param name="reAuthenticateIfNeeded">If set to <c>true</c> reauthenticates
        /// if needed to generate the token.</param>
        /// This token can only be used once, so use this with care.
        /// <param name="callback">Callback.</param>
        void GetAnotherServerAuthCode(bool reAuthenticateIfNeeded, Action<string> callback);

        /// <summary>
        /// Signout.
        /// </summary>
        void Signout();

        /// <summary>
        /// Sets the request server side authentication code. call this before authenticating.
        /// </summary>
        /// <param name="flag">Flag.</param>
        /// <param name="forceRefresh">Set the flag to true to get a new authcode. Do this
        /// when the authcode has been used before.</param>
        void SetRequestAuthCode(bool flag, bool forceRefresh);

        /// <summary>
        /// Sets the request e-mail. call this before authenticating.
        /// </summary>
        /// <param name="flag">If set to <c>true</c> flag.</param>
        void SetRequestEmail(bool flag);

        /// <summary>
        /// Sets the request identifier token. call this before authenticating.
        /// </summary>
        /// <param name="flag">If set to <c>true</c> flag.</param>
        void SetRequestIdToken(bool flag);

        /// <summary>
        /// Sets the web client identifier. This should be set to the same
        /// value that's set in the server.
        /// </summary>
        /// <param name="webClientId">Web client identifier.</param>
        void SetWebClientId(string webClientId);

        /// <summary>
        /// Sets the name of the account.
        /// </summary>
        /// <param name="accountName">Account name.</param>
        void SetAccountName(string accountName);

        /// <summary>
        /// Adds the oauth scopes for authenticating.  Call this before authenticating.
        /// </summary>
        /// <param name="scopes">Scopes.</param>
        void AddOauthScopes(string[] scopes);

        /// <summary>
        /// Sets whether or not we hide popups during retrieval. This should not be
        /// false during the user authenticating phase.
        /// </summary>
        /// <param name="flag">If set to <c>true</c> flag.</param>
        void SetHidePopups(bool flag);

        /// <summary>
        /// Returns true if the token needs to run the fetchtoken task.
        /// </summary>
        /// <returns><c>true</c>, if run was needsed, <c>false</c> otherwise.</returns>
        bool NeedsToRun();

        /// <summary>
        /// Fetch the token and call the callback when done. If results are returned, the
        /// token has been parsed, and the getXXX method can be used to retreive the tokens
        /// specified earlier.
        /// </summary>
        /// <param name="callback">Callback.</param>
        void FetchTokens(Action<int> callback);
    }
}

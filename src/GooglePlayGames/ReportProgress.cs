/*
 * Callback signature that reports a progress value for an id, then answers with a success flag.
 */
using System;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}

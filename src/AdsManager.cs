using System;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows an ad once GameConfig.mAdsPerPlayCount plays (or mAdsPerSecs seconds when ads go by time)
/// have passed since the last one, unless ads are disabled by a purchase.
/// </summary>
public class AdsManager
{
	const string mAdsGameID = "ADS_GAME_ID";

	static AdsManager instance = null;

	public static AdsManager shared()
	{
		if (instance == null)
		{
			instance = new AdsManager();
		}
		return instance;
	}

	public void Init()
	{
		Advertisement.Initialize(mAdsGameID, GameConfig.mTestBuild);
	}

	/// <summary>
	/// Shows an ad when one is due, or whenever force is set, and restarts the counters. Returns
	/// whether an ad is now showing; the callback later gets whether it was watched to the end.
	/// </summary>
	public bool CheckShowAds(Action<bool> callback, bool force)
	{
		GameData data = GameManager.instance.gameData;
		bool due = GameConfig.mShowAdsByTime ? Time.time - data.lastAdsShowedTime >= GameConfig.mAdsPerSecs
			: data.playCountAfterAds >= GameConfig.mAdsPerPlayCount;
		if (data.adsDisabled || !(force || due) || !Advertisement.IsReady())
			return false;

		data.playCountAfterAds = 0;
		data.playTimeAfterAds = 0;
		data.lastAdsShowedTime = Time.time;
		data.Save();

		ShowOptions options = new ShowOptions();
		options.resultCallback = (ShowResult result) => callback(result == ShowResult.Finished);
		Advertisement.Show(options);
		return true;
	}
}

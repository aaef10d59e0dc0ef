/*
 * Holds build switches, shared UI colors, store and page identifiers, and ad and review thresholds
 * as static or constant values.
 */
using UnityEngine;

public class GameConfig 
{

	public const bool mTestBuild = false;
	public const bool	mUseAnalystics = true;

	/// <summary>
	/// Red is parsed from a hex string when the class loads; the other game colors are given as 0–1
	/// RGB floats.
	/// </summary>
	public static Color gGameRedColor = GameUtils.hexToColor("E77070FF");
	public static Color gGameBlueColor = new Color(0.408f,0.647f,0.953f);
	public static Color gGameGreenColor = new Color(0.514f,0.741f,0.329f);
	public static Color gGameYellowColor = new Color(0.941f,0.831f,0.318f);

	public static Color gRedButtonColor = new Color(0.937f, 0.522f, 0.49f);
	/// <summary>
	/// The blue, green and yellow button colors repeat the game colors' RGB floats exactly.
	/// </summary>
	public static Color gBlueButtonColor = new Color(0.408f,0.647f,0.953f);
	public static Color gGreenButtonColor = new Color(0.514f,0.741f,0.329f);
	public static Color gYellowButtonColor = new Color(0.941f,0.831f,0.318f);

	public static Color gGreyBgColor = new Color(0.937f, 0.925f, 0.906f);
	public static Color gWrongBgColor = GameUtils.hexToColor("7D8889FF");

	public  static Color gDefaultGameBgColor = GameUtils.hexToColor("95A5A6FF");
	public const string mWebPage = "https://www.elvetro.example";
	// App ID
	public const string mIOSAppID = "IOS_APP_ID";
	public const string mGooglePlayAppID = "com.elvetro.braintime";
	
	public const string mFacebookPageID= "FACEBOOK_PAGE_ID";
	public const string mFacebookPageName = "elvetro";

	public const string mGameLinkUrl = "https://www.elvetro.example/braintime";

	// Dark Cube
	public const string mDarkCubeIOSAppID = "DARKCUBE_IOS_APP_ID";
	public const string mDarkCubeGooglePlayAppID = "com.elvetro.darkcube.e1";
	public const string mDarkCubeWebPage = "https://www.elvetro.example/darkcube";

	public const int mAdsPerPlayCount = 5;
	/// <summary>
	/// 10 * 60 is 600 seconds.
	/// </summary>
	public const int mAdsPerSecs = 10 * 60;

	public const int mReviewAlertCount = 10;

	/// <summary>
	/// Static but not const, so code can change it at runtime, unlike the const values here.
	/// </summary>
	public static bool mShowAdsByTime = false;

	public static int gDefaultGameTime = 50;


}

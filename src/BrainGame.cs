/*
 * Holds the catalog of brain games and each game's display data and saved progress. The first
 * shared() call builds a singleton and fills the static mGameList with twelve fixed entries. Find,
 * getGameList and GetRandomGame read that list, so until shared() has run they see it empty. Each
 * entry's points, level and high score are not kept in fields. They are read and written through
 * GameUtils under keys built from its game ID.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class BrainGame
{
	static BrainGame instance = null;
	/// <summary>
	/// Static catalog in insertion order. Find searches it, getGameList copies it and GetRandomGame
	/// shuffles a copy of it.
	/// </summary>
	public static List<BrainGame> mGameList = new List<BrainGame>();
	/// <summary>
	/// Games not yet handed out by GetRandomGame in the current round; when it is empty, the next
	/// call starts a new round.
	/// </summary>
	public static List<BrainGame> mRandomGameList = new List<BrainGame>();	
	
	public static BrainGame mCurrentGame = null;
	

	// ===============================================================	
	
	public string mSceneName;							// Scenename
	public string mGameID;								// Game unique ID
	public string mGameColor;							// Game color theme
	public string mDisplayTitle;						// Display title
	public string mDisplayGameType;						// Game type by display
	public string mLeaderboardID;						// Leaderboard ID for iOS or Android
	public string mGameDesc;							// Game Description
	
	public string mIntroPrefabPath;						// Prefab path
	public string mContentPrefabPath;

	public int mGameScore;								// Actual game score
	public int mLevelBonusRate;							// Bouns rate
	public int mLevelBonusScore;						// Level bonus score by rate
	public int mFinalScore;								// Final total game score

	public bool mIsNewHighScore = false;				// Set this flag to true if user got new highscore

	public BrainElement mBrainElement;						// braint element
	public int[] mLevelUpPointTable;					// level up
	public System.DateTime mReleaseTime;						// release time

	public static BrainGame shared()
	{
		if ( instance == null )
		{
			instance = new BrainGame();
			instance.InitGameList();
			
		}

		return instance;
	}
	
	void InitGameList()
	{
		// One array shared by every entry, so changing a value in one game's table changes it for
		// all twelve.
		int[] levelUpPointTable = { 0, 300, 1000, 2000, 3500, 5000, 7000, 10000, 13000, 16000, 19000, 20000 };

		// Arguments in order: scene name (also used as content prefab path), game ID,
		// BrainElement, point table, leaderboard key, title, guide text, color hex and release
		// time. GameString is read here, so the texts are fixed when shared() first runs.
		mGameList.Add(CreateBrainGameInfo("LowNumberGame", "com.elvetro.braintime.lownumber", new BrainElement(10,100,10,10,30,10), levelUpPointTable, "LEADERBOARD_ID_LOW_NUMBER", GameString.getString("GAME_LOW_NUMBER"), GameString.getString("GUIDE_LOWNUMBER"), "F39C12FF", new System.DateTime(2017,10,1)));
		mGameList.Add(CreateBrainGameInfo("TenGame", "com.elvetro.braintime.maketen", new BrainElement(10,40,10,100,10,50), levelUpPointTable, "LEADERBOARD_ID_MAKE_TEN", GameString.getString("GAME_MAKE_TEN"), GameString.getString("GUIDE_MAKE_TEN"), "16A085FF", new System.DateTime(2017, 10, 1)));
		mGameList.Add(CreateBrainGameInfo("FitBlockGame", "com.elvetro.braintime.fitblocks", new BrainElement(10,50,80,100,20,10), levelUpPointTable, "LEADERBOARD_ID_FIT_BLOCKS", GameString.getString("GAME_FIT_BLOCKS"), GameString.getString("GUIDE_FIT_BLOCKS"), "E67E22FF", new System.DateTime(2017, 11, 10)));
		mGameList.Add(CreateBrainGameInfo("ArrangeNumberGame", "com.elvetro.braintime.arrangenumbers", new BrainElement(10,50,20,80,30,10), levelUpPointTable, "LEADERBOARD_ID_ARRANGE_NUMBERS", GameString.getString("GAME_ARRANGE_NUMBERS"), GameString.getString("GUIDE_ARRANGE_NUMBERS"), "16A085FF", new System.DateTime(2017, 11, 10)));
		mGameList.Add(CreateBrainGameInfo("SameTilesGame", "com.elvetro.braintime.sametiles", new BrainElement(80,40,20,10,10,10), levelUpPointTable, "LEADERBOARD_ID_SAME_TILES", GameString.getString("GAME_SAME_TILES"), GameString.getString("GUIDE_SAMETILES"), "3498DBFF", new System.DateTime(2017, 10, 1)));
		mGameList.Add(CreateBrainGameInfo("DropOrderGame", "com.elvetro.braintime.droporder", new BrainElement(100,80,80,10,10,10), levelUpPointTable, "LEADERBOARD_ID_DROP_ORDER", GameString.getString("GAME_DROP_ORDER"), GameString.getString("GUIDE_DROPORDER"), "3498DBFF", new System.DateTime(2017, 10, 1)));
		mGameList.Add(CreateBrainGameInfo("SumNumbersGame", "com.elvetro.braintime.sumnumbers", new BrainElement(10,50,20,20,10,80), levelUpPointTable, "LEADERBOARD_ID_SUM", GameString.getString("GAME_SUM_NUMBERS"), GameString.getString("GUIDE_SUMNUMBERS"), "16A085FF", new System.DateTime(2017, 10, 1)));
		mGameList.Add(CreateBrainGameInfo("ArithmeticGame", "com.elvetro.braintime.arithmetic", new BrainElement(10,50,20,30,50,50), levelUpPointTable, "LEADERBOARD_ID_ARITHMETIC", GameString.getString("GAME_ARITHMETIC"), GameString.getString("GUIDE_ARITHMETIC"), "16A085FF", new System.DateTime(2017, 10, 1)));
		mGameList.Add(CreateBrainGameInfo("CountBlocksGame", "com.elvetro.braintime.countblocks", new BrainElement(20,40,100,10,10,30), levelUpPointTable, "LEADERBOARD_ID_COUNT_BLOCKS", GameString.getString("GAME_COUNT_BLOCKS"), GameString.getString("GUIDE_COUNTBLOCKS"), "E67E22FF", new System.DateTime(2017, 10, 1)));
		mGameList.Add(CreateBrainGameInfo("BlockRotationGame", "com.elvetro.braintime.blockrotation", new BrainElement(20,60,100,10,10,10), levelUpPointTable, "LEADERBOARD_ID_ROTATION", GameString.getString("GAME_BLOCKS_ROTATION"), GameString.getString("GUIDE_BLOCKROTATION"), "E67E22FF", new System.DateTime(2017, 10, 1)));
		mGameList.Add(CreateBrainGameInfo("SpeedCountGame", "com.elvetro.braintime.speedcount", new BrainElement(40,60,40,20,10,40), levelUpPointTable,"LEADERBOARD_ID_SPEED_COUNT", GameString.getString("GAME_SPEED_COUNT"), GameString.getString("GUIDE_SPEED_COUNT"), "9B59B6", new System.DateTime(2017, 10, 1)));
		mGameList.Add(CreateBrainGameInfo("SpeedTouchGame", "com.elvetro.braintime.speedtouch", new BrainElement(10,30,60,10,30,10), levelUpPointTable, "LEADERBOARD_ID_FIND_FRUITS", GameString.getString("GAME_SPEED_TOUCH"), GameString.getString("GUIDE_SPEED_TOUCH"), "9B59B6", new System.DateTime(2017, 10, 1)));
				
	}

	/// <summary>
	/// Linear search by exact game ID. Returns the first match, or null when none matches.
	/// </summary>
	public static BrainGame Find(string gameid)
	{
		for ( int i=0; i<mGameList.Count; i++ )
		{
			if ( mGameList[i].mGameID == gameid )
				return mGameList[i];
		}

		return null;
	}

	public BrainGame GetRandomGame()
	{
		// With twelve games, calls 1 to 12 return each game once, and call 13 reshuffles.
		if ( mRandomGameList.Count() == 0 )
		{

			// OrderBy gives each game one Random.value key and sorts by it, producing a shuffled
			// copy; mGameList keeps its order.
			mRandomGameList = mGameList.OrderBy(i => Random.value).ToList();
		}

		// Takes the front game and removes it so it is not returned again in this round.
		BrainGame game = mRandomGameList[0];
		mRandomGameList.RemoveAt(0);

		return game;
	}

	/// <summary>
	/// A new list, so callers can reorder or trim it without touching the catalog; the BrainGame
	/// objects inside are the same instances.
	/// </summary>
	public List<BrainGame> getGameList()
	{
		return new List<BrainGame>(mGameList);
	}

	/// <summary>
	/// Fields not set here, such as the score fields, intro prefab path and display game type, keep
	/// their default values.
	/// </summary>
	public BrainGame CreateBrainGameInfo(string scenename, string gameid, BrainElement element, int[] levelPointTable, string leaderboardid, string displaytitle, string desc, string color, System.DateTime releaseTime)
	{
		return new BrainGame() 
		{ 
			mSceneName = scenename, 
			mContentPrefabPath = scenename,
			mGameID = gameid, 
			mBrainElement = element, 
			mLevelUpPointTable = levelPointTable,
			mGameDesc = desc,			
			mDisplayTitle = displaytitle,
			mGameColor = color,
			mLeaderboardID = leaderboardid,
			mReleaseTime = releaseTime,
		};
	}

	public int GetNextLevelUpPoints()
	{
		// gamelevel starts at 1. At level 1 this returns table[1] = 300 and at level 11 table[11]
		// = 20000; at level 12 or above the index is past the end, so 0 is returned.
		int level = gamelevel;
		if ( mLevelUpPointTable.Length > level )
		{
			return mLevelUpPointTable[level];
		}

		return 0;
	}

	public int GetMaxLevel()
	{
		return mLevelUpPointTable.Length;
	}

	/// <summary>
	/// Each of these three properties calls GameUtils on every get and set, with key prefix plus
	/// mGameID, e.g. "gamepoints_" plus the ID with 0 passed in; gamelevel passes 1.
	/// </summary>
	public int gamepoints
	{
		get { return GameUtils.LoadValidateValue("gamepoints_"+mGameID, 0); }
		set { GameUtils.SaveValidateValue("gamepoints_" + mGameID, value); }
	}

	public int gamelevel
	{
		get { return GameUtils.LoadValidateValue("gamelevel_" + mGameID, 1); }
		set { GameUtils.SaveValidateValue("gamelevel_" + mGameID, value); }
	}

	public int highscore
	{
		get { return GameUtils.LoadValidateValue("highscores_" + mGameID, 0); }
		set { GameUtils.SaveValidateValue("highscores_" + mGameID, value); }
	}
}

/*
 * Keeps player settings, purchase flags and play counters in one object that is written to and
 * read from a single file with BinaryFormatter. GameManager loads it once at startup through Load,
 * which always returns an object: the saved one, or defaults when the file is missing or
 * unreadable. Changes stay in memory until Save overwrites the whole file with every field of this
 * object.
 */
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

[System.Serializable]
public class GameData 
{
	const string mSaveFilename = "gamedata.dat";

	/// <summary>
	/// Serialized with the other private fields, so after Load it holds whatever the file stored,
	/// not necessarily "1.0".
	/// </summary>
	string version = "1.0";
		
	/// <summary>
	/// Field names and types make up the file layout. Renaming or retyping one can make older files
	/// fail to load, and Load then returns defaults.
	/// </summary>
	float mLastAdsShowedTime;
	int mPlayCount;
	float mPlayTime;

	int mPlayCountAfterAds;
	float mPlayTimeAfterAds;

	bool mSoundMute;
	bool mMusicMute;	
	int mBGMNumber;

	bool mAdsUnlocked;

	bool mPurchasedGamePack;
	bool mAdsDisabled;

	// alert review count.
	int mPlayCountAfterReviewAlert;
	bool mDiableReviewAlert;
	
	// Local notification 사용 유무
	bool mDisableLocalNotification;

	// 친구기능.
	bool mUseSocialScore;

	/// <summary>
	/// Limits deserialization to the GameData type. Any other type name in the stream throws
	/// SerializationException, which Load catches and answers with defaults.
	/// </summary>
	sealed class GameDataBinder : SerializationBinder
	{
		public override System.Type BindToType(string assemblyName, string typeName)
		{
			if ( typeName == typeof(GameData).FullName )
				return typeof(GameData);

			throw new SerializationException("Unexpected type in gamedata: " + typeName);
		}
	}

	public void validate()
	{

	}

	public bool disableLocalNotification
	{
		get {return mDisableLocalNotification;}
		set {mDisableLocalNotification = value;}
	}

	public bool disableReviewAlert
	{
		get {return mDiableReviewAlert;}
		set {mDiableReviewAlert = value;}
	}

	public int playCountAfterReviewAlert
	{
		get { return mPlayCountAfterReviewAlert; }
		set { mPlayCountAfterReviewAlert = value; }
	}
	
	public bool purchasedGamePack
	{
		get { return mPurchasedGamePack; }
		set { mPurchasedGamePack = value; }
	}

	public bool useSocialScore
	{
		get { return mUseSocialScore; }
		set { mUseSocialScore = value; }
	}

	public bool adsDisabled
	{
		get { return mAdsDisabled; }
		set { mAdsDisabled = value; }
	}

	public bool adsUnlocked
	{
		get { return mAdsUnlocked; }
		set { mAdsUnlocked = value; }
	}

	public int bgmNumber
	{
		get { return mBGMNumber; }
		set { mBGMNumber = value; }
	}

	public bool soundMute
	{
		get { return mSoundMute; }
		set { mSoundMute = value; }
	}

	public bool musicMute
	{
		get { return mMusicMute; }
		set { mMusicMute = value; }
	}

	public float lastAdsShowedTime
	{
		get { return mLastAdsShowedTime; }
		set { mLastAdsShowedTime = value; }
	}

	public int playCount
	{
		get { return mPlayCount; }
		set { mPlayCount = value; }
	}

	public float playTime
	{
		get { return mPlayTime; }
		set { mPlayTime = value; }
	}

	public int playCountAfterAds
	{
		get { return mPlayCountAfterAds; }
		set { mPlayCountAfterAds = value; }
	}

	public float playTimeAfterAds
	{
		get { return mPlayTimeAfterAds; }
		set { mPlayTimeAfterAds = value; }
	}

	/// <summary>
	/// One call adds to the total, the since-ads and the since-review counters together.
	/// </summary>
	public void AddPlayCount(int count)
	{
		mPlayCount += count;
		mPlayCountAfterAds += count;
		mPlayCountAfterReviewAlert += count;
	}

	public void AddPlayTime(float time)
	{
		mPlayTime += time;
		mPlayTimeAfterAds += time;
	}

	/// <summary>
	/// Buying the pack also turns ads off; passing false clears both.
	/// </summary>
	public void PurchasedGamePack(bool flag)
	{
		mPurchasedGamePack = flag;
		mAdsDisabled = flag;
	}

	public void Print()
	{
		LogManager.log( "[Game Data]"+
								"\n-----------------------------" +
								"\n> version: "+version+
								"\n> list ads showed: "+mLastAdsShowedTime +
								"\n> play count: "+ playCount +
								"\n> play times: "+playTime +
								"\n-----------------------------" );
		
	}

	public bool Save()
	{
		try
		{
			BinaryFormatter bf = new BinaryFormatter();
		
			// Unity Application class
			string path = Application.persistentDataPath + "/"+mSaveFilename;
			// File.Create creates or truncates the file. Save returns false and logs instead of
			// throwing on any exception.
			FileStream file = File.Create(path);
		
			// save serialized GameData object to file
			bf.Serialize(file, this);
		
			// close file stream
			file.Close();		

			Debug.Log("> Gamedata is saved: "+path);

			return true;
		}
		catch ( System.Exception e )
		{
			Debug.LogError("> Failed to save gamedata: "+e.Message);
		}

		return false;
	}
	
	// Load game data from game data file
	public static GameData Load()
	{
		try
		{
			// Gamedata Path in Device
			string path = Application.persistentDataPath + "/"+mSaveFilename;
			if (File.Exists(path))
			{
				// Serializer
				BinaryFormatter bf = new BinaryFormatter();
				// The binder has to be set before Deserialize for the type check to apply.
				bf.Binder = new GameDataBinder();
			
				// Open file; the using declaration closes it also when an error is thrown below.
				using FileStream file = File.Open(path, FileMode.Open);
			
				// Load serialized file as gamedata object
				GameData newData = (GameData)bf.Deserialize(file);
				newData.validate();

				// Close file stream
				file.Close();
				
				Debug.Log("> gamedata is loaded:"+path);

				// Print logs only the version, last ads time, play count and play time.
				newData.Print();

				return newData;
			}
			else
			{
				Debug.Log("> gamedata file not exist:"+path);
			}
		}
		catch ( System.Exception e )
		{
			Debug.LogError("> Failed to load gamedata: "+e.Message);
		}
		
		// Create new game data
		return new GameData();
	}
}

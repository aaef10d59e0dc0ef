using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the sound effects and the looping background tune picked in the options (GameData.bgmNumber 0 or 1).
/// </summary>
public class AudioManager : MonoBehaviour
{
	public AudioClip mMenuAudio;
	public AudioClip mTouchAudio;
	public AudioClip mMissAudio;
	public AudioClip mCorrectAudio;
	public AudioClip mEndAudio;
	public AudioClip mChallengeResultAudio;
	public AudioClip mBGM1Audio;
	public AudioClip mBGM2Audio;

	static AudioManager instance = null;

	AudioSource mMusicSource;
	List<AudioSource> mEffectSources = new List<AudioSource>();
	bool mSoundMute;

	/// <summary>
	/// A game scene played alone has no AudioManager, so one without clips is made there.
	/// </summary>
	public static AudioManager shared()
	{
		if (instance == null)
			instance = new GameObject("AudioManager").AddComponent<AudioManager>();
		return instance;
	}

	void Awake()
	{
		if (instance == null)
			instance = this;
		mMusicSource = gameObject.AddComponent<AudioSource>();
		mMusicSource.loop = true;
	}

	void Start()
	{
		CheckAudioMute();
		PlayBackgroundMusic();
	}

	// Without GameManager (a game scene played alone) the settings come from the saved file.
	GameData gameData
	{
		get { return GameManager.instance != null ? GameManager.instance.gameData : GameData.Load(); }
	}

	/// <summary>
	/// Plays on an idle effect source, adding one when all are busy, so sounds can overlap.
	/// </summary>
	public void PlayEffect(AudioClip clip)
	{
		AudioSource source = mEffectSources.Find(s => !s.isPlaying);
		if (source == null)
		{
			source = gameObject.AddComponent<AudioSource>();
			mEffectSources.Add(source);
		}
		source.mute = mSoundMute;
		source.clip = clip;
		source.Play();
	}

	public bool IsPlaying(AudioClip clip)
	{
		return mEffectSources.Exists(s => s.isPlaying && s.clip == clip);
	}

	public void PlayBackgroundMusic()
	{
		mMusicSource.clip = gameData.bgmNumber == 0 ? mBGM1Audio : mBGM2Audio;
		mMusicSource.Play();
	}

	public void CheckAudioMute()
	{
		GameData data = gameData;
		mSoundMute = data.soundMute;
		mMusicSource.mute = data.musicMute;
		foreach (AudioSource source in mEffectSources)
			source.mute = mSoundMute;
	}
}

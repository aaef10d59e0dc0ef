/*
 * Startup object. Awake sets the static instance and initializes strings, ads, quality, saved
 * data, social login support and the camera. Start hides every screen object and then shows the
 * title. Other screens reach shared state through instance, mainly gameData, and switch screens
 * with the Goto methods, each calling a screen's ShowAnimation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;

public class GameManager : MonoBehaviour 
{
	public Camera mMainCamera;
	public Canvas mainCanvas;
	public GameObject mTitleScene;
	public GameObject mOptionScene;
	public GameObject mDifficultyScene;
	public GameObject mPlayerScene;
	public GameObject mGameRecordScene;

	public static GameManager instance = null;

	GameData mGameData = null; 

	void Awake()
	{
		if ( instance == null ) 
		{
			instance = this;

			
		}

		

		GameString.Init();

		AdsManager.shared().Init();
		
		Application.targetFrameRate = 60;

		// Quality setting
		ApplyQualityOption();

		// 게임 데이터 로드
		mGameData = GameData.Load();

		SocialManager.Init();

		InitCamera();
	}

	// Use this for initialization
	void Start () 
	{

		// 옵션 화면을 사라지게를 한다.
		mOptionScene.SetActive(false);
		mDifficultyScene.SetActive(false);

		mTitleScene.SetActive(false);		// 타이틀 
		mPlayerScene.SetActive(false);
		mGameRecordScene.SetActive(false);
		
		// Screens are deactivated first so only the title is brought in.
		GotoTitle();
		
		SocialManager.Login(null);
		
	}
	// Quality setting
	public void ApplyQualityOption()
	{
		// Picks the quality level named "Fantastic" by its index; if no level has that name,
		// quality is left unchanged.
		string qname = "Fantastic";
		string[] qualityNames = QualitySettings.names;
		for ( int index = 0; index< qualityNames.Length; index++)
		{
			if ( qualityNames[index] == qname )
			{
				QualitySettings.SetQualityLevel(index, true);
				break;
			}
		}
	}

	void InitCamera()
	{
		Vector2 resolution = GameUtils.GetGameViewSize();
		Debug.Log( "> Resolution " + resolution.x+" x "+resolution.y );

		Camera.main.orthographic = true;
		// A size of half the height, with the camera centered on half width and height, makes the
		// view span 0 to width and 0 to height. For example 1080x1920 gives size 960 at (540, 960,
		// -1000).
		Camera.main.orthographicSize = resolution.y*0.5f;
		Camera.main.transform.localPosition = new Vector3(resolution.x*0.5f, resolution.y*0.5f, -1000f);
		Camera.main.nearClipPlane = 0.3f;
		Camera.main.farClipPlane = 3000f;
		Camera.main.transform.localRotation = Quaternion.identity;
	}


	public GameData gameData
	{
		get { return mGameData; }
	}

	public void GotoTitle()
	{
		mTitleScene.GetComponent<TitleScene>().ShowAnimation();
	}

	public void GotoOption()
	{
		mOptionScene.GetComponent<OptionScene>().ShowAnimation();
	}

	public void GotoDifficulty()
	{
		mDifficultyScene.GetComponent<DifficultyScene>().ShowAnimation();
	}



	public void GotoPlayerScene()
	{
		mPlayerScene.GetComponent<PlayerScene>().ShowAnimation();
	}

	public void GotoRecordScene()
	{
		mGameRecordScene.GetComponent<GameRecordScene>().ShowAnimation();
	}


	// Properties

	public float scaleFactor
	{
		get { return mainCanvas.scaleFactor; }
	}
	
	public void SetMainCamera()
	{
		mMainCamera.enabled = true;
	}

	public void GotoFacebook()
	{
	}

	public void GotoReview()
	{
		var menu = new Dictionary<string, object>();
		menu["menu"] = "review";
		// Logs the review menu event before opening the Google Play page for the app ID from
		// GameConfig.
		Analytics.CustomEvent("Menu", menu);

		Application.OpenURL("market://details?id=" + GameConfig.mGooglePlayAppID);
	}
}

/*
 * Shows one game as a menu button. It finds the game by mGameID, fills in title and level, shows a
 * New badge based on release age and play record, and sends clicks to TitleScene.OnPlayGame.
 */
using UnityEngine;
using UnityEngine.UI;

public class BrainGameBox : MonoBehaviour 
{
	public TitleScene mTitleScene;
	public string mGameID;
	public Text mText;

	public Text mLevelText;
	public Image mLevelBgImage;

	public Image mNewImage;

	Button mButton;
	BrainGame mBrainGame = null;

	void Awake()
	{
		mButton = GetComponent<Button>();
		mButton.onClick.AddListener(OnClicked);

		mNewImage.gameObject.SetActive(false);
	}

	void Start()
	{
		UpdateUI();
	}
	
	public string gameid
	{
		get { return mGameID; }
		set { mGameID = value; UpdateUI(); }
	}

	public void UpdateUI()
	{
		mBrainGame = BrainGame.Find( mGameID );
		if ( mBrainGame != null )
		{
			mText.text = mBrainGame.mDisplayTitle;
 
			int level = mBrainGame.gamelevel;

			mLevelText.text = level.ToString();

			
			// 604800 seconds is 7 days and 2592000 is 30 days. A game released 10 days ago shows
			// New only while its high score is 0; after 40 days it never does.
			double passedTime = (System.DateTime.Now - mBrainGame.mReleaseTime).TotalSeconds;
			if ( (passedTime <= 604800) || ((passedTime <= 2592000) && (mBrainGame.highscore < 1)) ) // 일주일 이내이거나, 한달 이내 게임 중 플레이한 기록이 없으면 New를 표시해준다.
			{
				mNewImage.gameObject.SetActive(true);
				GetComponent<Image>().color = GameUtils.hexToColor ( "3498db" );

			}
			else
			{
				mNewImage.gameObject.SetActive(false);
				GetComponent<Image>().color = GameUtils.hexToColor ( "16A085FF" );
			}
			
		
		}
		else
		{
			mText.text = "Error";
		}
	}

	void OnClicked()
	{
		// mBrainGame stays null when Find failed, so clicks on an "Error" box do nothing.
		if(mBrainGame != null){
			mTitleScene.OnPlayGame(mBrainGame.mGameID);
		}
		
	}
}

/*
 * Row in a high-score list showing one game's name, level and score. Assigning gameid looks the
 * game up through BrainGame.Find and refreshes the row. A click passes that id to clickHandler
 * when one is set.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class HighRecordItem : MonoBehaviour
{
	public Text mHighScore;
	public Text mLevelText;
	public Text mGameNameText;
	private string mGameID;
	public delegate void OnClickHandler(string gameid);
	public OnClickHandler clickHandler = null;

	public string gameid {
		set { 
			mGameID = value;
			UpdateUI();
		}
		get { 
			return mGameID;
		}
	}

	public void UpdateUI()
	{
		BrainGame game = BrainGame.Find(mGameID);

		if(game != null){
			mGameNameText.text = game.mDisplayTitle;
			mLevelText.text = game.gamelevel.ToString();
		}else{
			mLevelText.text = "Error";
		}
	}

	public void OnClicked()
	{
		if(clickHandler != null)
			clickHandler(mGameID);
	}

	public int highscore {
		set {
			mHighScore.text = GameUtils.ToScoreFormat(value); 
		}
	}


}

/*
 * Level badge: assigning gamelevel or clear redraws the "LV n" label, the background color, and a
 * highlight color that differs for cleared levels.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class LevelItem : MonoBehaviour
{
	public Text mLevelText;
	public Image mLevelImage;

	bool mClear = false;
	int mGameLevel;

	Image mBgImage;

	Color mBgColor;

	void Awake()
	{
		mBgImage = GetComponent<Image>();
	}

	public Color bgColor {
		set {
			mBgColor = value;
		}
	}

	public int gamelevel {
		get {
			return mGameLevel;
		}
		set { 
			mGameLevel = value;
			UpdateUI();
		}
	}

	public bool clear {
		get {
			return mClear;
		}
		set { 
			mClear = value;
			UpdateUI();
		}
	}

	private void UpdateUI()
	{
		// bgColor only stores the color, so it shows at the next gamelevel or clear assignment.
		// Those setters need Awake to have found the Image first.
		mBgImage.color = mBgColor;

        mLevelText.text = "LV " + mGameLevel.ToString();
        
        if(mClear == true){
            mLevelImage.color = GameUtils.hexToColor("F1C40F");
		} else {
            mLevelImage.color = GameUtils.hexToColor("BDC3C7");
		}			
	}


	
}

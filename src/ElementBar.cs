/*
 * Drives one labeled slider bar. Setting elementValue, maxElementValue or isDisplayValueEnabled
 * stores the value and redraws through UpdateUI, while textColor and elementName write straight to
 * the texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class ElementBar : MonoBehaviour 
{
	public Text mElementNameText;
	public Text mElementValueText;
	public Slider mElementSlider;

	int mMaxElementValue;
	int mElementValue;
	/// <summary>
	/// When false, UpdateUI clears the value text but still sets the slider fill.
	/// </summary>
	bool mDisplayValueEnabled = true;
	bool mDisplayIncludeMaxValue = true;

	public Color textColor
	{
		set 
		{
			mElementNameText.color = value;
			mElementValueText.color = value;

		}
	}

	public bool isDisplayValueEnabled
	{
		get { return mDisplayValueEnabled;}
		set 
		{
			mDisplayValueEnabled = value; 
			UpdateUI();
		}
	}

	public string elementName
	{
		get { return mElementNameText.text; }
		set { mElementNameText.text = value; }
	}

	public int maxElementValue
	{
		get { return mMaxElementValue; }
		set 
		{ 
			mMaxElementValue = value; 
			UpdateUI();
		}
	}

	public int elementValue
	{
		get { return mElementValue;}
		set 
		{
			mElementValue = value;
			UpdateUI();
		}
	}

	/// <summary>
	/// Fill is value/max capped at 1, e.g. 30 of 100 gives 0.3; a max of 0 gives an empty bar.
	/// </summary>
	public void UpdateUI()
	{
		float fillAmount = mMaxElementValue == 0 ? 0 : (float)mElementValue/(float)mMaxElementValue;
		// The cap keeps the slider full when the value exceeds the max: 150 of 100 fills to 1.0,
		// and the text shows "100% (150/100)".
		fillAmount = Mathf.Min(1.0f, fillAmount);

		if ( mDisplayValueEnabled )
		{
			if ( mDisplayIncludeMaxValue )
			{
				// The percent of the fill, e.g. 30/100 shows "30% (30/100)".
				mElementValueText.text = Mathf.RoundToInt(fillAmount * 100) + "% "  + "(" + mElementValue + "/" + mMaxElementValue + ")";
			}
			else
			{
				// Plain value only, without percent or max.
				mElementValueText.text = mElementValue.ToString();
			}
		}
		else
		{
			mElementValueText.text = "";
		}

		mElementSlider.value = fillAmount;
	}
}

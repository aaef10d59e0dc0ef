using UnityEngine;

/// <summary>
/// Shows a BrainElement on six ElementBar children named by GameString's skill keys (MEMORY,
/// CONCENTRATION, PERCEPTION, SOLVING, JUDGMENT, CALCULATION); each value is out of 100.
/// </summary>
public class BrainElementBox : MonoBehaviour
{
	BrainElement mElement;

	public BrainElement element
	{
		get { return mElement; }
		set
		{
			mElement = value;
			SetBar("MEMORY", mElement.memory);
			SetBar("CONCENTRATION", mElement.concentration);
			SetBar("PERCEPTION", mElement.perception);
			SetBar("SOLVING", mElement.solving);
			SetBar("JUDGMENT", mElement.judgment);
			SetBar("CALCULATION", mElement.calculation);
		}
	}

	void SetBar(string key, int value)
	{
		ElementBar bar = transform.Find(key).GetComponent<ElementBar>();
		bar.elementName = GameString.getString(key);
		bar.maxElementValue = 100;
		bar.elementValue = value;
	}
}

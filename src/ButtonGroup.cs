/*
 * Caches the first Button and Text found on this object or its children in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonGroup : MonoBehaviour 
{
	public Button button;
	public Text text;

	void Awake()
	{
		button = transform.GetComponentInChildren<Button>();
		text = transform.GetComponentInChildren<Text>();
	}
}

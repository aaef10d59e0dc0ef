using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Modal message box built from a prefab. Create instantiates it under a parent, and ShowMessage
/// sets the text, shows only the buttons that the type needs and scales the panel in. Each button
/// passes a fixed code to the stored callback and then destroys the popup after a short delay.
/// </summary>
public class Popup : MonoBehaviour 
{
	public enum PopupType
	{
        AlertPopup,
		YesNoPopup,
		YesNoCancelPopup
    }

    /// <summary>
    /// Result codes are 0 from OK/Yes, 1 from No and 2 from Cancel.
    /// </summary>
    public delegate void PopupCallback(int result);

	public Text mText;
	public PopupType mPopupType;
	public GameObject mContentPanel;

    public ButtonGroup mOKButtonGroup;
	public ButtonGroup mNoButtonGroup;
    public ButtonGroup mCancelButtonGroup;

    private PopupCallback mCallback;

    /// <summary>
    /// Returns null and shows nothing when the prefab can't be loaded from Resources. The parent
    /// must be a RectTransform, or the cast throws.
    /// </summary>
    public static Popup Create(Transform parent, string message, PopupType type = PopupType.AlertPopup, PopupCallback callback = null)
    {
        Popup popup = null;
        Rect prect = ((RectTransform)parent).rect;

        GameObject prefab = Resources.Load("Prefabs/UI/Popup") as GameObject;
        if (prefab != null)
        {
            GameObject obj = Object.Instantiate(prefab, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity, parent);
            popup = obj.GetComponent<Popup>();
            popup.ShowMessage(message, callback, type);
        }

        return popup;
    }

	void Awake () 
	{

	}

	void ShowMessage(string mesg, PopupCallback callback, PopupType type = PopupType.AlertPopup)
	{
		mText.text = mesg;
		mPopupType = type;

        // All three groups are hidden first, so only the type's own buttons end up visible
        // whatever the prefab's defaults are. A type outside the three cases shows no buttons.
        mOKButtonGroup.gameObject.SetActive(false);
        mNoButtonGroup.gameObject.SetActive(false);
        mCancelButtonGroup.gameObject.SetActive(false);

		if (mPopupType == PopupType.AlertPopup)
        {
            mOKButtonGroup.text.text = GameString.getString("BUTTON_OK");
            mOKButtonGroup.gameObject.SetActive(true);
        }
        else if (mPopupType == PopupType.YesNoPopup)
        {
            mOKButtonGroup.text.text = GameString.getString("BUTTON_YES");
            mNoButtonGroup.text.text = GameString.getString("BUTTON_NO");

            mOKButtonGroup.gameObject.SetActive(true);
            mNoButtonGroup.gameObject.SetActive(true);
        }
        else if (mPopupType == PopupType.YesNoCancelPopup)
        {
            mOKButtonGroup.text.text = GameString.getString("BUTTON_YES");
            mNoButtonGroup.text.text = GameString.getString("BUTTON_NO");
            mCancelButtonGroup.text.text = GameString.getString("BUTTON_CANCEL");

            mOKButtonGroup.gameObject.SetActive(true);
            mNoButtonGroup.gameObject.SetActive(true);
            mCancelButtonGroup.gameObject.SetActive(true);
        }

        mCallback = callback;

        // Starts the panel at a tenth of full size and tweens it to full size over 0.3 with an
        // overshooting OutBack ease.
        mContentPanel.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        mContentPanel.transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f).SetEase(Ease.OutBack, 1f);

    }

    public void OnOK()
    {
        if (mCallback != null)
            mCallback(0);

        // The callback runs before destruction is scheduled, and Unity's delayed Destroy keeps the
        // object alive for 0.2 seconds afterwards.
        Destroy(gameObject, 0.2f);
    }

    public void OnNo()
    {
        if (mCallback != null)
            mCallback(1);

        Destroy(gameObject, 0.2f);
    }

    public void OnCancel()
    {
        if (mCallback != null)
            mCallback(2);

        Destroy(gameObject, 0.2f);
    }
}

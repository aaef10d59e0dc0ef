/*
 * Displays one operator slot of the puzzle. Setting op to an empty string shows the blank
 * background; any other value hides it and shows the matching operator sprite with a short
 * punch-scale animation.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// An operator tile of the arithmetic game
/// </summary>
public class ArithmeticOpTile : MonoBehaviour
{
    public Sprite[] opSprites;
    public Image backgroundImage;
    public Image opImage;

    /// <summary>
    /// Starts empty, matching the operator image that Awake hides.
    /// </summary>
    private string mOperator = string.Empty;

    private void Awake()
    {
        opImage.gameObject.SetActive(false);
    }

    public string op
    {
        get {
            return mOperator;
        }
        set {
            mOperator = value;
            if (mOperator == string.Empty)
            {
                opImage.gameObject.SetActive(false);
                backgroundImage.gameObject.SetActive(true);
            }
            else
            {
                opImage.gameObject.SetActive(true);
                backgroundImage.gameObject.SetActive(false);
                // opSprites must be ordered +, -, *, /; any other non-empty string keeps the
                // previously shown sprite.
                switch(mOperator)
                {
                    case "+":
                        opImage.sprite = opSprites[0];
                        break;
                    case "-":
                        opImage.sprite = opSprites[1];
                        break;
                    case "*":
                        opImage.sprite = opSprites[2];
                        break;
                    case "/":
                        opImage.sprite = opSprites[3];
                        break;
                }
                // A brief scale punch that marks the newly placed operator.
                transform.DOPunchScale(new Vector3(0.2f, 0.2f, 0.2f), 0.3f, 1, 1);
            }
        }
    }
}

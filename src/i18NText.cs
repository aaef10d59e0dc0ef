/*
 * On Awake, replaces the Text's content, used as a key, through GameString.
 */
using UnityEngine;
using UnityEngine.UI;

public class i18NText : MonoBehaviour 
{

    void Awake()
    {
        Text t = GetComponent<Text>();
        t.text = GameString.getString(t.text);
    }

}

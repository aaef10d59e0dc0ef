/*
 * Runs a countdown: half a second after OnReadyStart it shows the object, displays one number per
 * second, then hides it and calls the stored callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ReadyDisplay : MonoBehaviour
{
    public delegate void OnCallback();

    private OnCallback mCallback;

    public Text mReadyText;
    private int mReadyTime = 3;

    void Awake()
    {
        gameObject.SetActive (false);
    }

    public void OnReadyStart( int time, OnCallback callback )
    {
        mCallback = callback;
        mReadyTime = time;
        // Invoke looks up the method by name, so renaming startReady breaks this.
        Invoke ( "startReady", 0.5f );
    }

    public void startReady()
    {
        gameObject.SetActive (true);
        // Activation comes first because an inactive object cannot start coroutines.
        StartCoroutine (Ready ());
    }
    public void OnReadyEnd(  )
    {
        gameObject.SetActive (false);
        mCallback ();
    }

    IEnumerator Ready()
    {
        // Time 3 shows 3, 2, 1; a time below 1 ends at once.
        for ( int i = mReadyTime ; i >= 1 ; i-- )
        {
            mReadyText.text = i.ToString();
            yield return new WaitForSeconds(1.0f);
        }
        OnReadyEnd ();
    }
}

/*
 * Saves a timestamped PNG screenshot under the persistent data path when S is pressed, scaled up
 * by superSize.
 */
using UnityEngine;
 
public class ScreenShots : MonoBehaviour
{
    public int superSize = 1;
    void LateUpdate()
    {
        string file = System.String.Format("{0}/screen_{1}.png", Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));

        if (Input.GetKeyDown("s"))
        {
            Application.CaptureScreenshot(file, superSize);
            UnityEngine.Debug.Log("> screen shot: " + file);
        }
        

    }
}

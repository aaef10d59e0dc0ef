/*
 * Sets up the scene camera and starts the play page. Awake publishes the instance and configures
 * an orthographic camera. Start hands the current session's content path to the page and starts
 * it.
 */
using UnityEngine;

public class BrainGameManager : MonoBehaviour {
	public static BrainGameManager instance = null;

	public Camera  mCamera;

    public Canvas  mCanvas;

	private void Awake()
	{
		instance = this;

        InitBrainGame();
	}

    private void InitBrainGame()
    {
        // A camera is added here only when the scene has none. Otherwise, only an mCamera assigned
        // beforehand is configured.
        if (Camera.allCamerasCount == 0)
        {
            mCamera = gameObject.AddComponent<Camera>();
        }

        if (mCamera != null)
        {

            mCamera.tag = "MainCamera";

			Vector2 size = GameUtils.GetGameViewSize();

			Debug.Log ("> Resolution " + size.x + " x " + size.y);

            mCamera.enabled = true;

            mCamera.orthographic = true;
            mCamera.orthographicSize = size.y * 0.5f;
			// Centering on half the view size puts the world origin at the view's bottom-left
			// corner.
			mCamera.transform.localPosition = new Vector3(size.x * 0.5f, size.y * 0.5f, -1000.0f);
            mCamera.nearClipPlane = 0.3f;
            mCamera.farClipPlane = 3000.0f;
            mCamera.transform.localRotation = Quaternion.identity;
        }
    }

    public float scaleFactor
    {
        get { return mCanvas.scaleFactor; }
    }

    void Start()
    {
        GameObject panel = mCanvas.transform.Find("GamePanelTemplate").gameObject;
        PlayPage playPage = panel.GetComponent<PlayPage>();
        if (GameSession.shared().currentGame != null) playPage.gameContent = GameSession.shared().currentGame.mContentPrefabPath;
        playPage.PlayGame();
    }
}

/*
 * Game list screen that animates in on start and whenever it is re-enabled. It leaves through a
 * 0.2 hide, either back to the title or into a selected game via GameSession.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class GameListScene : BaseScene 
{

	// Use this for initialization
	void Start () 
	{
		ShowAnimation();
		SceneManager.sceneUnloaded += OnSceneUnloaded;
	}

	public void OnClose()
	{
		HideAnimation(() => {
			SceneManager.UnloadSceneAsync("GameListScene");
			GameManager.instance.GotoTitle();
		}, 0.2f);
	}

	public void OnPlayGame(string gamename)
	{
		HideAnimation(() => {
			GameSession.shared().StartGameList(this,gamename);
		}, 0.2f);
	}

	public void OnEnable()
	{
		ShowAnimation();
		
	}
	

	void OnDestroy()
	{
		// Unsubscribes from the static sceneUnloaded event so it no longer calls into this
		// destroyed object.
		SceneManager.sceneUnloaded -= OnSceneUnloaded;
	}

    void OnSceneUnloaded(Scene scene)
    {
        Debug.Log("scene name" + scene.name + " is unloaded");
    }
}

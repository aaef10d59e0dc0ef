// The frame every game scene shares in the console player: BrainGameManager, a camera, a canvas
// with the child "GamePanelTemplate" carrying PlayPage (HUD, ready countdown, pause panel, content
// panel), and the game's controller, made from its prefab (also kept in Resources under
// "Prefabs/" + the scene name, for PlayPage's restart).
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameFrame
{
	public Camera camera;
	public Canvas canvas;
	public PlayPage page;

	/// <summary>Registers the scene; the function makes the controller's prefab (a template from
	/// Build.Prefab holding the GameController; it is made to fill the content panel) and may use the frame's camera and canvas.</summary>
	public static void Register(string scene, Func<GameFrame, GameObject> controller)
	{
		SceneManager.Register(scene, () =>
		{
			var f = new GameFrame();
			var manager = new GameObject("BrainGameManager").AddComponent<BrainGameManager>();
			f.camera = Build.Camera("Camera", true);
			f.canvas = Build.Canvas();
			manager.mCamera = f.camera;
			manager.mCanvas = f.canvas;
			f.page = Build.Full(f.canvas.transform, "GamePanelTemplate").AddComponent<PlayPage>();
			Transform panel = f.page.transform;
			f.page.mGameContentPanel = Build.Full(panel, "ContentPanel");

			HUDDisplay hud = Build.Node(panel, "HUDDisplay", 0, 880, 1080, 160).AddComponent<HUDDisplay>();
			hud.mTimeSlider = Build.Slider(hud.transform, "TimeSlider", 0, 50, 900, 20);
			hud.mTimeText = Build.Text(hud.transform, "TimeText", "", -400, -20, 200, 60);
			hud.mScoreText = Build.Text(hud.transform, "ScoreText", "", 0, -20, 400, 60);
			hud.mPauseButton = Build.Button(hud.transform, "PauseButton", "II", f.page, "OnGamePause", 440, -20, 120, 120);
			f.page.mHUDDisplay = hud;

			ReadyDisplay ready = Build.Node(panel, "ReadyDisplay", 0, 0, 400, 400).AddComponent<ReadyDisplay>();
			ready.mReadyText = Build.Text(ready.transform, "ReadyText", "", 0, 0, 400, 400);
			f.page.mReadyDisplay = ready;

			GameObject pause = Build.Full(panel, "PausePanel");
			Build.Image(pause.transform, "Background", new Color(0, 0, 0, 0.5f), 0, 0, 1080, 1920);
			Build.Button(pause.transform, "ResumeButton", "RESUME", f.page, "OnGameResume", 0, 200);
			Build.Button(pause.transform, "RestartButton", "RESTART", f.page, "OnGameRestart", 0, 0);
			Build.Button(pause.transform, "ExitButton", "EXIT", f.page, "OnGameExit", 0, -200);
			f.page.mPauseDisplay = pause;

			GameObject prefab = controller(f);
			var rt = (RectTransform)prefab.transform;
			rt.anchorMin = Vector2.zero; rt.anchorMax = Vector2.one; rt.sizeDelta = Vector2.zero;
			Resources.Add("Prefabs/" + scene, prefab);
			f.page.mGameController = UnityEngine.Object.Instantiate(prefab, panel).GetComponent<GameController>();
		});
	}
}

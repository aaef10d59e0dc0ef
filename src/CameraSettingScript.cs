/*
 * Sets the main camera to an orthographic view whose world origin is the screen's bottom-left
 * corner.
 */
using System;
using System.Reflection;
using UnityEngine;

public class CameraSettingScript : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		
		InitCamera();
	}

	private void InitCamera()
	{
		// The window's size, so that one unit is one pixel of what is drawn.
		float width = Screen.width;
		float height = Screen.height;

		// Camera.main must find a camera tagged MainCamera when Awake runs.
		Camera.main.orthographic = true;
		Camera.main.orthographicSize = height * 0.5f;
		Camera.main.transform.localPosition = new Vector3(width * 0.5f, height * 0.5f, -1000.0f);
		Camera.main.nearClipPlane = 0.3f;
		Camera.main.farClipPlane = 3000.0f;
		Camera.main.transform.localRotation = Quaternion.identity;
	}

	private Vector2 GetMainGameViewSize()
	{
		// Reads the editor's game view size by reflection on an internal static method.
		// Type.GetType finds this type only where the UnityEditor assembly is loaded.
		System.Type gameViewType = System.Type.GetType("UnityEditor.GameView,UnityEditor");
		MethodInfo GetSizeOfMainGameView = gameViewType.GetMethod("GetSizeOfMainGameView", 
			BindingFlags.NonPublic | BindingFlags.Static);
		object res= GetSizeOfMainGameView.Invoke(null,null);
		return (Vector2)res;
	}
}

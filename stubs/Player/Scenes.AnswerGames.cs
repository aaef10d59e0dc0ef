// The answer-button games' scenes in the console player.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void AnswerGames()
	{
		GameFrame.Register("LowNumberGame", f =>
		{
			GameObject tile = Build.Prefab("Tile", 200, 200);
			Build.Add<Image>(tile);
			Build.Add<Button>(tile);
			Build.Add<Tile>(tile);
			Build.Text(tile.transform, "Number", "", 0, 0, 200, 200);
			GameObject controller = Build.Prefab("LowNumberGameController", 1080, 1500);
			Build.Add<Image>(controller);
			controller.AddComponent<LowNumberGameController>().mTilePrefab = tile;
			return controller;
		});
	}
}

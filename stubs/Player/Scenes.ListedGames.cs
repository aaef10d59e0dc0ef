// The scenes of the four listed games whose controllers were written from their guides: Make 10,
// Same Tiles, Drop Order and Find Fruits.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void ListedGames()
	{
		GameFrame.Register("TenGame", f =>
		{
			GameObject controller = Build.Prefab("TenGameController");
			Build.Add<Image>(controller);
			controller.AddComponent<TenGameController>().mTilePrefab = NumberTile<NumberTile>("NumberTile", false);
			return controller;
		});

		GameFrame.Register("SameTilesGame", f =>
		{
			GameObject tile = Build.Prefab("ColorTile");
			Build.Add<Image>(tile);
			Build.Add<Button>(tile);
			Build.Add<ColorTile>(tile);
			GameObject controller = Build.Prefab("SameTilesGameController");
			Build.Add<Image>(controller);
			controller.AddComponent<SameTilesGameController>().mTilePrefab = tile;
			return controller;
		});

		GameFrame.Register("DropOrderGame", f =>
		{
			GameObject controller = Build.Prefab("DropOrderGameController");
			var c = controller.AddComponent<DropOrderGameController>();
			c.mCamera = Solid(controller.transform, "Camera", typeof(Camera)).GetComponent<Camera>();
			c.mBoard = Solid(controller.transform, "Board");
			c.mBlockPrefab = Solid(null, "DropBlock", typeof(MeshRenderer), typeof(BoxCollider), typeof(DropBlock));
			return controller;
		});

		// Blank art: one sprite a kind, named so that show tells them apart.
		GameFrame.Register("SpeedTouchGame", f =>
		{
			GameObject tile = Build.Prefab("Tile");
			Build.Add<Image>(tile);
			Build.Add<Button>(tile);
			GameObject controller = Build.Prefab("SpeedTouchGameController");
			Build.Add<Image>(controller);
			var c = controller.AddComponent<SpeedTouchGameController>();
			c.mTilePrefab = tile;
			c.mFruitSprites = Build.Sprites("Apple", "Banana", "Cherry", "Grape");
			c.mOtherSprites = Build.Sprites("Leaf", "Stone", "Carrot", "Mushroom");
			return controller;
		});
	}
}

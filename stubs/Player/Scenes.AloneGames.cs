// The scenes of the games played alone (not in BrainGame's list): Memory Block, Select Shape Color,
// Number Five, Pop Color, Block Race and Block Jump. 3D pieces are plain objects with the renderers,
// colliders, bodies and animators their scripts look for; each game's own camera sits in its controller.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>A 3D object under the parent, or a template for Instantiate when there is none.</summary>
	static GameObject Solid(Transform parent, string name, params Type[] components)
	{
		var g = new GameObject(name, components);
		if (parent != null) g.transform.SetParent(parent, false); else Engine.MakeAsset(g);
		return g;
	}

	static void AloneGames()
	{
		// The road of Block Race and Block Jump: game layer, player block 0.5 up, a camera behind it
		// that follows it, and the trigger item block; returns the item template.
		GameObject Road(GameObject controller, Type player, Type item, out GameObject layer, out GameObject body, out Camera camera)
		{
			layer = Solid(controller.transform, "GameLayer");
			body = Solid(layer.transform, "Player", typeof(MeshRenderer), typeof(BoxCollider), typeof(Rigidbody), player);
			body.transform.localPosition = new Vector3(0, 0.5f, 0);
			GameObject cam = Solid(layer.transform, "Camera", typeof(Camera), typeof(BlockRaceCameraScript));
			cam.transform.localPosition = new Vector3(0, 4, -6);
			cam.transform.localRotation = Quaternion.Euler(20, 0, 0);
			camera = cam.GetComponent<Camera>();
			GameObject template = Solid(null, "ItemBlock", typeof(MeshRenderer), typeof(BoxCollider), item);
			template.GetComponent<BoxCollider>().isTrigger = true;
			return template;
		}

		GameFrame.Register("MemoryBlockGame", f =>
		{
			GameObject block = Solid(null, "MemoryBlock", typeof(MeshRenderer), typeof(BoxCollider), typeof(Animator), typeof(MemoryBlock));
			Solid(block.transform, "ColorFace", typeof(MeshRenderer)).transform.localPosition = new Vector3(0, 0, -0.51f);
			GameObject controller = Build.Prefab("MemoryBlockGameController");
			var c = controller.AddComponent<MemoryBlockGameController>();
			c.mCamera = Solid(controller.transform, "Camera", typeof(Camera)).GetComponent<Camera>();
			c.mBlockBoard = Solid(controller.transform, "BlockBoard", typeof(Animator), typeof(MemoryBlockBoard)).GetComponent<MemoryBlockBoard>();
			c.mBlockBoard.mBlockPrefab = block;
			return controller;
		});

		GameFrame.Register("SelectShapeColorGame", f =>
		{
			GameObject shape = Solid(null, "ShapeBlock");
			shape.transform.localScale = new Vector3(300, 300, 1);
			GameObject controller = Build.Prefab("SelectShapeColorGameController");
			var c = controller.AddComponent<SelectShapeColorGameController>();
			c.mShapeBlockPrefab = shape;
			c.mGameLayer = Solid(controller.transform, "GameLayer");
			c.mCamera = Solid(controller.transform, "Camera", typeof(Camera)).GetComponent<Camera>();
			return controller;
		});

		GameFrame.Register("NumberFiveGame", f =>
		{
			GameObject tile = NumberTile<NumberFiveTile>("NumberFiveTile", true, 280);
			GameObject controller = Build.Prefab("NumberFiveGameController");
			Build.Add<Image>(controller);
			var c = controller.AddComponent<NumberFiveGameController>();
			c.mTilePrefab = tile;
			c.mSlots = new GameObject[9];
			for (int i = 0; i < 9; i++) c.mSlots[i] = Build.Node(controller.transform, "Slot" + i, (i % 3 - 1) * 300, (1 - i / 3) * 300, 280, 280);
			return controller;
		});

		GameFrame.Register("PopColorGame", f =>
		{
			GameObject tile = Build.Prefab("ColorTile");
			Build.Add<Image>(tile);
			Build.Add<ColorTile>(tile);
			GameObject controller = Build.Prefab("PopColorGameController");
			var c = controller.AddComponent<PopColorGameController>();
			c.mTilePrefab = tile;
			c.mBoardPanel = Build.Node(controller.transform, "BoardPanel", 0, -60, 1000, 1400);
			return controller;
		});

		// Block Race's player runs forward by its body's velocity at the block's own z speed (the
		// scripts keep that velocity's z when the arrow keys set x); Block Jump's moves itself.
		GameFrame.Register("BlockRaceGame", f =>
		{
			GameObject controller = Build.Prefab("BlockRaceGameController");
			var c = controller.AddComponent<BlockRaceGameController>();
			c.mItemBlockPrefab = Road(controller, typeof(PlayerBlock), typeof(ItemBlock), out c.mGameLayer, out GameObject player, out c.mCamera);
			c.mPlayer = player.GetComponent<PlayerBlock>();
			player.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, c.mPlayer.GetZSpeed());
			return controller;
		});

		GameFrame.Register("BlockJumpGame", f =>
		{
			GameObject controller = Build.Prefab("BlockJumpGameController");
			var c = controller.AddComponent<BlockJumpGameController>();
			c.mItemBlockPrefab = Road(controller, typeof(BlockJumpPlayer), typeof(BlockJumpLandItem), out c.mGameLayer, out GameObject player, out c.mCamera);
			c.mPlayer = player.GetComponent<BlockJumpPlayer>();
			return controller;
		});
	}
}

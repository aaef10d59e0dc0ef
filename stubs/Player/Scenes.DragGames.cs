// The drag and tap games' scenes in the console player: Fit Blocks, Arrange Numbers, Rotation.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void DragGames()
	{
		GameFrame.Register("FitBlockGame", f =>
		{
			GameObject cell = Build.Prefab("FitBlock");
			Build.Add<Image>(cell);
			Build.Add<FitBlock>(cell);
			GameObject empty = Build.Prefab("EmptyBlock");
			Build.Add<Image>(empty);
			Build.Add<EmptyBlock>(empty);
			GameObject group = Build.Prefab("FitBlockGroup");
			Build.Add<FitBlockGroup>(group).mFitBlockPrefab = cell;

			GameObject controller = Build.Prefab("FitBlockGameController", 1080, 1920);
			Build.Add<Image>(controller);
			var c = controller.AddComponent<FitBlockGameController>();
			c.mTilePrefab = cell;
			c.mEmptyBlockPrefab = empty;
			c.mBlockGroupPrefab = group;
			c.mBoardPanel = Build.Node(controller.transform, "Board", 0, 250, 900, 900);
			c.mBlockSlotPanel = Build.Node(controller.transform, "BlockSlots", 0, -600, 1080, 240);
			c.mBlockSlots = new GameObject[5];
			for (int i = 0; i < 5; i++) c.mBlockSlots[i] = Build.Node(c.mBlockSlotPanel.transform, "Slot" + (i + 1), -432 + 216 * i, 0, 200, 200);
			return controller;
		});

		GameFrame.Register("ArrangeNumberGame", f =>
		{
			GameObject tile = Build.Prefab("ArrangeNumber", 200, 200);
			Build.Add<Image>(tile);
			Build.Add<ArrangeNumber>(tile);
			Build.Text(tile.transform, "Number", "", 0, 0, 200, 200);

			GameObject controller = Build.Prefab("ArrangeNumbersGameController", 1080, 1920);
			var c = controller.AddComponent<ArrangeNumbersGameController>();
			c.mTilePrefab = tile;
			c.mBoardPanel = Build.Node(controller.transform, "Board", 0, 0, 900, 900);
			c.mRemainTimeText = Build.Text(controller.transform, "RemainTime", "", 0, 560, 400, 100);
			c.mClearPanel = Build.Image(controller.transform, "ClearPanel", Color.white, 0, 0, 800, 400).gameObject;
			Build.Text(c.mClearPanel.transform, "Text", "CLEAR", 0, 0, 800, 400);
			return controller;
		});

		GameFrame.Register("BlockRotationGame", f =>
		{
			GameObject block = new GameObject("RotationBlock");
			Build.Add<MeshRenderer>(block);
			Build.Add<BoxCollider>(block);
			Build.Add<RotationBlock>(block);
			GameObject face = new GameObject("ColorFace");
			face.transform.SetParent(block.transform, false);
			face.transform.localPosition = new Vector3(0, 0, -0.51f);
			face.transform.localScale = new Vector3(0.8f, 0.8f, 0.02f);
			Build.Add<MeshRenderer>(face);
			Engine.MakeAsset(block);

			// The controller's Start puts its camera 100 in front of the camera's parent: here the
			// screen's centre, where the board (at the controller's centre) stands.
			var rig = new GameObject("CameraRig");
			rig.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
			f.camera.transform.SetParent(rig.transform, true);

			GameObject controller = Build.Prefab("BlockRotationGameController", 1080, 1920);
			var c = controller.AddComponent<BlockRotationGameController>();
			c.mCamera = f.camera;
			c.mBlockBoard = new GameObject("BlockRotationBoard").AddComponent<BlockRotationBoard>();
			c.mBlockBoard.transform.SetParent(controller.transform, false);
			c.mBlockBoard.mBlockPrefab = block;
			c.mBlockBoard.mProblemLayer = new GameObject("ProblemLayer");
			c.mBlockBoard.mProblemLayer.transform.SetParent(c.mBlockBoard.transform, false);
			c.mBlockBoard.mAnswerLayer = new GameObject("AnswerLayer");
			c.mBlockBoard.mAnswerLayer.transform.SetParent(c.mBlockBoard.transform, false);
			c.mRotationDisplayText = Build.Text(controller.transform, "RotationText", "", 0, 700, 900, 100);
			return controller;
		});
	}
}

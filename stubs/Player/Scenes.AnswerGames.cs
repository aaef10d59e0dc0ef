// The answer-button games' scenes in the console player.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void AnswerGames()
	{
		GameFrame.Register("LowNumberGame", f =>
		{
			GameObject tile = NumberTile<Tile>("Tile", true, 200);
			GameObject controller = Build.Prefab("LowNumberGameController", 1080, 1500);
			Build.Add<Image>(controller);
			controller.AddComponent<LowNumberGameController>().mTilePrefab = tile;
			return controller;
		});

		GameFrame.Register("SumNumbersGame", f =>
		{
			GameObject controller = Build.Prefab("NumberSumGameController");
			Build.Add<Image>(controller);
			var sum = controller.AddComponent<NumberSumGameController>();
			sum.mNumberTilePrefab = NumberTile<NumberTile>("NumberTile", false);
			sum.mAnswerTilePrefab = NumberTile<AnswerTile>("AnswerTile", true);
			return controller;
		});

		GameFrame.Register("ArithmeticGame", f =>
		{
			GameObject controller = Build.Prefab("ArithmeticGameController");
			Build.Add<Image>(controller);
			var game = controller.AddComponent<ArithmeticGameController>();
			game.mQuestionTilePrefab = NumberTile<ArithmeticTile>("QuestionTile", false);
			GameObject blank = Build.Prefab("QuestionBlankTile", 120, 120);
			var op = blank.AddComponent<ArithmeticOpTile>();
			op.backgroundImage = Build.Image(blank.transform, "Background", Color.gray, 0, 0, 120, 120);
			op.opImage = Build.Image(blank.transform, "Op", Color.black, 0, 0, 120, 120);
			op.opSprites = Build.Sprites("Plus", "Minus", "Multiply", "Divide");
			game.mQuestionBlankTilePrefab = blank;
			game.mExamplePanel = Build.Full(controller.transform, "ExamplePanel");
			game.mAnswerPanel = Build.Node(controller.transform, "AnswerPanel", 0, -600, 1080, 200);
			string[] ops = { "+", "-", "*", "/" };
			for (int i = 0; i < 4; i++)
			{
				Button b = Build.Button(game.mAnswerPanel.transform, "Answer" + i, ops[i], null, null, -360 + i * 240, 0, 200, 160);
				b.onClick.AddPersistentListener(game, "OnAnswerClicked", ops[i]);
			}
			game.mMultiplyAnswerButton = game.mAnswerPanel.transform.Find("Answer2").gameObject;
			game.mDivisionAnswerButton = game.mAnswerPanel.transform.Find("Answer3").gameObject;
			return controller;
		});

		GameFrame.Register("CountBlocksGame", f =>
		{
			var block = new GameObject("Block");
			block.AddComponent<MeshRenderer>();
			block.AddComponent<BoxCollider>();
			block.AddComponent<Block>();
			Engine.MakeAsset(block);
			GameObject controller = Build.Prefab("CountBlockGameController");
			var game = controller.AddComponent<CountBlockGameController>();
			var camera = new GameObject("Camera");
			camera.transform.SetParent(controller.transform, false);
			game.mCamera = camera.AddComponent<Camera>();
			game.mAnswerTilePrefab = NumberTile<AnswerTile>("AnswerTile", true);
			var board = new GameObject("BlockBoard");
			board.transform.SetParent(controller.transform, false);
			game.mBlockBoard = board.AddComponent<BlockBoard>();
			game.mBlockBoard.mBlockPrefab = block;
			game.mBlockBoard.mBlockContentForPivot = new GameObject("BlockContent");
			game.mBlockBoard.mBlockContentForPivot.transform.SetParent(board.transform, false);
			return controller;
		});

		GameFrame.Register("SpeedCountGame", f =>
		{
			GameObject controller = Build.Prefab("SpeedCountGameController");
			Build.Add<Image>(controller);
			var game = controller.AddComponent<SpeedCountGameController>();
			GameObject item = Build.Prefab("SpeedCountItem", 80, 80);
			Build.Add<Image>(item);
			Build.Add<SpeedCountItem>(item);
			game.mItemPrefab = item;
			game.mShapeSprites = Build.Sprites("Circle", "Square", "Triangle", "Star");
			game.mBoardPanel = Build.Node(controller.transform, "BoardPanel", 0, 150, 1000, 1100);
			game.mAnswerPanel = Build.Node(controller.transform, "AnswerPanel", 0, -650, 1080, 200);
			game.mAnswerTiles = new SpeedCountAnswerTile[4];
			for (int i = 0; i < 4; i++)
			{
				Button b = Build.Button(game.mAnswerPanel.transform, "AnswerTile" + i, "", null, null, -360 + i * 240, 0, 200, 160);
				game.mAnswerTiles[i] = b.gameObject.AddComponent<SpeedCountAnswerTile>();
				game.mAnswerTiles[i].mText = b.GetComponentInChildren<Text>(true);
				b.onClick.AddPersistentListener(game, "OnAnswerClicked", game.mAnswerTiles[i]);
			}
			return controller;
		});
	}

	/// <summary>A tile prefab with an image, its script and a number label that the script finds.</summary>
	static GameObject NumberTile<T>(string name, bool button, float size = 140) where T : Component
	{
		GameObject tile = Build.Prefab(name, size, size);
		Build.Add<Image>(tile);
		if (button) Build.Add<Button>(tile);
		Build.Add<T>(tile);
		Build.Text(tile.transform, "Number", "", 0, 0, size, size);
		return tile;
	}
}

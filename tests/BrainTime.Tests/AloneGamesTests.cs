/*
 * Plays each solo game through its scene with scripted commands (waits in seconds, taps, drags in
 * screen pixels, arrow keys), then checks the components in the scene, the score and the
 * background colour. One test calls the private CheckSamePropertyBlock by reflection on a bare
 * controller, and the swipe test relies on the rule it pins down. Every check reads state at a
 * moment set by the waits before it, so the checks depend on how far each game has run by then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Harness;

/// <summary>The games played alone from their own scenes, as the player builds them.</summary>
public class AloneGamesTests
{

	[Fact]
	public void MemoryBlockShowsRedTilesThenJudgesTapsThroughTheCamera()
	{
		Harness.Start("MemoryBlockGame");
		Harness.Run("wait 3");
		List<MemoryBlock> blocks = All<MemoryBlock>(), red = blocks.Where(b => b.memory).ToList();
		Assert.Equal((9, 2), (blocks.Count, red.Count));
		Assert.All(red, b => Assert.Equal(GameConfig.gGameRedColor, b.faceColor));
		// One more second hides the whole board, so the taps below have to find blocks by
		// position, not by a visible face.
		Harness.Run("wait 1");
		Assert.All(blocks, b => Assert.True(b.GetComponent<Animator>().GetBool("hidden") && !b.transform.Find("ColorFace").gameObject.activeSelf));

		// A tap on a red block gives 10. A plain block then takes the score back to 0, stays
		// hidden and turns the camera background to the wrong colour, yet the round goes on:
		// finding the second red grows the board from 9 to 16 blocks within 0.8 seconds.
		Harness.Run("wait 0.5", TapOn(red[0]), "wait 0.1");
		Assert.Equal(10, Score);
		MemoryBlock plain = blocks.First(b => !b.memory);
		Harness.Run(TapOn(plain), "wait 0.1");
		Assert.Equal((0, true), (Score, plain.hidden));
		Assert.Equal(GameConfig.gWrongBgColor, Harness.Find<MemoryBlockGameController>().mCamera.backgroundColor);
		Harness.Run(TapOn(red[1]), "wait 0.8");
		Assert.Equal(16, All<MemoryBlock>().Count);
	}

	[Fact]
	public void SelectShapeColorSwipesTheShapeAndScoresAgainstTheLastOne()
	{
		Harness.Start("SelectShapeColorGame");
		Harness.Run("wait 3");
		Polygon first = Harness.Find<Polygon>();
		Assert.Equal(first.mShape == Polygon.Shape.TRIANGLE ? 3 : 4, first.GetComponent<MeshFilter>().mesh.vertices.Length);
		Assert.Contains(new[] { Color.red, Color.green, Color.blue }, c => c == first.mColor && c == first.mRenderer.material.color);
		// Dragging from x 540 to x 200 swipes left. CheckSamePropertyBlock returns true when there
		// is no previous block, so the first swipe scores whichever way it goes, and the shape
		// leaves to x -540.
		Harness.Run("drag 540 900 200 900", "wait 0.7");
		Assert.Equal((-540f, 10), (first.transform.position.x, Score));
		Polygon next = All<Polygon>().Last();
		// A shared shape or colour means the second shape must go the same way (left). Sharing
		// neither means the opposite way, a drag right to x 900.
		bool shares = next.mShape == first.mShape || next.mColor == first.mColor;
		Harness.Run(shares ? "drag 540 900 200 900" : "drag 540 900 900 900", "wait 0.7");
		Assert.Equal(20, Score);
	}

	[Fact]
	public void CheckSamePropertyBlockWantsTheSameWayOnlyWhenShapeOrColourIsShared()
	{
		var game = new GameObject("game").AddComponent<SelectShapeColorGameController>();
		MethodInfo check = typeof(SelectShapeColorGameController).GetMethod("CheckSamePropertyBlock", BindingFlags.Instance | BindingFlags.NonPublic);
		GameObject Block(Polygon.Shape shape, Color color)
		{
			var p = new GameObject("block").AddComponent<Polygon>();
			(p.mShape, p.mColor) = (shape, color);
			return p.gameObject;
		}
		// The current block is always a red triangle, and Check passes the previous block, its
		// direction and the new direction. A blue triangle shares the shape, so only the same
		// direction (1, 1) is right. A green rectangle shares nothing, so only the opposite one
		// (1, -1) is.
		bool Check(GameObject prev, int prevDir, int dir) => (bool)check.Invoke(game, new object[] { prev, prevDir, Block(Polygon.Shape.TRIANGLE, Color.red), dir });
		Assert.True(Check(null, 1, -1));
		Assert.Equal((true, false), (Check(Block(Polygon.Shape.TRIANGLE, Color.blue), 1, 1), Check(Block(Polygon.Shape.TRIANGLE, Color.blue), 1, -1)));
		Assert.Equal((true, false), (Check(Block(Polygon.Shape.RECTANGLE, Color.red), -1, -1), Check(Block(Polygon.Shape.RECTANGLE, Color.red), -1, 1)));
		Assert.Equal((true, false), (Check(Block(Polygon.Shape.RECTANGLE, Color.green), 1, -1), Check(Block(Polygon.Shape.RECTANGLE, Color.green), 1, 1)));
	}

	[Fact]
	public void NumberFiveTilesFillEmptySlotsAndCountDownToRemoval()
	{
		Harness.Start("NumberFiveGame");
		Harness.Run("wait 4.3");
		List<NumberFiveTile> tiles = All<NumberFiveTile>();
		Assert.Equal(3, tiles.Select(t => t.transform.parent.name).Distinct().Count(n => n.StartsWith("Slot")));
		Assert.All(tiles, t => Assert.InRange(t.count, 1, 4));
		NumberFiveTile tile = tiles[0];
		// Taps the tile count minus one times, so a tile at 3 gets two taps and is left at 1. The
		// next tap takes it to zero, which removes it within 0.6 seconds.
		for (int i = tile.count; i > 1; i--) Harness.Run(TapOn(tile));
		Assert.Equal(1, tile.count);
		Harness.Run(TapOn(tile), "wait 0.6");
		Assert.False(tile);
	}

	[Fact]
	public void NumberFiveTapPastZeroIsAMissThatFreezesTouch()
	{
		Harness.Start("NumberFiveGame");
		Harness.Run("wait 3.9");
		NumberFiveTile tile = All<NumberFiveTile>()[0], other = All<NumberFiveTile>()[1];
		int count = other.count;
		// Makes count plus one taps; from 2 it taps at i 2, 1 and 0. Two of these reach zero and
		// the third is the miss past zero, which disables the tile and turns it and the board
		// background to the wrong colour.
		for (int i = tile.count; i >= 0; i--) Harness.Run(TapOn(tile));
		Assert.Equal((0, false, GameConfig.gWrongBgColor), (tile.count, tile.enabled, tile.bgColor));
		Assert.Equal(GameConfig.gWrongBgColor, Harness.Find<NumberFiveGameController>().GetComponent<Image>().color);
		// Touch is frozen right after the miss, so this tap leaves the other count alone; 0.1
		// seconds later the same tap counts down again.
		Harness.Run(TapOn(other));
		Assert.Equal(count, other.count);
		Harness.Run("wait 0.1", TapOn(other));
		Assert.Equal(count - 1, other.count);
		Harness.Run("wait 0.5");
		Assert.False(tile);
	}

	[Fact]
	public void PopColorBuildsTheSevenByNineBoard()
	{
		Harness.Start("PopColorGame");
		Harness.Run("wait 2.6", "tap 540 960");
		List<ColorTile> tiles = All<ColorTile>();
		Assert.Equal((63, 7, 9), (tiles.Count, tiles.Select(t => t.transform.position.x).Distinct().Count(), tiles.Select(t => t.transform.position.y).Distinct().Count()));
		// Numbers stay below 5, and any two tiles with the same number share a background colour,
		// so each number maps to exactly one colour.
		Assert.All(tiles, t => Assert.True(t.number < 5 && tiles.All(o => o.number != t.number || o.bgColor == t.bgColor)));
	}

	[Theory, InlineData("BlockRaceGame"), InlineData("BlockJumpGame")]
	public void BlockRoadSteersByArrowsScoresHitsAndDropsBlocksBehind(string scene)
	{
		Harness.Start(scene);
		Harness.Run("wait 3");
		// dynamic lets one test drive both scenes, whose controller and player types differ,
		// through the members they share: mCamera, blockType and OnPlayerTriggered.
		dynamic game = Harness.Find<GameController>();
		Color background = game.mCamera.backgroundColor;
		Rigidbody body = Harness.Find<Rigidbody>();
		dynamic player = body.GetComponent<MonoBehaviour>();
		Assert.InRange((int)player.blockType, 0, 3);
		Assert.Equal(BlockRaceGameController.blockcolors[player.blockType], body.GetComponent<Renderer>().sharedMaterial.color);
		Harness.Run("key LeftArrow", "wait 0.2");
		Assert.True(body.velocity.x == -5 && body.transform.localPosition.x < -0.5f);
		Harness.Run("key RightArrow");
		Assert.Equal(5, body.velocity.x);

		List<Transform> items = All<BoxCollider>().Where(c => c.isTrigger).Select(c => c.transform).OrderBy(t => t.position.z).ToList();
		Assert.All(items, t => Assert.InRange(t.localPosition.x, -2, 2));
		Assert.Contains(items, t => ((dynamic)t.GetComponent<MonoBehaviour>()).blockType == 1);
		Transform near = items[0], beside = items[1];
		// The two nearest trigger items sit side by side at the same z, more than 5 ahead of the
		// player, forming one row across the road.
		Assert.True(near.position.z > body.position.z + 5 && near.position.z == beside.position.z && near.position.x != beside.position.x);
		dynamic item = near.GetComponent<MonoBehaviour>();
		// Gives the player the near item's type, stops its sideways motion and puts it in that
		// lane. It then waits the distance plus 1.2, divided by 5, treating 5 as the forward
		// speed; 6 units ahead gives a wait of 1.44 seconds.
		player.blockType = item.blockType;
		body.velocity = new Vector3(0, 0, body.velocity.z);
		body.position = new Vector3(near.position.x, body.position.y, body.position.z);
		Harness.Run(FormattableString.Invariant($"wait {(near.position.z - body.position.z + 1.2f) / 5}"));
		// A destroyed Unity object converts to false, so the matched item is gone and scored 10. A
		// second later its row partner is gone too, and new items lie more than 25 ahead.
		Assert.Equal((false, 10), ((bool)near, Score));
		Harness.Run("wait 1");
		Assert.False(beside);
		Assert.True(All<BoxCollider>().Where(c => c.isTrigger).Max(c => c.transform.position.z) > body.position.z + 25);
		Harness.Run("key LeftArrow", "wait 1");
		Assert.True(body.velocity.x == 0 && body.transform.localPosition.x <= -2 && body.transform.localPosition.x > -2.2f);

		player.blockType = 0;
		// Calls the trigger handler directly, skipping physics, with the first two trigger items
		// while the player's type is 0. The background turns to the wrong colour and is back to
		// its first colour 0.3 seconds later.
		foreach (BoxCollider miss in All<BoxCollider>().Where(c => c.isTrigger).Take(2)) game.OnPlayerTriggered(body.gameObject, miss);
		Assert.Equal(GameConfig.gWrongBgColor, game.mCamera.backgroundColor);
		Harness.Run("wait 0.3");
		Assert.Equal(background, game.mCamera.backgroundColor);
	}

	[Fact]
	public void BlockRaceGuideModeRunsToTheEdgeEachTouchHeadsFor()
	{
		Harness.Start("BlockRaceGame");
		Harness.Run("wait 3");
		PlayerBlock player = Harness.Find<PlayerBlock>();
		// Guide mode alone runs the player to the left edge within a second, and each TouchedDown
		// then sends it to the other edge.
		player.SetPlayerGuideMode(true);
		Harness.Run("wait 1");
		Assert.True(player.IsPlayerLeftEnd() && player.transform.localPosition.x <= -2 && player.transform.localPosition.x > -2.2f);
		player.TouchedDown();
		Harness.Run("wait 1");
		Assert.True(player.IsPlayerRightEnd() && player.transform.localPosition.x >= 2 && player.transform.localPosition.x < 2.2f);
	}
}

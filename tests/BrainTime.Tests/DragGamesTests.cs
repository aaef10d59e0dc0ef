using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Harness;

public class DragGamesTests
{
	static string Drag(params Vector2[] p) => "drag " + string.Join(" ", p.Select(v => FormattableString.Invariant($"{v.x} {v.y}")));
	static string Tap(Vector2 p) => FormattableString.Invariant($"tap {p.x} {p.y}");
	static object Call(object o, string method, params object[] args) =>
		o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, args);

	[Fact]
	public void FitBlocksScoresAPieceOnlyWhereItFits()
	{
		Harness.Start("FitBlockGame");
		Harness.Run("wait 3");
		var c = Harness.Find<FitBlockGameController>();
		var cells = c.mBoardPanel.GetComponentsInChildren<EmptyBlock>().Select(e => (Vector2)e.transform.position).ToList();
		var pieces = c.GetComponentsInChildren<FitBlockGroup>();
		// A piece's cells from its centre at board scale; it is held a tenth of its height above the pointer.
		Vector2[] Cells(FitBlockGroup g) => g.GetComponentsInChildren<FitBlock>().Select(b => (Vector2)(b.transform.position - g.transform.position) / g.transform.localScale.x).ToArray();
		Vector2 Lift(FitBlockGroup g) => new Vector2(0, ((RectTransform)g.transform).rect.height * 0.1f);
		FitBlockGroup a = pieces[0], b = pieces[1];
		Vector2[] ca = Cells(a), cb = Cells(b);

		Vector2 fit = cells.Select(x => x - ca[0]).First(t => ca.All(o => cells.Any(x => (x - t - o).magnitude < 5)));
		// Dropped a little off the cells, once grown to board scale, it snaps onto them.
		Vector2 drop = fit - Lift(a) + new Vector2(40, -30);
		Harness.Run(Drag(a.transform.position, drop, drop), "wait 0.3");
		Assert.Equal(10 * a.blockCount, Score);
		Assert.True(((Vector2)a.transform.position - fit).magnitude < 1);

		// b's first cell onto a's first cell: not free, so b goes back to its slot.
		Harness.Run(Drag(b.transform.position, fit + ca[0] - cb[0] - Lift(b)), "wait 0.3");
		Assert.Equal(10 * a.blockCount, Score);
		Assert.True((b.transform.position - b.originalPosition).magnitude < 1);

		// Picking a up again takes its points back.
		Harness.Run(Drag(fit + ca[0], new Vector2(540, 600)), "wait 0.3");
		Assert.Equal(0, Score);
		Assert.True((a.transform.position - a.originalPosition).magnitude < 1);
	}

	[Fact]
	public void ArrangeNumbersSlidesATileIntoTheGapAndScoresASolvedBoard()
	{
		Harness.Start("ArrangeNumberGame");
		Harness.Run("wait 5");
		var c = Harness.Find<ArrangeNumbersGameController>();
		var tiles = c.mBoardPanel.GetComponentsInChildren<ArrangeNumber>();
		ArrangeNumber gap = tiles.Single(t => t.number == 0), tile = tiles.First(t => (t.index - gap.index).magnitude == 1);
		Vector2 to = gap.transform.position, gapIndex = gap.index;
		Harness.Run(Drag(tile.transform.position, to), "wait 0.3");
		Assert.Equal(gapIndex, tile.index);
		Assert.True(((Vector2)tile.transform.position - to).magnitude < 1);
		Assert.Equal(50 * tiles.Count(t => t.number == t.index.y * 4 + t.index.x + 1), Score);

		// A solved board: 50 for each of the 15 tiles, then 10 for each second left, and the game ends.
		c.OnClearLevel();
		Call(c, "CreateTiles", 4, 4);
		int left = c.GetRemainTime();
		c.CheckComplete();
		Assert.Equal(750, Score);
		Harness.Run("wait 7");
		Assert.Equal(750 + 10 * left, Score);
		Assert.False(c.IsPlaying());
	}

	[Fact]
	public void RotationScoresARedTileAndChargesAPlainOne()
	{
		Harness.Start("BlockRotationGame");
		Harness.Run("wait 3.7");
		var c = Harness.Find<BlockRotationGameController>();
		Transform layer = c.mBlockBoard.mAnswerLayer.transform;
		Assert.Equal(GameString.getString(layer.localEulerAngles.z > 180 ? "TEXT_CLOCKWISE" : "TEXT_COUNTERCLOCKWISE"), c.mRotationDisplayText.text);
		var blocks = layer.GetComponentsInChildren<RotationBlock>();
		Vector2 Screen(RotationBlock b) => c.mCamera.WorldToScreenPoint(b.transform.position);
		// 2x2 board: a red tile is worth 20, a plain one costs 10.
		Harness.Run(Tap(Screen(blocks.First(b => b.memory))), Tap(Screen(blocks.First(b => !b.memory))), "wait 0.5");
		Assert.Equal(10, Score);
	}

	[Fact]
	public void FitBoardsAreFullyCoveredAndRegionsKeepTheirSize()
	{
		Harness.Start("FitBlockGame");
		var c = Harness.Find<FitBlockGameController>();
		foreach (int n in new[] { 4, 5 })
			for (int i = 0; i < 100; i++)
			{
				var regions = (List<BlockRegion>)Call(c, "CreateFitBoard", n, n, 5, new Vector2(3, 3));
				var all = regions.SelectMany(r => r.indexList).ToList();
				Assert.Equal(n * n, all.Distinct().Count());
				Assert.Equal(n * n, all.Count);
				Assert.All(regions, r => Assert.True(r.max.x - r.min.x < 3 && r.max.y - r.min.y < 3));
			}

		var region = new BlockRegion(7);
		foreach (var p in new[] { new Vector2(2, 1), new Vector2(3, 1), new Vector2(3, 2) }) region.AddIndexList(p);
		Assert.False(region.IsSizeOver(new Vector2(4, 1), new Vector2(3, 3)));
		Assert.True(region.IsSizeOver(new Vector2(5, 1), new Vector2(3, 3)));
		Assert.True(region.IsSizeOver(new Vector2(3, 4), new Vector2(3, 3)));
		// Rows flip: the piece's bottom row is the grid's last row.
		Assert.Equal(new int[,] { { 0, 0, 7 }, { 0, 7, 7 }, { 0, 0, 0 } }, region.ToArray(false, 3, 3));
		var bar = new BlockRegion(2);
		bar.AddIndexList(new Vector2(4, 4));
		bar.AddIndexList(new Vector2(4, 5));
		Assert.Equal(new int[,] { { 0, 0, 0 }, { 0, 2, 2 }, { 0, 0, 0 } }, bar.ToArray(true, 3, 3));
	}
}

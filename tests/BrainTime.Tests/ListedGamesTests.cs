/*
 * Finds each game's pieces on screen with All or GetComponentsInChildren, turns their positions
 * into tap and drag commands, and checks Score, colours and removal. For Make 10, Clearing and
 * Chains search the live board for a set of adjacent chains that sum to ten and use every tile.
 * Destroyed Unity objects compare as false, which is how the tests see that a tile is gone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Harness;

/// <summary>Make 10, Same Tiles, Drop Order and Find Fruits through their scenes as the player builds them.</summary>
public class ListedGamesTests
{
	/// <summary>
	/// Invariant formatting keeps a dot as the decimal mark whatever the machine's culture is.
	/// </summary>
	static string Drag(List<NumberTile> chain) => "drag " + string.Join(" ", chain.Select(t => FormattableString.Invariant($"{t.transform.position.x} {t.transform.position.y}")));

	/// <summary>Chains of side-by-side tiles (170 apart) that add up to 10 and clear the whole board, or null.</summary>
	static List<List<NumberTile>> Clearing(List<NumberTile> left)
	{
		// An empty list means nothing is left to clear; null means this board cannot be cleared.
		if (left.Count == 0) return new List<List<NumberTile>>();
		// Every tile must end up in some chain, so only chains holding left[0] are tried, which
		// prunes orderings that would repeat the same split.
		foreach (var chain in left.SelectMany(t => Chains(left, new List<NumberTile> { t }, t.number)).Where(c => c.Contains(left[0])))
		{
			// Recurses on the tiles not yet used and backtracks to the next chain when the rest
			// cannot be cleared.
			var rest = Clearing(left.Except(chain).ToList());
			if (rest != null) return rest.Prepend(chain).ToList();
		}
		return null;
	}

	static IEnumerable<List<NumberTile>> Chains(List<NumberTile> tiles, List<NumberTile> chain, int sum)
	{
		// A chain grows only by unused tiles that are 170 ± 1 units from its last tile and keep
		// the sum at most 10. For example, [3] beside a 7 becomes [3, 7] and ends at 10.
		if (sum == 10) return new[] { chain };
		return tiles.Where(t => !chain.Contains(t) && sum + t.number <= 10 && Math.Abs((t.transform.position - chain[^1].transform.position).magnitude - 170) < 1)
			.SelectMany(t => Chains(tiles, chain.Append(t).ToList(), sum + t.number));
	}

	[Fact]
	public void MakeTenClearsAChainOfTenAndCostsAnyOther()
	{
		Start("TenGame");
		Run("wait 3.5");
		List<NumberTile> board = All<NumberTile>();
		List<List<NumberTile>> chains = Clearing(board);
		Run(Drag(chains[0]));
		Assert.Equal(10 * chains[0].Count, Score);
		// Each tile in a cleared chain is worth 10.
		Assert.All(chains[0], t => Assert.False(t));
		NumberTile single = chains[1][0];
		// A lone tile does not make ten, so it costs 10 and stays white.
		Run(Drag(new List<NumberTile> { single }));
		Assert.Equal((10 * chains[0].Count - 10, Color.white), (Score, single.GetComponent<Image>().color));
		foreach (var chain in chains.Skip(1)) Run(Drag(chain));
		Run("wait 0.7");
		// The old tiles are gone, and a new board has been built in their place.
		Assert.True(board.All(t => !t) && All<NumberTile>().Count > 0);
	}

	[Fact]
	public void MakeTenBoardsCanAlwaysBeClearedCompletely()
	{
		Start("TenGame");
		Run("wait 3.5");
		for (int step = 1; step <= 12; step++)
		{
			Assert.NotNull(Clearing(All<NumberTile>()));
			// NextStep(true) moves to the next board, and one frame lets it be built before it is
			// checked again.
			Find<TenGameController>().NextStep(true);
			Player.Frames(1);
		}
	}

	[Fact]
	public void SameTilesKeepsAPairOpenAndTurnsBackTwoDifferentTiles()
	{
		Start("SameTilesGame");
		Run("wait 3.5");
		List<ColorTile> tiles = All<ColorTile>();
		// The tiles are first shown in three colours, then all turn grey once they are hidden.
		Assert.Equal(3, tiles.Select(t => t.bgColor).Distinct().Count());
		Run("wait 1.5");
		Assert.All(tiles, t => Assert.Equal(GameConfig.gGreyBgColor, t.bgColor));
		List<ColorTile> Pair(int n) => tiles.Where(t => t.number == n).ToList();
		Tap(Pair(0)[0]);
		Tap(Pair(0)[1]);
		Assert.Equal(10, Score);
		Tap(Pair(1)[0]);
		Tap(Pair(2)[0]);
		// A matched pair scores 10. A mismatch costs 10 and turns the game panel the wrong colour,
		// and after 0.6 s only the matched pair stays open.
		Assert.Equal((0, GameConfig.gWrongBgColor), (Score, Find<SameTilesGameController>().GetComponent<Image>().color));
		Run("wait 0.6");
		Assert.Equal(new[] { false, false, true, true }, new[] { Pair(1)[0], Pair(2)[0], Pair(0)[0], Pair(0)[1] }.Select(t => t.bgColor != GameConfig.gGreyBgColor));
		foreach (int n in new[] { 1, 2 }) { Tap(Pair(n)[0]); Tap(Pair(n)[1]); }
		Run("wait 0.7");
		Assert.Equal(20, Score);
		Assert.True(tiles.All(t => !t) && All<ColorTile>().Count > 0);
	}

	[Fact]
	public void DropOrderWantsTheBlocksInTheOrderTheyFell()
	{
		Start("DropOrderGame");
		var fell = new List<DropBlock>();
		for (int i = 0; i < 60 * 6; i++)
		{
			Player.Frames(1);
			// Records each block on the frame it first appears, so the list keeps the order in
			// which they fell.
			fell.AddRange(All<DropBlock>().Except(fell));
		}
		Assert.Equal(3, fell.Count);
		Run(TapOn(fell[0]));
		// The first block scores 10 and turns red. Tapping the third out of order costs 10 and
		// turns it blue.
		Assert.Equal((10, GameConfig.gGameRedColor), (Score, fell[0].color));
		Run(TapOn(fell[2]));
		Assert.Equal((0, GameConfig.gGameBlueColor), (Score, fell[2].color));
		Run(TapOn(fell[1]), TapOn(fell[2]), "wait 1.5");
		Assert.Equal(20, Score);
		Assert.True(fell.All(b => !b) && All<DropBlock>().Count > 0);
	}

	[Fact]
	public void FindFruitsScoresEachFruitAndCostsAnythingElse()
	{
		Start("SpeedTouchGame");
		Run("wait 3.5");
		var game = Find<SpeedTouchGameController>();
		// Splits the buttons' images by whether the sprite is one of the game's fruit sprites.
		ILookup<bool, Image> tiles = game.GetComponentsInChildren<Button>().Select(b => b.GetComponent<Image>()).ToLookup(i => game.mFruitSprites.Contains(i.sprite));
		Tap(tiles[true].First());
		Assert.Equal((10, false), (Score, tiles[true].First().gameObject.activeSelf));
		Tap(tiles[false].First());
		Assert.Equal((0, GameConfig.gWrongBgColor), (Score, game.GetComponent<Image>().color));
		foreach (Image fruit in tiles[true].Skip(1)) Tap(fruit);
		Run("wait 0.7");
		Assert.True(tiles.SelectMany(t => t).All(i => !i) && game.GetComponentsInChildren<Button>().Length > 0);
	}
}

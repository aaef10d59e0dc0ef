/*
 * Checks the games answered by tapping one of several choices. Scene tests wait 3.5 seconds for
 * the first question, then RightThenWrong taps a right choice and a wrong one and compares each
 * score change with the game's rule. EachStep instead forces new steps one after another and
 * checks, a frame after each, that exactly one choice holds the true answer. Apply recomputes
 * values so that answers are found without the game's own arithmetic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Harness;

public class AnswerGamesTests
{
	/// <summary>
	/// Any operator other than +, - and * counts as division, truncated, and gives 0 when dividing
	/// by zero. So Apply(7, "/", 2) is 3 and Apply(7, "/", 0) is 0, matching CalExpression below.
	/// </summary>
	static int Apply(int a, string op, int b) => op == "+" ? a + b : op == "-" ? a - b : op == "*" ? a * b : b == 0 ? 0 : a / b;

	/// <summary>Starts the game scene, taps the right answer and then a wrong one; pick gives the tile and the score change.</summary>
	static void RightThenWrong(string scene, Func<bool, (Component tile, int delta)> pick)
	{
		Harness.Start(scene);
		Harness.Run("wait 3.5");
		foreach (bool right in new[] { true, false })
		{
			int before = Score;
			// pick runs after each wait, so the wrong choice is read from the board as it stands
			// 1.5 seconds after the first tap.
			var (tile, delta) = pick(right);
			Tap(tile);
			Assert.Equal(before + delta, Score);
			Harness.Run("wait 1.5");
		}
	}

	/// <summary>Rebuilds the running game's board step by step and checks each one.</summary>
	static void EachStep<T>(string scene, int steps, Action check) where T : GameController
	{
		Harness.Start(scene);
		for (int step = 1; step <= steps; step++)
		{
			Harness.Find<T>().NextStep(true);
			Player.Frames(1);
			check();
		}
	}

	[Fact]
	public void LowNumberScoresRightAndWrongTaps()
	{
		Harness.Start("LowNumberGame");
		Harness.Run("wait 3.5");
		// Only enabled tiles count, lowest number first. The score is checked again only after the
		// third tap, on the highest number, so the second tap and that one together must leave it
		// at 10.
		List<Tile> Open() => All<Tile>().Where(t => t.enabled).OrderBy(t => t.number).ToList();
		Tap(Open()[0]);
		Assert.Equal(10, Score);
		Tap(Open()[0]);
		Harness.Run("wait 0.8");
		Tap(Open().Last());
		Assert.Equal(10, Score);
	}

	[Fact]
	public void SumScoresTheTotal() => RightThenWrong("SumNumbersGame", right =>
	{
		int sum = All<NumberTile>().Sum(t => t.number);
		return (All<AnswerTile>().First(t => (t.number == sum) == right), right ? 30 : -10);
	});

	[Fact]
	public void ArithmeticScoresTheOperatorThatGivesTheResult() => RightThenWrong("ArithmeticGame", right =>
	{
		var t = All<ArithmeticTile>().Select(x => x.text).ToList();
		Button b = Harness.Find<ArithmeticGameController>().mAnswerPanel.GetComponentsInChildren<Button>()
			.First(x => (Apply(int.Parse(t[0]), x.GetComponentInChildren<Text>().text, int.Parse(t[1])) == int.Parse(t[3])) == right);
		return (b, right ? 30 : -10);
	});

	[Fact]
	public void CountBlocksScoresTheBlockCount() => RightThenWrong("CountBlocksGame", right =>
	{
		int n = All<Block>().Count;
		// Both sides of the score scale with the count: 7 blocks give +70 for the right tile and
		// -35 for a wrong one.
		return (All<AnswerTile>().First(t => (t.number == n) == right), right ? 10 * n : -5 * n);
	});

	[Fact]
	public void SpeedCountScoresTheShapeCount() => RightThenWrong("SpeedCountGame", right =>
	{
		int n = All<SpeedCountItem>().Count;
		return (All<SpeedCountAnswerTile>().First(t => (t.count == n) == right), right ? 10 * n : -5 * n);
	});

	[Fact]
	public void ArithmeticEvaluatesByPrecedenceAndMakesQuestionsThatMatchTheirOperators()
	{
		var g = new GameObject("a");
		// Unity does not call Awake on a component of an inactive object, so the controller is
		// tested without its own setup running.
		g.SetActive(false);
		var game = g.AddComponent<ArithmeticGameController>();
		List<string> T(string s) => s.Split(' ').ToList();
		Assert.Equal(T("2 3 4 * +"), game.ConvertInfixToPostfix(T("2 + 3 * 4")));
		Assert.Equal(T("2 3 * 4 +"), game.ConvertInfixToPostfix(T("2 * 3 + 4")));
		Assert.Equal(T("8 2 - 3 -"), game.ConvertInfixToPostfix(T("8 - 2 - 3")));
		Assert.Equal(14, game.CalExpression(T("2 + 3 * 4")));
		Assert.Equal(3, game.CalExpression(T("8 - 2 - 3")));
		Assert.Equal(3, game.CalExpression(T("7 / 2")));
		Assert.Equal(0, game.CalExpression(T("7 / 0")));

		MethodInfo create = typeof(ArithmeticGameController).GetMethod("CreateArithmetic", BindingFlags.Instance | BindingFlags.NonPublic);
		for (int i = 0; i < 300; i++)
		{
			// The first argument alternates between 2 and 3. Expressions longer than one operation
			// may use only + and -, so working left to right with Apply must match CalExpression's
			// precedence: 4 + 5 - 2 gives 7 both ways, and a division such as 9 / 3 must leave no
			// remainder.
			var e = (List<string>)create.Invoke(game, new object[] { 2 + i % 2, true, 1, 10 });
			int value = int.Parse(e[0]);
			for (int k = 1; k < e.Count; k += 2)
			{
				if (e[k] == "/") Assert.Equal(0, value % int.Parse(e[k + 1]));
				Assert.True(e.Count == 3 || e[k] == "+" || e[k] == "-");
				value = Apply(value, e[k], int.Parse(e[k + 1]));
			}
			Assert.Equal(value, game.CalExpression(e));
		}
	}

	[Fact]
	public void SumNeverOffersTheTotalAsAWrongAnswer() => EachStep<NumberSumGameController>("SumNumbersGame", 60, () =>
		Assert.Single(All<AnswerTile>(), t => t.number == All<NumberTile>().Sum(x => x.number)));

	[Fact]
	public void CountBlocksTilesHoldTheBlockCount() => EachStep<CountBlockGameController>("CountBlocksGame", 30, () =>
		Assert.Single(All<AnswerTile>(), t => t.number == All<Block>().Count));

	[Fact]
	public void SpeedCountTilesHoldTheShapeCount() => EachStep<SpeedCountGameController>("SpeedCountGame", 30, () =>
		Assert.Single(All<SpeedCountAnswerTile>(), t => t.count == All<SpeedCountItem>().Count));
}

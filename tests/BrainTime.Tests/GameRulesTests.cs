/*
 * Checks how game factors are blended: within one level's list by step, and in a controller's
 * table across levels, keeping the last entry's value beyond it.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GameRulesTests
{
	class TwoLevelController : LowNumberGameController
	{
		public override List<LevelGameFactorList> GetLevelFactorListTable() => new List<LevelGameFactorList>
		{
			new LevelGameFactorList(1, new GameFactor(1, 1, 1, 1, 3), new GameFactor(20, 1, 1, 1, 12)),
			new LevelGameFactorList(12, new GameFactor(1, 1, 1, 1, 14)),
		};
	}

	[Fact]
	public void FactorsBlendBetweenStepsThenBetweenLevels()
	{
		var list = new LevelGameFactorList(1, new GameFactor(1, 1, 1, 1, 3), new GameFactor(20, 1, 1, 1, 12));
		Assert.Equal(3 + 9 * 9 / 19f, list.GetGameFactor(10).f4, 3);
		Assert.Equal(12, list.GetGameFactor(30).f4);

		var controller = new GameObject("c").AddComponent<TwoLevelController>();
		// Level 6 lies 5/11 of the way from level 1 (f4 3 at step 1) to level 12 (f4 14), giving
		// 3·6/11 + 14·5/11; level 15 keeps 14.
		Assert.Equal(3 * 6 / 11f + 14 * 5 / 11f, controller.GetGameFactor(6, 1).f4, 3);
		Assert.Equal(14, controller.GetGameFactor(15, 1).f4);
	}
}

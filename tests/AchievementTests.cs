/*
 * Checks how Achievement turns saved amounts into star counts, clamped per-category stars and
 * motion flags, all read and written through SecurityPlayerPrefs under the keys below. Each test
 * begins with Game.Start.
 */
using UnityEngine;
using Xunit;

public class AchievementTests
{
	[Fact]
	public void CalcTotalStarCountsStarsFromSavedAmountsAndClamps()
	{
		Game.Start();
		GameData Data = Game.Data();
		Assert.Equal(147, Data.HardWork.Count);
		// The amount is set to exactly HardWork[2], and that earns 3 stars. The stored 99 is
		// clamped to 6 and -4 to 0, so the total is 3 + 6 = 9.
		SecurityPlayerPrefs.SetInt("djqwjrtkfy", Data.HardWork[2]);
		SecurityPlayerPrefs.SetInt("qufQu", 99);
		SecurityPlayerPrefs.SetInt("qufrhrl", -4);
		Assert.False(Achievement.IsNewAchievementAcquired());

		Assert.Equal(3 + 6, Achievement.CalcTotalStar(Data));

		Assert.Equal(9, SecurityPlayerPrefs.GetInt("tmxk", 0));
		Assert.Equal(3, SecurityPlayerPrefs.GetInt("quftkfy", 0));
		Assert.Equal(6, SecurityPlayerPrefs.GetInt("qufQu", 0));
		Assert.Equal(0, SecurityPlayerPrefs.GetInt("qufrhrl", 0));
		Assert.Equal(1, SecurityPlayerPrefs.GetInt("dkffladjqwjr0", 0));
		Assert.True(Achievement.IsNewAchievementAcquired());
	}

	[Fact]
	public void CalcStarStopsAtTheFirstThresholdNotMet()
	{
		Game.Start();
		GameData Data = Game.Data();
		// The amount equals HardWork[145] and 1 star is already stored, so 2 stars are expected.
		// The repeated call checks that the count and the flag for 27 stay at 2.
		SecurityPlayerPrefs.SetInt("FoodBad9", Data.HardWork[145]);
		SecurityPlayerPrefs.SetInt("StarFoodBad9", 1);

		Assert.Equal(2, Achievement.CalcStar(Data, 27, 144, 3, "FoodBad9", "StarFoodBad9"));
		Assert.Equal(2, Achievement.CalcStar(Data, 27, 144, 3, "FoodBad9", "StarFoodBad9"));
		Assert.Equal(2, SecurityPlayerPrefs.GetInt("dkffladjqwjr27", 0));
	}

	[Fact]
	public void CalcMotionSetsFlagsFromAmountsAndTotalStars()
	{
		Game.Start();
		SecurityPlayerPrefs.SetInt("djqwjrtlrP", 1);
		SecurityPlayerPrefs.SetInt("FoodBad5", 1);
		SecurityPlayerPrefs.SetInt("tmxk", 30);

		Achievement.CalcMotion();

		Assert.Equal(0, SecurityPlayerPrefs.GetInt("dkfflaahtus0", 0));
		Assert.Equal(1, SecurityPlayerPrefs.GetInt("dkfflaahtus1", 0));
		Assert.Equal(1, SecurityPlayerPrefs.GetInt("dkfflaahtus11", 0));
		Assert.Equal(0, SecurityPlayerPrefs.GetInt("dkfflaahtus12", 0));
		Assert.Equal(1, SecurityPlayerPrefs.GetInt("MotionAlramLack11", 0));
		Assert.Equal(4, Achievement.GetMotionCount());
	}

	[Fact]
	public void IsNewMotionAcquiredFollowsTheChosenDogsFlags()
	{
		Game.Start();
		SecurityPlayerPrefs.SetInt("dkfflaahtus3", 2);
		SecurityPlayerPrefs.SetInt("MotionAlramLack3", 1);
		Assert.False(Achievement.IsNewMotionAcquired());
		Assert.Equal(1, Achievement.GetMotionCount());

		// Whether the motion 3 flags count as new depends on the value under "Dog": it is new with
		// 1, but not before it is set and not with 2.
		SecurityPlayerPrefs.SetInt("Dog", 1);
		Assert.True(Achievement.IsNewMotionAcquired());

		SecurityPlayerPrefs.SetInt("Dog", 2);
		Assert.False(Achievement.IsNewMotionAcquired());
	}
}

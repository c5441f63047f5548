/*
 * Turns stored progress counters into achievement stars and unlock flags, all kept in
 * SecurityPlayerPrefs. CalcTotalStar runs CalcStar for each of the 28 achievements, over adjacent
 * slices of the HardWork threshold list, and stores the total under "tmxk". CalcMotion reads that
 * stored total and a few counters to set unlock flags from 0 to 1. Run CalcTotalStar first, or
 * CalcMotion uses the previous total. The IsNew methods and GetMotionCount only read the flags
 * that these methods write.
 */
using UnityEngine;
using System;

public class Achievement
{
	/// <summary>
	/// The stored star count is first clamped to 0..StarMax and written back. The method then walks
	/// the thresholds HardWork[StarOffset + star] in order, adding one star for each threshold the
	/// counter meets and stopping at the first it misses. Example: star 2, offset 6, counter 250,
	/// with HardWork[8..10] at 100, 200 and 500, ends at star 4.
	/// </summary>
	public static int CalcStar(GameData MyGameData, int AchievementIdx, int StarOffset, int StarMax, string AmountKey, string StarKey)
	{
		int NowStar = SecurityPlayerPrefs.GetInt(StarKey, 0);
		if(NowStar < 0)
		{
			NowStar = 0;
			SecurityPlayerPrefs.SetInt(StarKey, 0);
		}
		else if(NowStar > StarMax)
		{
			NowStar = StarMax;
			SecurityPlayerPrefs.SetInt(StarKey, StarMax);
		}

		if (NowStar >= 0 && NowStar < StarMax && StarOffset + NowStar < MyGameData.HardWork.Count)
		{
			int NowValue = SecurityPlayerPrefs.GetInt(AmountKey, 0);
			if (NowValue >= MyGameData.HardWork[StarOffset + NowStar])
			{
				for (int i = StarOffset + NowStar; i < StarOffset + StarMax; i++)
				{
					// The Count check stops the walk when HardWork is shorter than the slice.
					if (i < MyGameData.HardWork.Count && NowValue >= MyGameData.HardWork[i])
					{
						NowStar++;
						// Written only while the flag is 0, so it keeps the first star count
						// reached until something clears it.
						if (SecurityPlayerPrefs.GetInt("dkffladjqwjr" + AchievementIdx.ToString(), 0) == 0)
							SecurityPlayerPrefs.SetInt("dkffladjqwjr" + AchievementIdx.ToString(), NowStar);

						SecurityPlayerPrefs.SetInt(StarKey, NowStar);
					}
					else
						break;
				}
			}
		}

		return NowStar;
	}

	/// <summary>
	/// Reports true as soon as any achievement flag, checked up to ACHIEVEMENT_MAX, is above 0.
	/// </summary>
	public static bool IsNewAchievementAcquired()
	{
		for (int i = 0; i < GameData.ACHIEVEMENT_MAX; i++)
		{
			if (SecurityPlayerPrefs.GetInt("dkffladjqwjr" + i.ToString(), 0) > 0)
				return true;
		}
		return false;
	}

	public static bool IsNewMotionAcquired()
	{
		// The "Dog" value picks which family of flags to check. Any value other than 0 or 1
		// returns false.
		int HowToLoad = SecurityPlayerPrefs.GetInt("Dog", 0);
		string Key = string.Empty;
		if (HowToLoad == 0) Key = "dkfflaahtus";
		else if (HowToLoad == 1) Key = "MotionAlramLack";
		else return false;

		for (int i = 0; i < GameData.MOTION_MAX; i++)
		{
			// Only a value of exactly 1 counts as new. A larger value still counts in
			// GetMotionCount, but not here.
			if (SecurityPlayerPrefs.GetInt(Key + i.ToString(), 0) == 1)
				return true;
		}
        return false;
    }

	/// <summary>
	/// Counts only the first family of flags, with any positive value counting.
	/// </summary>
	public static int GetMotionCount()
	{
		int Count = 0;
		for (int i = 0; i < GameData.MOTION_MAX; i++)
		{
			if (SecurityPlayerPrefs.GetInt("dkfflaahtus" + i.ToString(), 0) > 0)
				Count++;
		}
		return Count;
	}

	/// <summary>
	/// Each flag moves only from 0 to 1, so a value already set is never overwritten. Flags 0–4
	/// depend on single counters, and the rest depend on star totals.
	/// </summary>
	public static void CalcMotion()
	{
		if (SecurityPlayerPrefs.GetInt("dkfflaahtus0", 0) == 0 && SecurityPlayerPrefs.GetInt("djqwjrvhrxks", 0) > 0)
			SecurityPlayerPrefs.SetInt("dkfflaahtus0", 1);

		if (SecurityPlayerPrefs.GetInt("dkfflaahtus1", 0) == 0 && SecurityPlayerPrefs.GetInt("djqwjrtlrP", 0) > 0)
			SecurityPlayerPrefs.SetInt("dkfflaahtus1", 1);

		if (SecurityPlayerPrefs.GetInt("dkfflaahtus2", 0) == 0 && SecurityPlayerPrefs.GetInt("djqwjrchzh", 0) > 0)
			SecurityPlayerPrefs.SetInt("dkfflaahtus2", 1);

		if (SecurityPlayerPrefs.GetInt("dkfflaahtus3", 0) == 0 && SecurityPlayerPrefs.GetInt("djqwjrvheh", 0) > 0)
			SecurityPlayerPrefs.SetInt("dkfflaahtus3", 1);

		if (SecurityPlayerPrefs.GetInt("dkfflaahtus4", 0) == 0 && SecurityPlayerPrefs.GetInt("djqwjrtodtjs", 0) > 0)
			SecurityPlayerPrefs.SetInt("dkfflaahtus4", 1);

		// This is the value last stored by CalcTotalStar, not a fresh sum.
		int TotalStarCount = SecurityPlayerPrefs.GetInt("tmxk", 0);

		if (SecurityPlayerPrefs.GetInt("dkfflaahtus9", 0) == 0 && TotalStarCount >= 10)
			SecurityPlayerPrefs.SetInt("dkfflaahtus9", 1);

		if (SecurityPlayerPrefs.GetInt("dkfflaahtus10", 0) == 0 && TotalStarCount >= 20)
			SecurityPlayerPrefs.SetInt("dkfflaahtus10", 1);

		if (SecurityPlayerPrefs.GetInt("dkfflaahtus11", 0) == 0 && TotalStarCount >= 30)
			SecurityPlayerPrefs.SetInt("dkfflaahtus11", 1);

		if (SecurityPlayerPrefs.GetInt("dkfflaahtus12", 0) == 0 && TotalStarCount >= 40)
			SecurityPlayerPrefs.SetInt("dkfflaahtus12", 1);

		if (SecurityPlayerPrefs.GetInt("dkfflaahtus13", 0) == 0 && TotalStarCount >= 50)
			SecurityPlayerPrefs.SetInt("dkfflaahtus13", 1);

		if (SecurityPlayerPrefs.GetInt("dkfflaahtus14", 0) == 0 && TotalStarCount >= 60)
			SecurityPlayerPrefs.SetInt("dkfflaahtus14", 1);

		if (SecurityPlayerPrefs.GetInt("dkfflaahtus15", 0) == 0 && TotalStarCount >= 70)
			SecurityPlayerPrefs.SetInt("dkfflaahtus15", 1);

		if (SecurityPlayerPrefs.GetInt("dkfflaahtus16", 0) == 0 && TotalStarCount >= 80)
			SecurityPlayerPrefs.SetInt("dkfflaahtus16", 1);

		if (SecurityPlayerPrefs.GetInt("dkfflaahtus17", 0) == 0 && TotalStarCount >= 90)
			SecurityPlayerPrefs.SetInt("dkfflaahtus17", 1);

		if (SecurityPlayerPrefs.GetInt("dkfflaahtus18", 0) == 0 && TotalStarCount >= 95)
			SecurityPlayerPrefs.SetInt("dkfflaahtus18", 1);

		if (SecurityPlayerPrefs.GetInt("dkfflaahtus19", 0) == 0 && TotalStarCount >= 100)
			SecurityPlayerPrefs.SetInt("dkfflaahtus19", 1);


		if (SecurityPlayerPrefs.GetInt("MotionAlramLack0", 0) == 0 && SecurityPlayerPrefs.GetInt("FoodBad5", 0) > 0)
			SecurityPlayerPrefs.SetInt("MotionAlramLack0", 1);

		if (SecurityPlayerPrefs.GetInt("MotionAlramLack1", 0) == 0 && SecurityPlayerPrefs.GetInt("FoodBad6", 0) > 0)
			SecurityPlayerPrefs.SetInt("MotionAlramLack1", 1);

		if (SecurityPlayerPrefs.GetInt("MotionAlramLack2", 0) == 0 && SecurityPlayerPrefs.GetInt("FoodBad7", 0) > 0)
			SecurityPlayerPrefs.SetInt("MotionAlramLack2", 1);

		if (SecurityPlayerPrefs.GetInt("MotionAlramLack3", 0) == 0 && SecurityPlayerPrefs.GetInt("FoodBad8", 0) > 0)
			SecurityPlayerPrefs.SetInt("MotionAlramLack3", 1);

		if (SecurityPlayerPrefs.GetInt("MotionAlramLack4", 0) == 0 && SecurityPlayerPrefs.GetInt("FoodBad9", 0) > 0)
			SecurityPlayerPrefs.SetInt("MotionAlramLack4", 1);

		if (SecurityPlayerPrefs.GetInt("MotionAlramLack9", 0) == 0 && TotalStarCount >= 10)
			SecurityPlayerPrefs.SetInt("MotionAlramLack9", 1);

		if (SecurityPlayerPrefs.GetInt("MotionAlramLack10", 0) == 0 && TotalStarCount >= 20)
			SecurityPlayerPrefs.SetInt("MotionAlramLack10", 1);

		if (SecurityPlayerPrefs.GetInt("MotionAlramLack11", 0) == 0 && TotalStarCount >= 30)
			SecurityPlayerPrefs.SetInt("MotionAlramLack11", 1);

		if (SecurityPlayerPrefs.GetInt("MotionAlramLack12", 0) == 0 && TotalStarCount >= 50)
			SecurityPlayerPrefs.SetInt("MotionAlramLack12", 1);

		if (SecurityPlayerPrefs.GetInt("MotionAlramLack13", 0) == 0 && TotalStarCount >= 70)
			SecurityPlayerPrefs.SetInt("MotionAlramLack13", 1);

		if (SecurityPlayerPrefs.GetInt("MotionAlramLack14", 0) == 0 && TotalStarCount >= 80)
			SecurityPlayerPrefs.SetInt("MotionAlramLack14", 1);

		if (SecurityPlayerPrefs.GetInt("MotionAlramLack15", 0) == 0 && TotalStarCount >= 90)
			SecurityPlayerPrefs.SetInt("MotionAlramLack15", 1);

		if (SecurityPlayerPrefs.GetInt("MotionAlramLack16", 0) == 0 && TotalStarCount >= 100)
			SecurityPlayerPrefs.SetInt("MotionAlramLack16", 1);

		if (SecurityPlayerPrefs.GetInt("MotionAlramLack17", 0) == 0 && TotalStarCount >= 110)
			SecurityPlayerPrefs.SetInt("MotionAlramLack17", 1);

		if (SecurityPlayerPrefs.GetInt("MotionAlramLack19", 0) == 0 && TotalStarCount >= 120)
			SecurityPlayerPrefs.SetInt("MotionAlramLack19", 1);
	}

	/// <summary>
	/// The slices are adjacent: each offset equals the previous offset plus its StarMax, from 0 up
	/// to 144 + 3 = 147. So the maximum total is 147, and it is reachable only if HardWork holds at
	/// least 147 entries. Each call also writes its clamped or raised star count back to storage.
	/// </summary>
	public static int CalcTotalStar(GameData MyGameData)
	{
		int TotalStarCount = 0;

		TotalStarCount += CalcStar(MyGameData, 0, 0, 6, "djqwjrtkfy", "quftkfy");
		TotalStarCount += CalcStar(MyGameData, 1, 6, 6, "djqwjrQu", "qufQu");
		TotalStarCount += CalcStar(MyGameData, 2, 12, 6, "djqwjrrhrl", "qufrhrl");
		TotalStarCount += CalcStar(MyGameData, 3, 18, 6, "djqwjrekdrms", "qufekdrms");
		TotalStarCount += CalcStar(MyGameData, 4, 24, 6, "djqwjrrPfks", "qufrPfks");
		TotalStarCount += CalcStar(MyGameData, 5, 30, 3, "djqwjrvhrxks", "qufvhrxks");
		TotalStarCount += CalcStar(MyGameData, 6, 33, 3, "djqwjrtlrP", "quftlrP");
		TotalStarCount += CalcStar(MyGameData, 7, 36, 3, "djqwjrchzh", "qufchzh");
		TotalStarCount += CalcStar(MyGameData, 8, 39, 3, "djqwjrvheh", "qufvheh");
		TotalStarCount += CalcStar(MyGameData, 9, 42, 3, "djqwjrtodtjs", "quftodtjs");
		TotalStarCount += CalcStar(MyGameData, 10, 45, 8, "vkdnjfpqpf", "qufvkdnj");
		TotalStarCount += CalcStar(MyGameData, 11, 53, 8, "djqwjrrhfem", "qufrhfem");
		TotalStarCount += CalcStar(MyGameData, 12, 61, 8, "djqwjrdbfud", "qufdbfud");
		TotalStarCount += CalcStar(MyGameData, 13, 69, 8, "djqwjrtmxp", "quftmxp");
		TotalStarCount += CalcStar(MyGameData, 14, 77, 5, "djqwjrskQms", "qufskQms");
		TotalStarCount += CalcStar(MyGameData, 15, 82, 5, "djqwjrwhgdms", "qufwhgdms");
		TotalStarCount += CalcStar(MyGameData, 16, 87, 7, "djqwjrzhaqh", "qufzhaqh");
		TotalStarCount += CalcStar(MyGameData, 17, 94, 5, "djqwjrvmfxka", "qufvmfxka");
		TotalStarCount += CalcStar(MyGameData, 18, 99, 5, "djqwjrcjstk", "qufcjstk");
		TotalStarCount += CalcStar(MyGameData, 19, 104, 8, "StageLack", "StarStageLack");
		TotalStarCount += CalcStar(MyGameData, 20, 112, 8, "PowerLack", "StarPowerLack");

		TotalStarCount += CalcStar(MyGameData, 21, 120, 6, "FoodGood5", "StarFoodGood5");
		TotalStarCount += CalcStar(MyGameData, 22, 126, 6, "FoodGood6", "StarFoodGood6");
		TotalStarCount += CalcStar(MyGameData, 23, 132, 3, "FoodBad5", "StarFoodBad5");
		TotalStarCount += CalcStar(MyGameData, 24, 135, 3, "FoodBad6", "StarFoodBad6");
		TotalStarCount += CalcStar(MyGameData, 25, 138, 3, "FoodBad7", "StarFoodBad7");
		TotalStarCount += CalcStar(MyGameData, 26, 141, 3, "FoodBad8", "StarFoodBad8");
		TotalStarCount += CalcStar(MyGameData, 27, 144, 3, "FoodBad9", "StarFoodBad9");

		// CalcMotion reads this total.
		SecurityPlayerPrefs.SetInt("tmxk", TotalStarCount);

		return TotalStarCount;
	}
}

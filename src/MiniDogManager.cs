using UnityEngine;

public static class MiniDogManager {
	/// <summary>
	/// The summed AbilityValue1 of the mini dogs the player has ("MiniDog" + ID above 0) with that
	/// ability.
	/// </summary>
	public static int GetTotalMiniDogAbility(int AbilityType, GameData MyGameData) {
		int Total = 0;
		foreach(GameData.MiniDogAbilityData Data in MyGameData.MiniDogAbilityList) {
			if(Data.Ability == AbilityType && SecurityPlayerPrefs.GetInt("MiniDog" + Data.ID.ToString(), 0) > 0) {
				Total += Data.AbilityValue1;
			}
		}
		return Total;
	}

	/// <summary>
	/// The front foot's power at the level the player has reached ("FootLevel"), kept inside the
	/// list.
	/// </summary>
	public static int GetDogPower(GameData MyGameData) {
		int Level = Mathf.Clamp(SecurityPlayerPrefs.GetInt("FootLevel", 0), 0, MyGameData.FrontFootList.Foot.Count - 1);
		return MyGameData.FrontFootList.Foot[Level];
	}
}

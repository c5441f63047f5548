/*
 * Holds game-wide limits and rewards as public static fields, plus serialized tables (levels,
 * projectiles, foot data, locales, mini-dog experience and abilities) filled in on the component.
 * FieldScene reads LocaleList[LangCode].LocaleText for all of its UI text. The statics are mutable
 * fields, not constants, so any code can change them at runtime.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameData : MonoBehaviour {
	public static int STAGE_MAX = 1600;
	/// <summary>
	/// 2,000,000,000 stays below int.MaxValue (2,147,483,647), leaving some margin for int sums.
	/// </summary>
	public static int PROFIT_MAX = 2000000000;	
	public static int FREEGEM_MAX = 1000000;	
	public static int PAYGEM_MAX = 2000000000;	
	public static int MOTION_MAX = 20;
	public static int ACHIEVEMENT_MAX = 28;

	public static short MiniDogMax = 11; // 1~10, 11 더미
	public static short MiniDogFoodExp = 125; // 미니독 밥 경험치 
	public static short MiniDogGenMax = 30;
	public static int MiniDogGenFoodAmount = 7; // 7개씩 먹어야 다음 세대 진화
	public static int MiniDogGenRate_3 = 150;
	public static int MiniDogGenRate_2 = 300;
	public static int MiniDogMaxLevel_ExtendAmount = 10;
	public static int MiniDogMaxLevel_1 = 20;
	public static int MiniDogMaxLevel_2 = 30;
	public static int MiniDogMaxLevel_3 = 40;

	public static int PLZ_DO_NOT_EDIT_LACK = 1000;
	public static int PLZ_DO_NOT_EDIT_LITTLEDOG = 300;
	public static int PLZ_DO_NOT_EDIT_FOOD = 20;
	public static int PLZ_DO_NOT_EDIT_ANGEL = 1000;
	public static int PLZ_DO_NOT_EDIT_COMBOCHAIN = 100;
	public static int PLZ_DO_NOT_EDIT_GOLDSMALL = 200;
	public static int PLZ_DO_NOT_EDIT_GOLDMEDIUM = 500;
	public static int PLZ_DO_NOT_EDIT_GOLDLARGE = 1000;
	public static int PLZ_DO_NOT_EDIT_GOLDSMALL_AMOUNT = 100000;
	public static int PLZ_DO_NOT_EDIT_GOLDMEDIUM_AMOUNT = 500000;
	public static int PLZ_DO_NOT_EDIT_GOLDLARGE_AMOUNT = 1500000;

	public static int PLZ_DO_NOT_EDIT_FREEGEM_FIRSTPLAY = 50;
	public static int PLZ_DO_NOT_EDIT_FREEGEM_FIRSTVISIT = 50;
	public static int PLZ_DO_NOT_EDIT_FREEGEM_FIRSTSHARE = 50;
	public static int PLZ_DO_NOT_EDIT_FREEGEM_SEEAD_1_5 = 15;
	public static int PLZ_DO_NOT_EDIT_FREEGEM_SEEAD_6_20 = 10;
	public static int PLZ_DO_NOT_EDIT_FREEGEM_SEEAD_21_25 = 5;
	/// <summary>
	/// Static initializers run in textual order, so this reads 15 only because SEEAD_1_5 is
	/// declared above it; moved below, it would read 0.
	/// </summary>
	public static int PLZ_DO_NOT_EDIT_FREEGEM_SEEADCOMPLETE_1_4 = PLZ_DO_NOT_EDIT_FREEGEM_SEEAD_1_5;
	public static int PLZ_DO_NOT_EDIT_FREEGEM_SEEADCOMPLETE_5_5 = 30;
	public static int PLZ_DO_NOT_EDIT_FREEGEM_FIELD = 1;

	public static int PLZ_DO_NOT_EDIT_FREEGEM_MINIDOG_0 = 1;
	public static int PLZ_DO_NOT_EDIT_FREEGEM_MINIDOG_1 = 2;
	public static int PLZ_DO_NOT_EDIT_FREEGEM_MINIDOG_2 = 3;

	public static int ADSPLAY_MAX = 25;
	
    /// <summary>
    /// Each nested class is Serializable so its lists can be filled in Unity's inspector.
    /// </summary>
    [System.Serializable]
	public class EnemyData
	{
		public int HP;
		public int id;
		public float AttackTime; // 공격 시간(초)
		public int RewardGold;
	} 

    [System.Serializable]
	public class LevelData
	{
		public int Level;
		public int BGType;
		public int ModType;
		public int FoodType;
		public float FoodRate;
		public float FoodSpeed;
		public float FoodInteval;
		public int MobHealth;
		public int MobReward;
		public List<int> Mob;
	}

    [System.Serializable]
	public class ProjectileData
	{
		public string Name;
		public int id;
		public int Score;
		public int EatHeal;
        public int EatDamage;
        public int SkipDamage;
		public int SmashDamage;		
	}

    [System.Serializable]
	public class FrontFoot
	{
		public List<int> Foot;
		public List<int> FootNeed;
		public List<float> Link;
		public List<int> LinkNeed;
		public List<float> LinkDef;
		public List<int> LinkDefNeed;
	}

    [System.Serializable]
    public class LocaleData
    {
        public List<string> LocaleText;        
    }

    [System.Serializable]
    public class MiniDogAbilityData
    {
		public int ID;
		public int Grade;
		public int Ability;
		public int AbilityValue1;
		public int AbilityValue2;        
    }

	public List<LevelData> LevelDataList;
	public List<ProjectileData> ProjectileDataList;

    public FrontFoot FrontFootList;	
	public List<int> HardWork;

    /// <summary>
    /// One entry per language code; FieldScene uses codes 0..3 as indexes.
    /// </summary>
    public List<LocaleData> LocaleList;

	public List<int> MiniDogExpList;
	public List<MiniDogAbilityData> MiniDogAbilityList;
}

using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The game scene, as far as the projectiles and the damage text call it.
/// </summary>
public class GameScript : MonoBehaviour {
	public enum GameState {
		GameState_Play,
		GameState_GameOver
	}

	public int StoryPhase = 0;
	public Vector3 DogPos;
	public GameData MyGameData;
	public List<Enemy> EnemyDataList = new List<Enemy>();
	public GameState MyGameState = GameState.GameState_Play;
	public int Level = 1;

	private EffectManager MyEffectManager;

	void Start() {
		MyEffectManager = gameObject.GetComponent<EffectManager>();
		if(MyEffectManager != null) {
			MyEffectManager.Init();
		}
	}

	public GameState GetCurrentGameState() {
		return MyGameState;
	}

	public int GetLevel() {
		return Level;
	}

	// Projectile.Smash gives the best judgement while this time scale holds.
	public void HelpingSlow() {
		Time.timeScale = 0.01f;
	}

	public void RemoveProj(GameObject Proj) {
		Proj.SetActive(false);
	}

	public void RemoveDamageText(GameObject Text) {
		Text.SetActive(false);
	}

	public GameObject PlayEffect(int id, Vector3 EffectPos, Vector3 DestPos = default(Vector3), Action<int> EffectCompleted = null, float EffectScale = 1f, int EffectRot = 0) {
		return MyEffectManager.PlayEffect(id, EffectPos, DestPos, EffectCompleted, EffectScale, EffectRot);
	}
}

/*
 * Pools reusable effect objects. PlayEffect takes one from the pool, configures it from a prefab
 * in PrefabData.EffectList and returns it, and StopEffect puts it back.
 */
using UnityEngine;
using System;

public class EffectManager : MonoBehaviour {
	private GameObjectPool<GameObject> EffectPool;
	
	public PrefabData MyPrefabData;
	
	public void Init() {	
		// Init must run before PlayEffect. The pool holds 20 objects, each a copy of EffectList[0]
		// that is reshaped for each use.
		EffectPool = new GameObjectPool<GameObject>(20, delegate() {
			GameObject _Effect = (GameObject)Instantiate(MyPrefabData.EffectList[0], Vector3.zero, Quaternion.identity);
			_Effect.SetActive(false);

			return _Effect;
		});
	}
	
	public GameObject PlayEffect(int id, Vector3 EffectPos, Vector3 DestPos, Action<int> EffectCompleted, float EffectScale = 1.0f, int EffectRot = 0) {
		// Returns null for an id outside EffectList, or when the pool gives no object.
		if(id <0 || MyPrefabData.EffectList.Count <= id) {
			return null;
		}
		
		GameObject TargetEffect = EffectPool.pop();
		
		if(TargetEffect != null) {
			TargetEffect.GetComponent<Effect>().Init(this, MyPrefabData.EffectList[id], EffectPos, DestPos, EffectCompleted);
			// A scale of 1 resets to Vector3.one, which clears the scale left from an earlier use.
			if(EffectScale != 1.0f) {
				TargetEffect.transform.localScale = new Vector3(EffectScale, EffectScale, 1);
			}
			else {
				TargetEffect.transform.localScale = Vector3.one;
			}

			// COIN 에서는 분해의 의미가 있음.
			if(EffectRot != 0) {
				Effect_Coin MyEffect_Coin = TargetEffect.GetComponent<Effect_Coin>();
				
				if(MyEffect_Coin != null) {
					TargetEffect.transform.rotation = Quaternion.identity;
					// This runs after Effect.Init, which clears PlusCoin through Effect_Coin.Init,
					// so the value set here is the one reported.
					MyEffect_Coin.PlusCoin = EffectRot;
				}
				else {
					TargetEffect.transform.rotation = Quaternion.Euler(0, 0, EffectRot);
				}
			} // COIN WITH ROT
			else {
				TargetEffect.transform.rotation = Quaternion.identity;
			}

			return TargetEffect;
		}

		return null;
		
	}
	
	public void StopEffect(GameObject EffectObj) {
		// Callers deactivate the object before returning it, as Effect.NotifyAnimCompleted does.
		EffectPool.push(EffectObj);
	}

}

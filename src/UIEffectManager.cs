using UnityEngine;
using System;

/// <summary>
/// EffectManager's counterpart for the UI: pooled objects made from UIEffectList[0] that take a
/// template's sprite and fly from one point to another.
/// </summary>
public class UIEffectManager : MonoBehaviour {
	private GameObjectPool<GameObject> EffectPool;
	private GameObject EffectParent;

	private const float FlyTime = 0.5f;

	public PrefabData MyPrefabData;

	public void Init(GameObject NewParent) {
		EffectParent = NewParent;
		EffectPool = new GameObjectPool<GameObject>(10, delegate() {
			GameObject _Effect = (GameObject)Instantiate(MyPrefabData.UIEffectList[0], Vector3.zero, Quaternion.identity);
			_Effect.transform.SetParent(EffectParent.transform);
			_Effect.SetActive(false);

			return _Effect;
		});
	}

	/// <summary>
	/// On arrival the object goes back to the pool, then EffectCompleted runs.
	/// </summary>
	public void PlayEffect(int id, Vector3 EffectPos, Vector3 DestPos, int Depth, Action EffectCompleted, float EffectScale = 1f, int EffectRot = 0) {
		GameObject TargetEffect = EffectPool.pop();
		UISprite MySprite = TargetEffect.GetComponent<UISprite>();
		MySprite.spriteName = MyPrefabData.UIEffectList[id].GetComponent<UISprite>().spriteName;
		MySprite.depth = Depth;
		TargetEffect.transform.localScale = new Vector3(EffectScale, EffectScale, 1);
		TargetEffect.transform.rotation = Quaternion.Euler(0, 0, EffectRot);

		// The flight is in the parent's space.
		TweenPosition MyTP = NGUITools.AddMissingComponent<TweenPosition>(TargetEffect);
		MyTP.from = EffectPos - EffectParent.transform.position;
		MyTP.to = DestPos - EffectParent.transform.position;
		MyTP.duration = FlyTime;
		MyTP.SetOnFinished(delegate() {
			TargetEffect.SetActive(false);
			EffectPool.push(TargetEffect);
			if(EffectCompleted != null) {
				EffectCompleted();
			}
		});
		MyTP.ResetToBeginning();
		MyTP.PlayForward();
		TargetEffect.SetActive(true);
	}
}

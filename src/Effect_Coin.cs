/*
 * Flies a coin. It first launches upward under gravity, then after 0.6 s steers toward a
 * destination. On arrival or after 3 s it ends the effect and reports PlusCoin.
 */
using System;
using UnityEngine;

public class Effect_Coin : MonoBehaviour {
	public int PlusCoin = 0;

	private float ElapsedTime = 0.0f;

	private Effect MyEffect;
	private Transform MyTrans;
	private Rigidbody2D MyRigidBody2D;
	private Vector2 DestPos;
	private Action<int> MyEffectCompleted;

	public void Init(Effect NewEffect, Vector3 Pos, Vector3 NewDestPos, Action<int> EffectCompleted) {
		MyEffectCompleted = EffectCompleted;
		MyTrans = transform;
		MyEffect = NewEffect;

		DestPos = new Vector2(NewDestPos.x, NewDestPos.y);

		if(MyRigidBody2D == null) {
			MyRigidBody2D = GetComponent<Rigidbody2D>();
		}

		MyRigidBody2D.gravityScale = 4;
		// Integer ranges are used, so x lies in [-150, 149] and y in [700, 799].
		MyRigidBody2D.velocity = new Vector2(UnityEngine.Random.Range(-150, 150), UnityEngine.Random.Range(700, 800));

		ElapsedTime = 0.0f;
		PlusCoin = 0;
	}

	void Update () {
		ElapsedTime += Time.deltaTime;

		if(ElapsedTime > 0.6f) {
			Vector2 TargetMyPos = MyTrans.position;

			// Arrival means the coin is left of DestPos.x. Deactivating the object stops further
			// Updates, so the callback runs once.
			if(ElapsedTime > 3.0f || DestPos.x > TargetMyPos.x) {
				MyEffect.NotifyAnimCompleted(null, null);
				
				if(MyEffectCompleted != null) {
					MyEffectCompleted(PlusCoin);
				}
			} // if(목적지 도착 or 타임 아웃)
			else {
				Vector2 Dir = (DestPos - TargetMyPos).normalized;

				MyRigidBody2D.gravityScale = 0;
				// Velocity grows by 150 along the direction every frame, so steering gets stronger
				// over time.
				MyRigidBody2D.velocity += Dir * 150.0f;
			} // 목적지 도착 or 타임 아웃 ELSE
		} // 속도가 느려지면 방향 전환 시작		
	} // Update
}

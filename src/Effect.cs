/*
 * Turns a pooled effect object into a copy of a template prefab. Init copies the sprite look, the
 * animation clip and the tween, physics and coin components. When the template lacks one of these,
 * the copy left from an earlier use is disabled or zeroed. When the animation ends, or StopEffect
 * is called, the object deactivates and goes back to the EffectManager's pool.
 */
using UnityEngine;
using System;
using System.Reflection;

public class Effect : MonoBehaviour {
	public bool bDoNotNeedToStop;
	public EffectManager MyManager;
	private tk2dSprite MyTk2dSprite;
	private tk2dSpriteAnimator MyTk2dAnimator;

	public void Init(EffectManager NewManager, GameObject TargetGo, Vector3 Pos, Vector3 DestPos, Action<int> EffectCompleted) {
		MyManager = NewManager;
		transform.position = Pos;

		if(MyTk2dSprite == null) {
			MyTk2dSprite = GetComponent<tk2dSprite>();
		}

		if(MyTk2dAnimator == null) {
			MyTk2dAnimator = GetComponent<tk2dSpriteAnimator>();
		}

		// The template must carry a tk2dSprite and an Effect, since both are read without null
		// checks.
		tk2dSprite refData = TargetGo.GetComponent<tk2dSprite>();

		MyTk2dSprite.color = refData.color;
		MyTk2dSprite.SortingOrder = refData.SortingOrder;
		MyTk2dSprite.scale = refData.scale;

		if(TargetGo.GetComponent<tk2dSpriteAnimator>() != null) {
			MyTk2dAnimator.Stop();
			MyTk2dAnimator.Play(TargetGo.GetComponent<tk2dSpriteAnimator>().DefaultClip);
		}

		bDoNotNeedToStop = TargetGo.GetComponent<Effect>().bDoNotNeedToStop;

		// Each use hooks the completion callback again, because NotifyAnimCompleted clears it.
		MyTk2dAnimator.AnimationCompleted = NotifyAnimCompleted;
		gameObject.SetActive(true);

		// TWEENER SCALE
		Tk2dTweenScale refTS = TargetGo.GetComponent<Tk2dTweenScale>();
		Tk2dTweenScale myTS = GetComponent<Tk2dTweenScale>();
		
		// With no scale tween on the template, a scale tween left on this object is disabled and
		// rewound so it cannot replay.
		if(refTS == null) {
			if(myTS != null) {
				myTS.enabled = false;
				myTS.style = UITweener.Style.Once;
				myTS.ResetToBeginning();
			}
		}
		else {
			if(myTS == null) {
				myTS = NGUITools.AddMissingComponent<Tk2dTweenScale>(gameObject);
			}
			myTS.method = refTS.method;
			myTS.style = refTS.style;
			myTS.from = refTS.from;
			myTS.to = refTS.to;
			myTS.duration = refTS.duration;
		}	

		// TWEENER Rotation
		Tk2dTweenRotation refTR = TargetGo.GetComponent<Tk2dTweenRotation>();
		Tk2dTweenRotation myTR = GetComponent<Tk2dTweenRotation>();
		
		if(refTR == null) {
			if(myTR != null) {
				myTR.enabled = false;
				myTR.style = UITweener.Style.Once;
				myTR.ResetToBeginning();
			}
		}
		else {
			if(myTR == null) {
				myTR = NGUITools.AddMissingComponent<Tk2dTweenRotation>(gameObject);
			}
			myTR.method = refTR.method;
			myTR.style = refTR.style;
			myTR.from = refTR.from;
			myTR.to = refTR.to;
			myTR.duration = refTR.duration;
		}

		// RIGIDBODY2D
		Rigidbody2D refRB = TargetGo.GetComponent<Rigidbody2D>();
		Rigidbody2D myRB = GetComponent<Rigidbody2D>();
		
		// With no body on the template, a leftover body is stilled so the effect stays in place.
		if(refRB == null) {
			if(myRB != null) {
				myRB.gravityScale = 0;
				myRB.velocity = Vector2.zero;
			}
		}
		else {
			if(myRB == null) {
				myRB = NGUITools.AddMissingComponent<Rigidbody2D>(gameObject);
			}

			myRB.gravityScale = refRB.gravityScale;
			myRB.velocity = refRB.velocity;
			myRB.interpolation = refRB.interpolation;
		}

		Effect_Coin MyEffect_Coin = TargetGo.GetComponent<Effect_Coin>();

		// For a coin template, Effect_Coin takes over the motion and later reports the coin count
		// through EffectCompleted.
		if(MyEffect_Coin != null) {
			NGUITools.AddMissingComponent<Rigidbody2D>(gameObject);
			MyEffect_Coin = NGUITools.AddMissingComponent<Effect_Coin>(gameObject);
			MyEffect_Coin.enabled = true;
			MyEffect_Coin.Init(this, Pos, DestPos, EffectCompleted);
		}
		else {
			MyEffect_Coin = gameObject.GetComponent<Effect_Coin>();
			if(MyEffect_Coin != null) {
				MyEffect_Coin.enabled = false;
			}

			Rigidbody2D myRigidBody2D = gameObject.GetComponent<Rigidbody2D>();
			if(myRigidBody2D != null) {
				myRigidBody2D.velocity = Vector3.zero;
				myRigidBody2D.gravityScale = 0;
			}
		}
		
		if(TargetGo.GetComponent<TweenPosition>() != null) {
			Effect.CopyComponent(TargetGo.GetComponent<TweenPosition>(), gameObject);
			TweenPosition MyTP = gameObject.GetComponent<TweenPosition>();
			// The template's tween positions are offsets, so they are shifted by the spawn point.
			// For example, from (0,0) to (0,50) at Pos (10,20) plays from (10,20) to (10,70).
			MyTP.to = MyTP.to + Pos;
			MyTP.from = MyTP.from + Pos;
			MyTP.ResetToBeginning();
			MyTP.PlayForward();
		}
		
		if(TargetGo.GetComponent<TweenScale>() != null) {
			Effect.CopyComponent(TargetGo.GetComponent<TweenScale>(), gameObject);
			TweenScale MyTS = gameObject.GetComponent<TweenScale>();
			MyTS.ResetToBeginning();
			MyTS.PlayForward();
		}
		
		// Cancels any StopEffect scheduled through Invoke, so that a timer from an earlier use
		// cannot end this one.
		CancelInvoke("StopEffect");

	}
	
	/// <summary>
	/// Adds T to the destination if it is missing, then copies every public field by reflection.
	/// Properties and non-public fields are not copied.
	/// </summary>
	public static T CopyComponent<T>(T original, GameObject destination) where T : Component {
		Component copy = NGUITools.AddMissingComponent<T>(destination);
		
		Type type = original.GetType();
		FieldInfo[] fields = type.GetFields();
		foreach (FieldInfo field in fields) {
			field.SetValue(copy, field.GetValue(original));
		}
		
		return copy as T;
	}
	
	public void NotifyAnimCompleted(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) {
		// The callback is cleared before the object is deactivated, so it cannot fire twice.
		MyTk2dAnimator.AnimationCompleted = null;
		gameObject.SetActive(false);

		if(MyManager != null) {
			MyManager.StopEffect(gameObject);
		}
	}
	
	public void StopEffect() {
		NotifyAnimCompleted(null, null);	
	}
}

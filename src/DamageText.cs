/*
 * Drives a floating damage number. Init styles the label by type, places it and restarts its
 * pop-in and fade tweens, MoveUP lifts ordinary numbers, and Update hands the object back to the
 * GameScript through RemoveDamageText.
 */
using UnityEngine;
using System.Collections.Generic;

public class DamageText : MonoBehaviour {
	public GameObject CriticalIcon;
	public UIAtlas DamageAtlas;
	
	private int TextType;
	private int Value;
	private GameScript MyGame;
	private UILabel MyUILabel;
	private TweenScale MyTweenScale;
	private TweenAlpha MyTweenAlpha;
	
	private float SpawnedTime = 0;
	public List<NGUIFont> FontList = new List<NGUIFont>();
	private bool bMoveUp = false;
	private Vector3 MoveUpPos;
	private float Duration = 0.8f;

	public int GetDepth() {
		if(MyUILabel == null) {
			MyUILabel = GetComponent<UILabel>();
		}

		// Undoes the offset that Init adds to the depth. For example, Init with Depth 5 and type 1
		// sets the label depth to 25, and this returns 5.
		if(TextType == 1) {
			return MyUILabel.depth - 20;
		}
		else {
			return MyUILabel.depth - 10;
		}
	}

	public void Init(GameScript NewGame, int NewType, int NewValue, Vector2 NewPos, int Depth) {
		SpawnedTime = 0.0f;
		MyGame = NewGame;
		TextType = NewType;
		Value = NewValue;

		MyUILabel = GetComponent<UILabel>();
		MyUILabel.text = Value.ToString();
		// TextType must be a valid index into FontList. Type 1 is the critical style.
		MyUILabel.bitmapFont = FontList[TextType];
		MyUILabel.alpha = 1f;

		bMoveUp = false;

		gameObject.SetActive(true);

		if(TextType == 1) { // Only Critical
			CriticalIcon.SetActive(true);
			MyUILabel.depth = Depth + 20;
			// Raises a critical number 40 units so that it sits apart from ordinary ones.
			NewPos.y += 40;
		}
		else {
			CriticalIcon.SetActive(false);
			MyUILabel.depth = Depth + 10;
		}
		transform.position = NewPos;

		Duration = 0.8f;

		if(MyTweenScale == null) {
			MyTweenScale = GetComponent<TweenScale>();
		}

		// The tween settings are applied only when the component is first added; a tween already
		// found on the object keeps its own settings.
		if(MyTweenScale == null) {
			MyTweenScale = gameObject.AddComponent<TweenScale>();
			// The scale tween goes from 3 to 1 over 0.24 s.
			MyTweenScale.duration = Duration * 0.3f;
			MyTweenScale.from = new Vector3(3, 3, 1);
			MyTweenScale.to = new Vector3(1, 1, 1);
			MyTweenScale.method = UITweener.Method.BounceIn;
		}
		MyTweenScale.ResetToBeginning();
		MyTweenScale.PlayForward();

		MyUILabel.alpha = 1f;
		
		if(MyTweenAlpha == null) {
			MyTweenAlpha = GetComponent<TweenAlpha>();
		}

		if(MyTweenAlpha == null) {
			MyTweenAlpha = gameObject.AddComponent<TweenAlpha>();
			MyTweenAlpha.duration = Duration;
			MyTweenAlpha.from = 1.0f;
			MyTweenAlpha.to = 0.0f;
			// The alpha tween waits 0.64 s, then fades over 0.8 s.
			MyTweenAlpha.delay = Duration * 0.8f;
		}
		MyTweenAlpha.ResetToBeginning();
		MyTweenAlpha.PlayForward();

	}
	
	public void MoveUP() {
		// Critical numbers never move up. Other numbers rise 40 units from where they are now.
		if(TextType != 1) {
			MoveUpPos = transform.position;
			MoveUpPos.y += 40;
			bMoveUp = true;
		}
	}

	void Update () {
		if(bMoveUp) {
			// The text climbs 2 units per frame, so the 40-unit lift takes 20 frames.
			transform.position = new Vector3(MoveUpPos.x, transform.position.y + 2, MoveUpPos.z);
			if(transform.position.y >= MoveUpPos.y) {
				bMoveUp = false;
			}
		}

		SpawnedTime += Time.deltaTime;
		// Duration is 0.8 s, so the label may be removed before the alpha tween has finished
		// fading.
		if(SpawnedTime > Duration) {
			MyGame.RemoveDamageText(gameObject);
		}
		else {
			// HIDE OVER POINT
			if(MyGame != null && MyGame.StoryPhase != 0) {
				MyGame.RemoveDamageText(gameObject);
			}
		}
	}
}

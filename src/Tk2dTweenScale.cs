/*
 * Sets the tk2dSprite's scale part way from from to to at the tween's factor; without a sprite
 * nothing changes.
 */
using UnityEngine;

/// <summary>
/// Tweens the tk2dSprite's scale.
/// </summary>
public class Tk2dTweenScale : UITweener {
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor) {
		tk2dSprite MySprite = GetComponent<tk2dSprite>();
		if(MySprite != null) {
			MySprite.scale = from + (to - from) * factor;
		}
	}
}

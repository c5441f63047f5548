using UnityEngine;

/// <summary>
/// Tweens the transform's rotation between two sets of Euler angles.
/// </summary>
public class Tk2dTweenRotation : UITweener {
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor) {
		Vector3 Angles = from + (to - from) * factor;
		transform.rotation = Quaternion.Euler(Angles.x, Angles.y, Angles.z);
	}
}

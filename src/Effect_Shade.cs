/*
 * Keeps a shadow object at the same x and z as this object, pinned to a fixed height.
 */
using UnityEngine;

public class Effect_Shade : MonoBehaviour {
	public GameObject ShadeEffect;
	private Transform TargetTrans;
	public Transform MyTrans;
	public float FixedY;

	private tk2dSprite MySprite;
	public tk2dSprite ShadeSprite;
	public bool bNotUseAutoScale = false;

	/// <summary>
	/// Update does nothing until Init has set TargetTrans.
	/// </summary>
	public void Init() {
		if(ShadeEffect == null) {
			return;
		}

		if(TargetTrans == null) {
			TargetTrans = transform;
		}

		if(MyTrans == null) {
			MyTrans = ShadeEffect.transform;
		}

		if(MySprite == null) {
			MySprite = GetComponent<tk2dSprite>();
		}

		if(ShadeSprite == null) {
			ShadeSprite = ShadeEffect.GetComponent<tk2dSprite>();
		}

		if(bNotUseAutoScale == false) {
			// The shadow scales with the sprite's height; for example, an untrimmed height of 100
			// gives a scale of 40.
			ShadeSprite.scale = Vector3.one * MySprite.GetUntrimmedBounds().size.y * 0.4f;
		}

		ShadeEffect.SetActive(true);
	}

	public void Hide() {
		ShadeEffect.SetActive(false);
	}

	void Update () {
		if(ShadeEffect == null || TargetTrans == null) {
			return;
		}

		// A FixedY of 0 turns following off. Otherwise the shadow goes to (x, FixedY, z); for
		// example, target (3, 7, 0) with FixedY -2 gives (3, -2, 0).
		if(FixedY != 0.0f) {
			MyTrans.position = TargetTrans.position - (TargetTrans.position.y - FixedY) * Vector3.up;
		}
	}
}

using UnityEngine;

public class Enemy : MonoBehaviour {
	public int HP;
	public float SizeY;

	public Transform GetTrans() {
		return transform;
	}

	/// <summary>
	/// A negative amount is damage. HP doesn't go below 0.
	/// </summary>
	public void Heal(int Amount, int ProjectileId, bool bCritical) {
		HP += Amount;
		if(HP < 0) {
			HP = 0;
		}
	}
}

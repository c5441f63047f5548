using UnityEngine;

/// <summary>
/// One entry of the field's motion list: locked or unlocked for the chosen dog, from the flags that
/// Achievement.IsNewMotionAcquired reads.
/// </summary>
public class Motion : MonoBehaviour {
	public int MotionIdx;
	public GameObject LockIcon;

	public void Init(int DogIdx, bool bChangedDog, bool bNotUsed) {
		string Key = DogIdx == 1 ? "MotionAlramLack" : "dkfflaahtus";
		LockIcon.SetActive(SecurityPlayerPrefs.GetInt(Key + MotionIdx.ToString(), 0) <= 0);
	}
}

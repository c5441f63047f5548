using UnityEngine;

public class MainDog : MonoBehaviour {
	// -1 while no motion plays.
	public int PlayingMotionIdx = -1;

	/// <summary>
	/// Takes on the sprite and the default clip of PrefabData's dog template at that index.
	/// </summary>
	public void InitDog(int idx, PrefabData MyPrefabData) {
		GameObject TargetGo = MyPrefabData.DogList[idx];
		tk2dSpriteAnimator MyAnimator = GetComponent<tk2dSpriteAnimator>();

		PlayingMotionIdx = -1;
		GetComponent<tk2dSprite>().SetSprite(TargetGo.GetComponent<tk2dSprite>().spriteId);
		MyAnimator.Stop();
		MyAnimator.playAutomatically = false;
		MyAnimator.DefaultClip = TargetGo.GetComponent<tk2dSpriteAnimator>().DefaultClip;
		MyAnimator.Play(MyAnimator.DefaultClip);
	}
}

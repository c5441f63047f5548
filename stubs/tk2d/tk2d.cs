// Stand-in for the 2D Toolkit plug-in: tk2dSprite (a unit sprite times its scale),
// tk2dSpriteAnimator and tk2dSpriteAnimationClip. Small working replacement; nothing is drawn.
using System;
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public Color color = Color.white;
	public int SortingOrder;
	public Vector3 scale = Vector3.one;
	public int spriteId;

	public void SetSprite(int newSpriteId)
	{
		spriteId = newSpriteId;
	}

	public Bounds GetUntrimmedBounds()
	{
		return new Bounds(scale);
	}
}

public class tk2dSpriteAnimationClip
{
	public string name;
	public float length;
	public bool loop;
}

// A clip that doesn't loop calls AnimationCompleted once it has played its length.
public class tk2dSpriteAnimator : MonoBehaviour
{
	public tk2dSpriteAnimationClip DefaultClip;
	public bool playAutomatically = true;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

	tk2dSpriteAnimationClip Playing;
	float Elapsed;

	public void Play(tk2dSpriteAnimationClip clip)
	{
		Playing = clip;
		Elapsed = 0f;
	}

	public void Stop()
	{
		Playing = null;
	}

	void Start()
	{
		if (playAutomatically && Playing == null) Play(DefaultClip);
	}

	void Update()
	{
		if (Playing == null || Playing.loop) return;
		Elapsed += Time.deltaTime;
		if (Elapsed < Playing.length) return;
		tk2dSpriteAnimationClip Done = Playing;
		Playing = null;
		if (AnimationCompleted != null) AnimationCompleted(this, Done);
	}
}

// Stand-in for the NGUI plug-in: widgets (UIWidget, UILabel, UISprite), the font and atlas types,
// tweens that really run on the frames, EventDelegate and NGUITools. Small working replacement;
// nothing is drawn, and easing is linear for every method.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : UnityEngine.Object
{
}

public class NGUIFont : UnityEngine.Object
{
}

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
	public NGUIFont bitmapFont;
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class EventDelegate
{
	public delegate void Callback();

	readonly Callback MyCallback;

	public EventDelegate(Callback call)
	{
		MyCallback = call;
	}

	internal void Execute()
	{
		MyCallback();
	}
}

public static class NGUITools
{
	public static T AddMissingComponent<T>(GameObject go) where T : Component
	{
		T Comp = go.GetComponent<T>();
		return Comp != null ? Comp : go.AddComponent<T>();
	}
}

// After the delay, each frame moves the factor by deltaTime / duration, forward or in reverse,
// and applies it; a tween played Once then disables itself and calls onFinished.
public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		BounceIn
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong
	}

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float Factor;
	float Direction = 1f;
	bool bTweenStarted;
	float StartTime;

	public void ResetToBeginning()
	{
		bTweenStarted = false;
		Factor = Direction < 0 ? 1f : 0f;
		OnUpdate(Factor);
	}

	public void PlayForward()
	{
		Play(1f);
	}

	public void PlayReverse()
	{
		Play(-1f);
	}

	void Play(float NewDirection)
	{
		Direction = NewDirection;
		enabled = true;
		Update();
	}

	public void SetOnFinished(EventDelegate.Callback del)
	{
		onFinished.Clear();
		onFinished.Add(new EventDelegate(del));
	}

	void Update()
	{
		if (!bTweenStarted)
		{
			bTweenStarted = true;
			StartTime = Time.time + delay;
		}
		if (Time.time < StartTime) return;

		// The delay and each step go by scaled Time, so a timeScale of 0 freezes the tween; NGUI
		// tweens ignore timeScale by default and run on real time.
		Factor += duration > 0f ? Direction * Time.deltaTime / duration : Direction;
		bool bDone = false;
		if (Factor > 1f || Factor < 0f)
		{
			if (style == Style.Loop) Factor -= (float)Math.Floor(Factor);
			else if (style == Style.PingPong) Direction = -Direction;
			else bDone = true;
		}
		Factor = Mathf.Clamp(Factor, 0f, 1f);
		OnUpdate(Factor);
		if (bDone)
		{
			enabled = false;
			foreach (EventDelegate Del in onFinished.ToArray()) Del.Execute();
		}
	}

	protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localPosition = from + (to - from) * factor;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor)
	{
		transform.localScale = from + (to - from) * factor;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor)
	{
		UIWidget Widget = GetComponent<UIWidget>();
		if (Widget != null) Widget.alpha = from + (to - from) * factor;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor)
	{
		UIWidget Widget = GetComponent<UIWidget>();
		if (Widget != null) Widget.color = new Color(from.r + (to.r - from.r) * factor, from.g + (to.g - from.g) * factor, from.b + (to.b - from.b) * factor, from.a + (to.a - from.a) * factor);
	}
}

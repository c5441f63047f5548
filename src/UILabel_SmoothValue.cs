using UnityEngine;

/// <summary>
/// Counts the UILabel beside it from one number to another.
/// </summary>
public class UILabel_SmoothValue : MonoBehaviour {
	private UILabel MyLabel;
	private int FromValue;
	private int ToValue;
	private float Duration;
	private float ElapsedTime;
	private bool bPlaying = false;

	/// <summary>
	/// False, with nothing to play, when the values are equal. ValueType 0 is a plain number.
	/// </summary>
	public bool PlaySmoothValue(int NewFrom, int NewTo, int ValueType, float NewDuration) {
		if(NewFrom == NewTo) {
			return false;
		}

		MyLabel = GetComponent<UILabel>();
		FromValue = NewFrom;
		ToValue = NewTo;
		Duration = NewDuration;
		ElapsedTime = 0f;
		bPlaying = true;
		return true;
	}

	void Update() {
		if(!bPlaying) {
			return;
		}

		ElapsedTime += Time.deltaTime;
		if(ElapsedTime >= Duration) {
			bPlaying = false;
			MyLabel.text = ToValue.ToString();
		} else {
			MyLabel.text = (FromValue + (int)((ToValue - FromValue) * ElapsedTime / Duration)).ToString();
		}
	}
}

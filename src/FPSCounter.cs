using UnityEngine;
using System.Collections;

[RequireComponent (typeof (GUIText))]
public class FPSCounter : MonoBehaviour {
	public float frequency = 0.5f;
	
	/// <summary>
	/// The current FPS.
	/// </summary>
	public int FramesPerSec { get; protected set; }
	
	void Start () {
		StartCoroutine(FPS());
	}
	
	/// <summary>
	/// It reads a UILabel, while the required component is GUIText.
	/// </summary>
	IEnumerator FPS() {
		for(;;){
			// Capture frame-per-second
			int lastFrameCount = Time.frameCount;
			float lastTime = Time.realtimeSinceStartup;
			yield return new WaitForSeconds(frequency);
			float timeSpan = Time.realtimeSinceStartup - lastTime;
			int frameCount = Time.frameCount - lastFrameCount;
			
			// Display it
			FramesPerSec = Mathf.RoundToInt(frameCount / timeSpan);
			GetComponent<UILabel>().text = FramesPerSec.ToString() + " fps";
		}
	}
}

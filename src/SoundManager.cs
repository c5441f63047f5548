/*
 * Plays music on one looping AudioSource and effects as one-shots on a second, both added in
 * Awake, and keeps the on/off settings as ints under "BGM" and "SoundEffect": 1 is on, any other
 * value is off, and a missing key counts as on.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Music and sound effects from its clip lists. Both are on until turned off, and the setting is
/// kept.
/// </summary>
public class SoundManager : MonoBehaviour {
	public List<AudioClip> BGMList = new List<AudioClip>();
	public List<AudioClip> SfxList = new List<AudioClip>();

	private AudioSource BGMSource;
	private AudioSource SfxSource;

	void Awake() {
		BGMSource = gameObject.AddComponent<AudioSource>();
		BGMSource.loop = true;
		SfxSource = gameObject.AddComponent<AudioSource>();
	}

	public static bool IsBGMOn() {
		return SecurityPlayerPrefs.GetInt("BGM", 1) == 1;
	}

	public static bool IsSoundEffectOn() {
		return SecurityPlayerPrefs.GetInt("SoundEffect", 1) == 1;
	}

	public void PlayBGM(int idx, float Volume) {
		BGMSource.clip = BGMList[idx];
		BGMSource.volume = Volume;
		BGMSource.Play();
	}

	public void PlaySfx(int idx, float NewFadeIn, float NewFadeOut, float Pitch, float Volume) {
		// The setting is read on every call, so MuteSE takes hold at the next effect without
		// cutting one already playing.
		if(IsSoundEffectOn()) {
			SfxSource.pitch = Pitch;
			SfxSource.PlayOneShot(SfxList[idx], Volume);
		}
	}

	public void MuteBGM(bool bMute) {
		SecurityPlayerPrefs.SetInt("BGM", bMute ? 0 : 1);
		SecurityPlayerPrefs.Save();
		// Stop followed by Play restarts the current clip from its start rather than resuming
		// where it stopped.
		if(bMute) {
			BGMSource.Stop();
		} else {
			BGMSource.Play();
		}
	}

	public void MuteSE(bool bMute) {
		SecurityPlayerPrefs.SetInt("SoundEffect", bMute ? 0 : 1);
		SecurityPlayerPrefs.Save();
	}
}

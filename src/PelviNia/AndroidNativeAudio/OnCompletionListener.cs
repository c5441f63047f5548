/*
 * Forwards Android MediaPlayer completion to a C# callback, passing the player's audio session id.
 * The Java method name onCompletion must match the interface.
 */
using System;
using UnityEngine;

namespace PelviNia.AndroidNativeAudio
{
	public class OnCompletionListener: AndroidJavaProxy
	{
		public OnCompletionListener(Action<int> callback): base("android.media.MediaPlayer$OnCompletionListener")
		{
			Callback = callback;
		}

		public System.Action<int> Callback;

		void onCompletion(AndroidJavaObject mediaPlayer)
		{
			Callback(mediaPlayer.Call<int>("getAudioSessionId"));
		}
	}
}

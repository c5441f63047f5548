/*
 * Forwards Android MediaPlayer prepared events to a C# callback, passing the player's audio
 * session id. The Java method name onPrepared must match the interface.
 */
using System;
using UnityEngine;

namespace PelviNia.AndroidNativeAudio
{
	public class OnPreparedListener: AndroidJavaProxy
	{
		public OnPreparedListener(Action<int> callback): base("android.media.MediaPlayer$OnPreparedListener")
		{
			Callback = callback;
		}

		public System.Action<int> Callback;

		void onPrepared(AndroidJavaObject mediaPlayer)
		{
			Callback(mediaPlayer.Call<int>("getAudioSessionId"));
		}
	}
}

// Stand-in for the Unity engine's built-in components and helpers (Rigidbody2D, Physics2D,
// Camera, Texture2D, AudioSource, AudioClip, GUIText, yield instructions, the Android Java
// bridge). Plain stand-in: nothing is drawn and no sound is played; a played clip is printed.
using System;

namespace UnityEngine
{
	public static class Physics2D
	{
		public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
	}

	public enum RigidbodyInterpolation2D
	{
		None,
		Interpolate,
		Extrapolate
	}

	// Engine.Frame steps every active body: gravity, then the move.
	public class Rigidbody2D : Component
	{
		public float gravityScale = 1f;
		public Vector2 velocity;
		public RigidbodyInterpolation2D interpolation;
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				Camera[] Cameras = FindObjectsOfType<Camera>();
				return Cameras.Length > 0 ? Cameras[0] : null;
			}
		}
	}

	public enum TextureFormat
	{
		RGB24
	}

	public class Texture2D : Object
	{
		public int width { get; private set; }
		public int height { get; private set; }

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width;
			this.height = height;
		}

		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		public void Apply()
		{
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = clip != null;
			if (isPlaying) Debug.Log("[sound] " + clip.name);
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip != null) Debug.Log("[sound] " + clip.name);
		}
	}

	public class GUIText : Behaviour
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent)
		{
		}
	}

	public class WaitForSeconds
	{
		internal readonly float Seconds;

		public WaitForSeconds(float seconds)
		{
			Seconds = seconds;
		}
	}

	public class WaitForEndOfFrame
	{
	}

	// Invoke is what the Java side calls: it runs the proxy's method of that name.
	public class AndroidJavaProxy
	{
		public AndroidJavaProxy(string javaInterface)
		{
		}

		public virtual AndroidJavaObject Invoke(string methodName, object[] args)
		{
			Engine.Call(this, methodName, args);
			return null;
		}
	}

	// Each new "android.media.MediaPlayer" gets the next audio session id.
	public class AndroidJavaObject
	{
		static int LastSessionId;
		readonly int SessionId;

		public AndroidJavaObject(string className, params object[] args)
		{
			if (className == "android.media.MediaPlayer") SessionId = ++LastSessionId;
		}

		public T Call<T>(string methodName, params object[] args)
		{
			if (methodName == "getAudioSessionId") return (T)(object)SessionId;
			throw new NotSupportedException(methodName);
		}
	}
}

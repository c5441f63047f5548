// Stand-in for the Unity engine's player loop and its static services (Time, Input,
// Application, Debug, PlayerPrefs, SceneManager, JsonUtility, Screen). Plain stand-in: the host
// (the example or a test) runs the frames with Engine.Frame, and Engine.Reset starts anew.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Routine
		{
			public IEnumerator Steps;
			public float WakeTime;
			public int LastFrame = -1;
		}

		internal static readonly List<GameObject> Objects = new List<GameObject>();
		static readonly List<KeyValuePair<float, Action>> Later = new List<KeyValuePair<float, Action>>();
		static readonly Dictionary<string, MethodInfo> Methods = new Dictionary<string, MethodInfo>();

		// For the host: runs one frame of 1/60 s.
		public static void Frame()
		{
			Time.Advance();
			Objects.RemoveAll(o => o.bDestroyed);
			List<GameObject> Live = Objects.FindAll(o => o.activeInHierarchy);
			foreach (GameObject Go in Live)
			{
				Rigidbody2D Body = Go.GetComponent<Rigidbody2D>();
				if (Body == null) continue;
				// Gravity is applied once per frame with that frame's deltaTime, and bodies never
				// collide; Unity steps 2D physics on its fixed timestep and resolves contacts.
				Body.velocity += Physics2D.gravity * Body.gravityScale * Time.deltaTime;
				Go.transform.position += (Vector3)(Body.velocity * Time.deltaTime);
			}
			List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
			foreach (GameObject Go in Live)
			{
				foreach (Component Comp in Go.Components)
				{
					if (Comp is MonoBehaviour) Behaviours.Add((MonoBehaviour)Comp);
				}
			}
			// Only Start and Update are sent; Unity also calls FixedUpdate and LateUpdate, which
			// never run here.
			foreach (MonoBehaviour Mb in Behaviours)
			{
				if (IsRunning(Mb) && !Mb.bStarted)
				{
					Mb.bStarted = true;
					Call(Mb, "Start");
				}
				if (IsRunning(Mb)) Call(Mb, "Update");
			}
			foreach (GameObject Go in Objects.ToArray())
			{
				foreach (Component Comp in Go.Components.ToArray())
				{
					MonoBehaviour Mb = Comp as MonoBehaviour;
					if (Mb == null) continue;
					foreach (var Due in Mb.Invokes.FindAll(i => i.Value <= Time.time))
					{
						if (Mb.bDestroyed || !Mb.Invokes.Remove(Due)) continue;
						Call(Mb, Due.Key);
					}
					if (!Go.activeInHierarchy) continue;
					foreach (Routine Waiting in Mb.Routines.ToArray())
					{
						if (Waiting.WakeTime <= Time.time && Waiting.LastFrame != Time.frameCount) Step(Mb, Waiting);
					}
				}
			}
			foreach (var Due in Later.FindAll(l => l.Key <= Time.realtimeSinceStartup))
			{
				Later.Remove(Due);
				Due.Value();
			}
			Input.Pressed.Clear();
		}

		// For the host: drops every object and the stand-ins' state, as a new run of the game.
		public static void Reset()
		{
			foreach (GameObject Go in Objects) Object.Destroy(Go);
			Objects.Clear();
			Later.Clear();
			Time.Reset();
			Input.Pressed.Clear();
			PlayerPrefs.Reset();
			SceneManagement.SceneManager.LoadScene(string.Empty);
			Physics2D.gravity = new Vector2(0, -9.81f);
			Application.platform = RuntimePlatform.LinuxPlayer;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Advertisements.Advertisement.Reset();
			GoogleMobileAds.Api.RewardBasedVideoAd.Reset();
			Purchasing.UnityPurchasing.Reset();
			SA.Android.StandIn.Reset();
		}

		// Runs an action of a stand-in after that many seconds of real time, on the frames.
		internal static void After(float seconds, Action action)
		{
			Later.Add(new KeyValuePair<float, Action>(Time.realtimeSinceStartup + seconds, action));
		}

		static bool IsRunning(MonoBehaviour Mb)
		{
			return !Mb.bDestroyed && Mb.enabled && Mb.gameObject.activeInHierarchy;
		}

		internal static void Step(MonoBehaviour Owner, Routine Running)
		{
			Running.LastFrame = Time.frameCount;
			if (!Running.Steps.MoveNext())
			{
				Owner.Routines.Remove(Running);
				return;
			}
			WaitForSeconds Wait = Running.Steps.Current as WaitForSeconds;
			Running.WakeTime = Time.time + (Wait != null ? Wait.Seconds : 0f);
		}

		// Calls a method by name, private ones too, as Unity and the Java side do. An exception
		// is printed and the frame goes on, as in Unity.
		internal static void Call(object Target, string MethodName, params object[] Args)
		{
			string Key = Target.GetType().FullName + "." + MethodName + "/" + Args.Length;
			MethodInfo Method;
			if (!Methods.TryGetValue(Key, out Method))
			{
				for (Type T = Target.GetType(); T != null && Method == null; T = T.BaseType)
				{
					foreach (MethodInfo Each in T.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (Each.Name == MethodName && Each.GetParameters().Length == Args.Length) Method = Each;
					}
				}
				Methods[Key] = Method;
			}
			if (Method == null) return;
			try
			{
				Method.Invoke(Target, Args);
			}
			catch (TargetInvocationException e)
			{
				Debug.Log(e.InnerException);
			}
		}
	}

	public static class Time
	{
		const float FrameTime = 1f / 60f;

		internal static float time;

		public static float deltaTime { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float unscaledTime { get; private set; }

		internal static void Advance()
		{
			frameCount++;
			deltaTime = FrameTime * timeScale;
			time += deltaTime;
			unscaledTime += FrameTime;
			// Real time moves by a fixed 1/60 s per frame, unaffected by timeScale, rather than
			// following the clock as in Unity.
			realtimeSinceStartup += FrameTime;
		}

		internal static void Reset()
		{
			time = deltaTime = realtimeSinceStartup = unscaledTime = 0f;
			frameCount = 0;
			timeScale = 1f;
		}
	}

	public enum KeyCode
	{
		Escape
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> Pressed = new HashSet<KeyCode>();

		public static bool GetKey(KeyCode key)
		{
			return Pressed.Contains(key);
		}

		// For the host: the key is down during the next frame.
		public static void Press(KeyCode key)
		{
			Pressed.Add(key);
		}
	}

	public enum SystemLanguage
	{
		Chinese,
		English,
		Japanese,
		Korean,
		Unknown
	}

	public enum RuntimePlatform
	{
		OSXPlayer,
		LinuxPlayer,
		IPhonePlayer,
		Android
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		/// <summary>
		/// Not read by Engine.Frame, which always steps 1/60 s.
		/// </summary>
		public static int targetFrameRate { get; set; }
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string identifier { get; set; } = "com.DefaultCompany.Game";
		public static string persistentDataPath { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), identifier);

		// Follows the machine's current culture, as a phone's language.
		public static SystemLanguage systemLanguage
		{
			get
			{
				switch (CultureInfo.CurrentCulture.TwoLetterISOLanguageName)
				{
				case "ko": return SystemLanguage.Korean;
				case "ja": return SystemLanguage.Japanese;
				case "zh": return SystemLanguage.Chinese;
				case "en": return SystemLanguage.English;
				default: return SystemLanguage.Unknown;
				}
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed portrait size; Unity reports the real screen or window size.
		/// </summary>
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
	}

	// Values live in memory; Save writes them to a file in persistentDataPath, which a new run
	// reads back.
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}

		static Store Data;
		static string LoadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Store Values
		{
			get
			{
				if (Data == null || LoadedFrom != FilePath)
				{
					LoadedFrom = FilePath;
					Data = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
				}
				return Data;
			}
		}

		public static int GetInt(string key, int defaultValue)
		{
			int Value;
			return Values.Ints.TryGetValue(key, out Value) ? Value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values.Ints[key] = value;
		}

		public static string GetString(string key, string defaultValue)
		{
			string Value;
			return Values.Strings.TryGetValue(key, out Value) ? Value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values.Strings[key] = value;
		}

		/// <summary>
		/// Unity also writes PlayerPrefs when the application quits; here nothing reaches the file
		/// without Save, and Reset drops values that were not saved.
		/// </summary>
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}

		internal static void Reset()
		{
			Data = null;
		}
	}

	public static class JsonUtility
	{
		// Sets each public field named in the JSON.
		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };
			using (JsonDocument Doc = JsonDocument.Parse(json))
			{
				foreach (JsonProperty Property in Doc.RootElement.EnumerateObject())
				{
					// Only public fields are found, so private fields that Unity would fill
					// through SerializeField stay untouched.
					FieldInfo Field = objectToOverwrite.GetType().GetField(Property.Name);
					if (Field != null) Field.SetValue(objectToOverwrite, Property.Value.Deserialize(Field.FieldType, Options));
				}
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		static string ActiveScene = string.Empty;

		public static void LoadScene(string sceneName)
		{
			// Only the name changes; Unity would load the scene and destroy the objects of the
			// current one.
			ActiveScene = sceneName;
		}

		public static Scene GetActiveScene()
		{
			return new Scene { name = ActiveScene };
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	// GPManager imports this namespace; nothing in it is called.
	internal interface ISocialPlatform
	{
	}
}

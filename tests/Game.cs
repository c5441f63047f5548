/*
 * Gives each test a fresh game on a fresh device and drives its frames. Start resets the engine,
 * points persistent storage at a new temporary folder and clears the store manager's private
 * static fields by reflection. It also points the time host at the local machine and starts one
 * local time server. Restart resets the engine but keeps the storage folder, so saved data
 * survives it. Seconds runs frames at sixty per second, the other helpers build scene objects or
 * read UI text, and Printed captures console output.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Starts each test as a new run of the game on a new device, and drives its frames.
static class Game
{
	/// <summary>
	/// Kept across tests: created by the first Start and reused until StopTimeServer disposes it.
	/// </summary>
	static Ntp.NtpServer TimeServer;

	public static void Start()
	{
		Engine.Reset();
		// A new GUID folder on each Start means nothing saved by an earlier test is found.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		// A new process starts the store anew.
		foreach (string Name in new[] { "m_StoreController", "m_StoreExtensionProvider", "PendingInit" })
		{
			FieldInfo Field = typeof(SandaManager).GetField(Name, BindingFlags.Static | BindingFlags.NonPublic);
			// Bool fields are set to false and the other listed fields to null.
			Field.SetValue(null, Field.FieldType == typeof(bool) ? (object)false : null);
		}
		GPManager.NtpHost = "127.0.0.1";
		if (TimeServer == null) TimeServer = new Ntp.NtpServer();
	}

	public static void StopTimeServer()
	{
		TimeServer.Dispose();
		TimeServer = null;
	}

	// A restart: the objects and the unsaved settings are gone.
	public static void Restart()
	{
		string Saved = Application.persistentDataPath;
		Engine.Reset();
		Application.persistentDataPath = Saved;
	}

	public static void Seconds(float Time)
	{
		// Rounds to whole frames at 60 per second: 0.1 seconds gives 6 frames and 1.9 seconds
		// gives 114.
		for (int i = 0; i < Math.Round(Time * 60); i++) Engine.Frame();
	}

	public static GameData Data()
	{
		GameData MyGameData = new GameObject("GameData").AddComponent<GameData>();
		JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameData.json")), MyGameData);
		return MyGameData;
	}

	public static string Text(int Index, int Lang = 0)
	{
		return Data().LocaleList[Lang].LocaleText[Index];
	}

	public static string Label(GameObject Go)
	{
		return Go.GetComponent<UILabel>().text;
	}

	public static MainScene MakeMainScene()
	{
		MainScene Scene = new GameObject("Main").AddComponent<MainScene>();
		Scene.MyGameData = Data();
		Scene.GemText = new GameObject("GemText").AddComponent<UILabel>().gameObject;
		Scene.AlramWindow = new GameObject("Alram");
		Scene.AlramWindow.SetActive(false);
		Scene.AlramText = new GameObject("AlramText").AddComponent<UILabel>().gameObject;
		return Scene;
	}

	public static string Printed(Action Act)
	{
		TextWriter Old = Console.Out;
		StringWriter Out = new StringWriter();
		Console.SetOut(Out);
		try
		{
			Act();
		}
		finally
		{
			// Restored in finally so a throwing action cannot leave console output redirected for
			// later tests.
			Console.SetOut(Old);
		}
		return Out.ToString();
	}
}

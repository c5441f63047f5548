using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Int settings kept through PlayerPrefs, with the list of their keys, so that the whole set can
/// be written to a cloud snapshot and read back from one.
/// </summary>
public static class SecurityPlayerPrefs {
	private const string KeyListName = "KeyList";

	public static int GetInt(string Key, int DefaultValue) {
		return PlayerPrefs.GetInt(Key, DefaultValue);
	}

	public static void SetInt(string Key, int Value) {
		PlayerPrefs.SetInt(Key, Value);
		List<string> Keys = GetKeys();
		if(!Keys.Contains(Key)) {
			Keys.Add(Key);
			PlayerPrefs.SetString(KeyListName, string.Join("\n", Keys));
		}
	}

	public static void Save() {
		PlayerPrefs.Save();
	}

	private static List<string> GetKeys() {
		string KeyList = PlayerPrefs.GetString(KeyListName, string.Empty);
		return KeyList.Length > 0 ? new List<string>(KeyList.Split('\n')) : new List<string>();
	}

	/// <summary>
	/// Every key and value: the count, then each key and its value.
	/// </summary>
	public static byte[] ExtractBinary() {
		List<string> Keys = GetKeys();
		using(MemoryStream Stream = new MemoryStream())
		using(BinaryWriter Writer = new BinaryWriter(Stream)) {
			Writer.Write(Keys.Count);
			foreach(string Key in Keys) {
				Writer.Write(Key);
				Writer.Write(PlayerPrefs.GetInt(Key, 0));
			}
			Writer.Flush();
			return Stream.ToArray();
		}
	}

	/// <summary>
	/// Reads what ExtractBinary wrote. Bytes it can't read, an empty snapshot among them, change
	/// nothing and give false.
	/// </summary>
	public static bool ImportBinary(byte[] Data) {
		Dictionary<string, int> Values = new Dictionary<string, int>();
		try {
			using(BinaryReader Reader = new BinaryReader(new MemoryStream(Data))) {
				int Count = Reader.ReadInt32();
				for(int i = 0; i < Count; i++) {
					string Key = Reader.ReadString();
					Values[Key] = Reader.ReadInt32();
				}
				if(Count < 0 || Reader.BaseStream.Position != Data.Length) return false;
			}
		} catch(Exception) {
			return false;
		}

		foreach(KeyValuePair<string, int> Pair in Values) {
			SetInt(Pair.Key, Pair.Value);
		}
		Save();
		return true;
	}
}

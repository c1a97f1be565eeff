using System.IO;
using UnityEngine;

public static class SerializationManager {
	/// <summary>
	/// Reads the bool stored in the file named by the key under Application.persistentDataPath; a
	/// missing file gives defaultValue.
	/// </summary>
	public static bool ReadFileBool (string key, bool defaultValue) {
		string path = Path.Combine(Application.persistentDataPath, key);
		if (!File.Exists(path)) {
			return defaultValue;
		}
		return bool.Parse(File.ReadAllText(path).Trim());
	}
}

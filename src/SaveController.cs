/*
 * Stores objects and simple values through SPlayerPrefs. Objects are serialized with
 * BinaryFormatter and converted to Base64 text. That text is either stored under a key, or passed
 * through SPlayerPrefs.Encrypt and written to a file in the persistent data folder. LoadPrefData
 * reverses only the key-stored form and returns default when the key is absent. The typed getters
 * fall back to the caller's default only when the key does not exist.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public static class SaveController
{
	public static bool HasSaveGame(string prefKey)
	{
		return SPlayerPrefs.HasKey(prefKey);
	}

	/// <summary>
	/// T must be serializable by BinaryFormatter; serialization errors escape, and only a
	/// PlayerPrefsException from storing turns into a false result.
	/// </summary>
	public static bool SavePrefData<T>(string prefKey, T serializableObject)
	{
		using (MemoryStream stream = new MemoryStream())
		{
			bool isSuccessed = false;

			BinaryFormatter formatter = new BinaryFormatter();

			formatter.Serialize(stream, serializableObject);

			string fileInString = Convert.ToBase64String(stream.ToArray());

			try
			{
				SPlayerPrefs.SetString(prefKey, fileInString);

				isSuccessed = true;
			}
			catch (PlayerPrefsException)
			{
				isSuccessed = false;
			}

			return isSuccessed;
		}
	}

	public static bool SavePrefDataInFile<T>(string prefKey, T serializableObject)
	{
		using (MemoryStream stream = new MemoryStream())
		{
			bool isSuccessed = false;

			BinaryFormatter formatter = new BinaryFormatter();

			formatter.Serialize(stream, serializableObject);

			string fileInString = Convert.ToBase64String(stream.ToArray());

			try
			{
				fileInString = SPlayerPrefs.Encrypt(fileInString);

				// Each key maps to its own file. Any existing file is deleted first, so the new
				// content replaces it instead of overlaying it under OpenOrCreate.
				var path = Application.persistentDataPath + "/SavedData_" + prefKey + ".xml"; 

				if (File.Exists(path))
				{
					File.Delete(path);
				}

				var fs = new FileStream(path, FileMode.OpenOrCreate);  

				var bufferString = fileInString;  

				byte[] bytes = Encoding.Default.GetBytes(bufferString);  

				fs.Write(bytes, 0, bytes.Length);  

				fs.Close(); 
				return true;
			}
			catch (PlayerPrefsException)
			{
				isSuccessed = false;
			}

			return isSuccessed;
		}
	}

	/// <summary>
	/// Only reads data written by SavePrefData; files from SavePrefDataInFile are not read here.
	/// </summary>
	public static T LoadPrefData<T>(string prefKey)
	{
		string dataString = string.Empty;

		if (!HasSaveGame(prefKey))
		{
			return default(T);
		}

		dataString = SPlayerPrefs.GetString(prefKey, string.Empty);

		using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(dataString)))
		{
			BinaryFormatter formatter = new BinaryFormatter();

			T serializableObject = (T)formatter.Deserialize(stream);

			return serializableObject;
		}
	}

	public static void DeleteSaveGame()
	{
		// Removes only the fixed key "Data", leaving other keys and saved files in place.
		SPlayerPrefs.DeleteKey("Data");
	}

	#region Standart work with PlayerPrefs

	public static bool GetBool(string key, bool defaultValue)
	{
		// When the key exists its stored value wins, so defaultValue is used only for absent keys.
		return SPlayerPrefs.HasKey(key) ? SPlayerPrefs.GetBool(key, false) : defaultValue;
	}

	public static void SetBool(string key, bool value)
	{
		SPlayerPrefs.SetBool(key, value);
		// Each setter saves immediately, whereas DeleteKey and DeleteAll do not call Save.
		SPlayerPrefs.Save();
	}

	public static float GetFloat(string key, float defaultValue)
	{
		return SPlayerPrefs.HasKey(key) ? SPlayerPrefs.GetFloat(key, 0f) : defaultValue;
	}

	public static void SetFloat(string key, float value)
	{
		SPlayerPrefs.SetFloat(key, value);
		SPlayerPrefs.Save();
	}

	public static int GetInt(string key, int defaultValue)
	{
		return SPlayerPrefs.HasKey(key) ? SPlayerPrefs.GetInt(key, 0) : defaultValue;
	}

	public static void SetInt(string key, int value = 0)
	{
		SPlayerPrefs.SetInt(key, value);
		SPlayerPrefs.Save();
	}

	public static string GetString(string key, string defaultValue)
	{
		return SPlayerPrefs.HasKey(key) ? SPlayerPrefs.GetString(key, string.Empty) : defaultValue;
	}

	public static void SetString(string key, string value)
	{
		SPlayerPrefs.SetString(key, value);
		SPlayerPrefs.Save();
	}

	public static void DeleteKey(string key)
	{
		SPlayerPrefs.DeleteKey(key);
	}

	public static bool HasKey(string key)
	{
		return SPlayerPrefs.HasKey(key);
	}

	public static void DeleteAll()
	{
		SPlayerPrefs.DeleteAll();
	}

	#endregion
}

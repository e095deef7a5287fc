using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Implemented by everything SaveGameManager writes; OnPreSave gathers the data to be written.
/// </summary>
public interface ISaveGame
{
	void OnPreSave();
}

/// <summary>
/// Writes and reads save games as XML files in the local path.
/// </summary>
public static class SaveGameManager
{
	static string GetPath(string _fileName)
	{
		return Utils.GetLocalPath() + _fileName;
	}

	public static void WriteSaveGame(ISaveGame _saveGame, string _fileName)
	{
		_saveGame.OnPreSave();

		string path = GetPath(_fileName);
		Debug.Log("writing savegame: " + path);
		XmlSerializer serializer = new XmlSerializer(_saveGame.GetType());
		using (StreamWriter writer = new StreamWriter(path))
		{
			serializer.Serialize(writer, _saveGame);
		}
	}

	/// <summary>
	/// Returns null when the file is missing or cannot be read.
	/// </summary>
	public static object LoadSaveGame(string _fileName, Type _type)
	{
		string path = GetPath(_fileName);
		if (!File.Exists(path))
		{
			Debug.LogWarning("savegame not found: " + path);
			return null;
		}

		try
		{
			XmlSerializer serializer = new XmlSerializer(_type);
			using (StreamReader reader = new StreamReader(path))
			{
				return serializer.Deserialize(reader);
			}
		}
		catch (Exception e)
		{
			Debug.LogWarning("cannot read savegame " + path + ": " + e.Message);
			return null;
		}
	}

	public static bool DoesFileExist(string _fileName)
	{
		return File.Exists(GetPath(_fileName));
	}

	public static void DeleteSaveGame(string _fileName)
	{
		File.Delete(GetPath(_fileName));
	}
}

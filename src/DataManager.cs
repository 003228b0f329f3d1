using System.IO;
using UnityEngine;

/// <summary>
/// Keeps each named record as a file in Application.persistentDataPath; a missing record loads as
/// an empty array.
/// </summary>
public class DataManager
{
	public static byte[] loadRecord(string name)
	{
		string path = Path.Combine(Application.persistentDataPath, name);
		if(!File.Exists(path))
		{
			return new byte[0];
		}
		return File.ReadAllBytes(path);
	}
	
	public static void saveRecord(string name, byte[] data)
	{
		File.WriteAllBytes(Path.Combine(Application.persistentDataPath, name), data);
	}
}

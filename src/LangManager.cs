using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Strings by id, read once from Resources/strings_en.txt beside the game ("id=text" a line).
/// Every language uses that table; a missing id gives an empty string.
/// </summary>
public class LangManager
{
	const string STRINGS_FILE = "strings_en.txt";
	
	static LangManager _instance;
	
	Dictionary<int, string> _strings = new Dictionary<int, string>();
	
	private LangManager()
	{
		Load();
	}
	
	public static LangManager GetInstance()
	{
		if (_instance == null)
		{
			_instance = new LangManager();
		}
		
		return _instance;
	}
	
	public bool IsChinese()
	{
		return Application.systemLanguage == SystemLanguage.Chinese;
	}
	
	public string GetString(int id)
	{
		string text;
		if (_strings.TryGetValue(id, out text))
		{
			return text;
		}
		
		return string.Empty;
	}
	
	void Load()
	{
		string path = Path.Combine(AppContext.BaseDirectory, "Resources", STRINGS_FILE);
		
		foreach (string line in File.ReadAllLines(path))
		{
			int eq = line.IndexOf('=');
			if (eq <= 0)
			{
				continue;
			}
			
			int id;
			if (int.TryParse(line.Substring(0, eq).Trim(), out id))
			{
				_strings[id] = line.Substring(eq + 1);
			}
		}
	}
}

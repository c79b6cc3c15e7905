using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Localized texts by key, read from the table Resources/Localization.txt.
/// The table has two parts: body texts (Normal) and button texts (Button).
/// </summary>
public static class LocalizationCustom
{
	public enum LocalizeType
	{
		Normal,
		Button,
	}

	// table file under Resources (without extension)
	private const string TablePath = "Localization";

	// key -> { Japanese, English } per LocalizeType
	private static Dictionary<string, string[]>[] tableList;

	/// <summary>
	/// The text of key in the current language. A key the table lacks is returned as it is
	/// (master rows may hold plain names).
	/// </summary>
	public static string Get(string key, LocalizeType type = LocalizeType.Normal)
	{
		if (key == null)
		{
			return string.Empty;
		}
		Load();

		string[] texts;
		if (!tableList[(int)type].TryGetValue(key, out texts))
		{
			return key;
		}
		return Japanese(type) ? texts[0] : texts[1];
	}

	/// <summary>
	/// true when the texts of this table are shown in Japanese (the player's country is Japan).
	/// </summary>
	public static bool Japanese(LocalizeType type = LocalizeType.Normal)
	{
		return Global.country != null && Global.country.ToUpper() == "JP";
	}

	// reads the table once
	private static void Load()
	{
		if (tableList != null)
		{
			return;
		}
		var list = new Dictionary<string, string[]>[] { new Dictionary<string, string[]>(), new Dictionary<string, string[]>() };

		// line: type <TAB> key <TAB> Japanese <TAB> English ("N" body text, "B" button text; "\n" is a line break)
		TextAsset asset = Resources.Load<TextAsset>(TablePath);
		string[] lines = asset.text.Split('\n');
		for (int i = 0; i < lines.Length; i++)
		{
			string line = lines[i].TrimEnd('\r');
			if (line.Length == 0 || line.StartsWith("#"))
			{
				continue;
			}
			string[] cells = line.Split('\t');
			if (cells.Length < 4)
			{
				continue;
			}
			LocalizeType type = cells[0] == "B" ? LocalizeType.Button : LocalizeType.Normal;
			list[(int)type][cells[1]] = new string[] { cells[2].Replace("\\n", "\n"), cells[3].Replace("\\n", "\n") };
		}
		tableList = list;
	}
}

/*
 * Reads the game's tables from text assets in Init: a text table keyed by code with one column per
 * language, stage rows kept as raw strings, and artifact rows parsed into CArtifactData. getText
 * and GetStageData read from these tables in memory, so Init has to run before either of them.
 * Numbers are parsed with the invariant culture.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// the game's tables, read from Resources/Data/*.txt (tab separated, '#' starts a comment line)
public static class CDataBase
{
	public static List<CArtifactData> artifact = new List<CArtifactData>();

	static Dictionary<int, string[]> textList = new Dictionary<int, string[]>();
	static List<string[]> stageList = new List<string[]>();

	public static void Init()
	{
		// code, korean, english, japanese
		textList.Clear();
		foreach (string[] row in Read("Data/text"))
		{
			for (int i = 1; i < row.Length; i++)
				row[i] = row[i].Replace("\\n", "\n");
			// If a code appears twice, the later row replaces the earlier one.
			textList[int.Parse(row[0])] = row;
		}

		// wave, maxMonster, monsterCreateDelay, monsterLevel, monsterGroup, stageSize, boss, bg, towers
		stageList = Read("Data/stage");

		// id, effect, value, maxLevel, unit, icon, name text, description text
		artifact.Clear();
		foreach (string[] row in Read("Data/artifact"))
		{
			CArtifactData data = new CArtifactData();
			data.id = int.Parse(row[0]);
			data.effect = row[1];
			data.value = ToFloat(row[2]);
			data.maxLevel = int.Parse(row[3]);
			data.unit = row[4];
			data.iconIdx = int.Parse(row[5]);
			data.nameTextCode = int.Parse(row[6]);
			data.descTextCode = int.Parse(row[7]);
			artifact.Add(data);
		}

		Debug.Log("DataBase : text " + textList.Count + ", stage " + stageList.Count + ", artifact " + artifact.Count);
	}

	static List<string[]> Read(string path)
	{
		List<string[]> rows = new List<string[]>();

		TextAsset asset = (TextAsset)Resources.Load(path);
		foreach (string line in asset.text.Split('\n'))
		{
			// Trimming '\r' after splitting on '\n' reads both LF and CRLF files.
			string l = line.TrimEnd('\r');
			if (l.Length == 0 || l[0] == '#') continue;
			rows.Add(l.Split('\t'));
		}
		return rows;
	}

	static float ToFloat(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	// the text in CCommon.language
	public static string getText(int code)
	{
		// Column 0 holds the code, so the language value is shifted by one: english (1) reads
		// column 2. A code not in the table throws.
		return textList[code][(int)CCommon.language + 1];
	}

	// a new copy of the wave (1..120)
	public static CStageData GetStageData(int stage)
	{
		CStageData data = new CStageData();
		// With no stage rows (for example before Init), a default CStageData is returned.
		if (stageList.Count == 0) return data;

		// The stage is clamped: 0 becomes 1, and 500 with 120 rows becomes 120.
		if (stage < 1) stage = 1;
		if (stage > stageList.Count) stage = stageList.Count;
		string[] row = stageList[stage - 1];

		data.maxMonster = int.Parse(row[1]);
		data.monsterCreateDelay = ToFloat(row[2]);
		data.monsterLevel = int.Parse(row[3]);
		data.monsterGroup = int.Parse(row[4]);
		data.stageSize = ToFloat(row[5]);
		data.bossPrefabName = row[6] == "-" ? string.Empty : row[6];
		data.bgPrefabName = row[7];

		// towers: side (p: player, m: monster, n: neutral), type (1: archer, 2: cannon), '@', x
		int p = 0, m = 0, n = 0;
		foreach (string tower in row[8].Split(','))
		{
			if (tower.Length < 4) continue;

			int type = tower[1] - '0';
			float x = ToFloat(tower.Substring(3));

			if (tower[0] == 'p' && p < 2)
			{
				data.playerObjectType[p] = type;
				data.playerObjectX[p++] = x;
			}
			if (tower[0] == 'm' && m < 2)
			{
				data.monsterObjectType[m] = type;
				data.monsterObjectX[m++] = x;
			}
			if (tower[0] == 'n' && n < 2)
			{
				data.neuObjectType[n] = type;
				data.neuObjectX[n++] = x;
			}
		}
		return data;
	}
}

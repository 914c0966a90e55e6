/*
 * Keeps one tank's upgrade levels in a key-to-integer table and saves them to PlayerPrefs as
 * semicolon-joined key=value pairs, under a key ending in id. Gold is also kept in its own shared
 * integer preference, written on each save and reloaded on each load.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class UserUpgradeInfo
{
	public string id;
	public Hashtable upgradeInfoTable;
	
	public UserUpgradeInfo()
	{
		upgradeInfoTable = new Hashtable();
	}
	
	public virtual int GetUpgradeValByKey(string key)
	{
		if (!upgradeInfoTable.ContainsKey(key))
		{
			// Missing keys read as 0.
			return 0;
		}
		return UnityBuiltins.parseInt(upgradeInfoTable[key].ToString());
	}
	
	public virtual void SetUpgradeValByKey(string key, int val)
	{
		upgradeInfoTable[key] = val;
		SaveUpgradeInfo();
	}
	
	public virtual void SaveUpgradeInfo()
	{
		string findStr = string.Empty;
		foreach (object x in upgradeInfoTable.Keys) {
			if (findStr != string.Empty)
			{
				findStr = findStr + ";";
			}
			findStr = findStr + x.ToString() + "=" + upgradeInfoTable[x].ToString();
		}
		PlayerPrefs.SetString("TankKitUserUpgradeInfo_" + id, findStr);
		// The cast needs a boxed int under GOLD, so the table must hold that key before any save.
		PlayerPrefs.SetInt("GOLD", (int)upgradeInfoTable["GOLD"]);
	}
	
	public virtual void LoadUpgradeInfo()
	{
		upgradeInfoTable = new Hashtable();
		var findStrArray = PlayerPrefs.GetString("TankKitUserUpgradeInfo_" + id).Split(';');
		for (int i = 0; i < findStrArray.Length; i++)
		{
			var strArray = findStrArray[i].Split('=');
			// Pieces that do not split into exactly two parts, such as an empty string, are
			// skipped.
			if (strArray.Length == 2)
			{
				upgradeInfoTable[strArray[0]] = UnityBuiltins.parseInt(strArray[1]);
			}
		}
		upgradeInfoTable["GOLD"] = PlayerPrefs.GetInt("GOLD");
	}
	
	public virtual void ResetAllData()
	{
		upgradeInfoTable = new Hashtable();
		// Writes the same default string for tank ids 0 to 16, and for 175 below.
		for (int i = 0; i < 17; i++)
		{
			PlayerPrefs.SetString("TankKitUserUpgradeInfo_TANK" + i, "LOCK=1;MAGNET=0;ARMOR=0;RELOAD=0;GREASE=0;ENGINE=0;HAWKEYE=0;SHELL=0;GOLD=100;FUEL=0");
		}
		
		PlayerPrefs.SetString("TankKitUserUpgradeInfo_TANK" + 175, "LOCK=1;MAGNET=0;ARMOR=0;RELOAD=0;GREASE=0;ENGINE=0;HAWKEYE=0;SHELL=0;GOLD=100;FUEL=0");
		PlayerPrefs.SetInt("GOLD", 100);
	}
}

/*
 * On first launch, when the saved START flag is 0, sets it, resets all upgrade data and stores the
 * configured gold.
 */
using System;
using UnityEngine;

[Serializable]
public class Reset : MonoBehaviour
{
	public int gold;
	public UserUpgradeInfo upgradeInfo;
	
	public Reset()
	{
	}
	
	public virtual void Start()
	{
		var isStart = PlayerPrefs.GetInt("START");
		if (isStart == 0)
		{
			PlayerPrefs.SetInt("START", 1);
			upgradeInfo.ResetAllData();
			upgradeInfo.SetUpgradeValByKey("GOLD", gold);
		}
	}
	
	public virtual void Main()
	{
	}
}

using System;
using UnityEngine;

/// <summary>
/// The tank kit's manager on the object named "TankKitManager": it spawns tanks from their
/// TankInfo, hands out the kit's resources and plays its sounds.
/// </summary>
[Serializable]
public class TK_Manager : MonoBehaviour
{
	// While turn is nonzero, every tank's yaw is held at t (see TK_TankCtl.FixedUpdate).
	public static int turn;

	public static string t = "0";

	// 0 a shot, 1 a shell's burst, 2 a tank destroyed, 3 the engine loop.
	public AudioClip[] soundClip;

	public DamageByPartInfo damageByPartInfo;

	public TankInfo[] tankInfoArray;

	// Indexed by TankInfo.shellType.
	public ShellInfo[] shellInfoArray;

	/// <summary>
	/// Instantiates the prefab of the TankInfo whose id is tankInfoID, named after its prefab so
	/// the tank finds its "name_Model_Track" parts, and gives it that TankInfo's stats.
	/// </summary>
	public virtual TK_TankCtl SpawnTank(string tankID, string teamID, string tankInfoID, Vector3 pos, Quaternion rot)
	{
		TankInfo info = null;
		for (int i = 0; i < tankInfoArray.Length; i++)
		{
			if (tankInfoArray[i].id == tankInfoID)
			{
				info = tankInfoArray[i];
			}
		}
		GameObject prefab = GetGameObjectByName("TankKit Resource/Tank/" + info.prefabName);
		GameObject go = UnityEngine.Object.Instantiate(prefab, pos, rot) as GameObject;
		go.name = prefab.name;
		TK_TankCtl tankCtl = go.GetComponent(typeof(TK_TankCtl)) as TK_TankCtl;
		tankCtl.tankID = tankID;
		tankCtl.teamID = teamID;
		tankCtl.tankInfoID = tankInfoID;
		tankCtl.maxArmor = info.maxArmor;
		tankCtl.currentArmor = info.maxArmor;
		tankCtl.maxSpeed = info.maxSpeed;
		tankCtl.acceleration = info.acceleration;
		tankCtl.reloadTime = info.reloadTime;
		tankCtl.shellType = info.shellType;
		tankCtl.shellCapacity = info.shellCapacity;
		tankCtl.currentShellCount = info.shellCapacity;
		tankCtl.maxFuel = info.maxFuel;
		tankCtl.currentFuel = info.maxFuel;
		tankCtl.turretSpeed = info.turretSpeed;
		tankCtl.gunSpeed = info.gunSpeed;
		tankCtl.hawkeyeRadius = info.hawkeyeRadius;
		tankCtl.magnetRadius = info.magnetRadius;
		tankCtl.resupplyTime = info.resupplyTime;
		tankCtl.gold = info.gold;
		tankCtl.depressionAngleLimit = info.depressionAngleLimit;
		tankCtl.elevationAngleLimit = info.elevationAngleLimit;
		tankCtl.weight = info.weight;
		tankCtl.bodyCenter = info.bodyCenter;
		tankCtl.bodyWidth = info.bodyWidth;
		tankCtl.bodyHeight = info.bodyHeight;
		tankCtl.shellInfo = shellInfoArray[info.shellType];
		return tankCtl;
	}

	public virtual GameObject GetGameObjectByName(string path)
	{
		return Resources.Load(path) as GameObject;
	}

	public virtual void PlaySoundAtPosition(int index, Vector3 pos)
	{
		AudioSource.PlayClipAtPoint(soundClip[index], pos);
	}
}

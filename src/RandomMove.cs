/*
 * Drives an enemy tank to random points near this object's starting position. Every tmax+1 fixed
 * steps it spawns a tank through the manager if none is assigned, moves this object to a new
 * random spot within Range on X and Z, and sends the tank there. Update keeps the reload time
 * reapplied.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class RandomMove : MonoBehaviour
{
	public float Range;

	public int tmax;

	private int t;

	private Vector3 Pos;

	public TK_TankCtl myTankCtl;

	public TK_Manager tankMngObj;

	public TKD_ManualDCtl manual;

	public int reloadTime;

	public virtual void Start()
	{
		if (reloadTime != 0 && myTankCtl)
		{
			myTankCtl.tutor_reloadTime = reloadTime;
		}
		Pos = gameObject.transform.position;
		// Starting at tmax makes the first FixedUpdate pick a target immediately.
		t = tmax;
	}

	public virtual void Update()
	{
		if (reloadTime != 0 && myTankCtl)
		{
			myTankCtl.tutor_reloadTime = reloadTime;
		}
	}

	public virtual void FixedUpdate()
	{
		t++;
		if (t > tmax)
		{
			if (myTankCtl == null && tankMngObj != null)
			{
				myTankCtl = tankMngObj.SpawnTank("EnemyTank", "Enemy", "TANK" + UnityEngine.Random.Range(0, 12), transform.position, UnityEngine.Quaternion.identity);
				myTankCtl.CallBackFunction = manual.CallBackFunc;
				myTankCtl.autoFireFlag = true;
			}
			gameObject.transform.position = new UnityEngine.Vector3(Pos.x + UnityEngine.Random.Range(-Range, Range), Pos.y, Pos.z + UnityEngine.Random.Range(-Range, Range));
			myTankCtl.SetMoveTarget(gameObject.transform.position);
			t = 0;
		}
		myTankCtl.moveFlag = true;
	}

	public virtual void Main()
	{
	}
}

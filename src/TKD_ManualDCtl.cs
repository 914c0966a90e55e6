using System;
using UnityEngine;

/// <summary>
/// Receives the events of the tanks it is handed to (RandomMove hands it its enemies) and sets a
/// tank's aim on a live tank of another team that it reports.
/// </summary>
[Serializable]
public class TKD_ManualDCtl : MonoBehaviour, Boo.Lang.ICallable
{
	public virtual Boo.Lang.ICallable CallBackFunc
	{
		get { return this; }
	}

	/// <summary>
	/// args are the event id, the reporting tank's controller, the related object and a message.
	/// </summary>
	public virtual object Call(object[] args)
	{
		TK_EVENT eid = (TK_EVENT)args[0];
		TK_TankCtl tankCtl = args[1] as TK_TankCtl;
		GameObject go = args[2] as GameObject;
		Debug.Log(tankCtl.gameObject.name + " " + eid + " : " + args[3]);
		if (eid == TK_EVENT.OnDetectTank && go)
		{
			TK_TankCtl otherCtl = go.GetComponent(typeof(TK_TankCtl)) as TK_TankCtl;
			if (otherCtl && !otherCtl.destroyedFlag && otherCtl.teamID != tankCtl.teamID)
			{
				tankCtl.aimTarget = go.transform;
			}
		}
		return null;
	}
}

using System;
using UnityEngine;

/// <summary>
/// On the shell prefab: tells the aim display, when the scene has one, about a player's shell.
/// </summary>
[Serializable]
public class MyBullet : MonoBehaviour
{
	public virtual void Init()
	{
		GameObject aimObj = GameObject.Find("AimNew");
		if (aimObj != null)
		{
			aimObj.SendMessage("SetBullet", transform, SendMessageOptions.DontRequireReceiver);
		}
	}
}

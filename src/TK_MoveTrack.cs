using System;
using UnityEngine;

/// <summary>
/// One track of a tank model. GearStatus is 0 stopped, 1 forward and 2 back; the texture scrolls
/// by speed in that direction.
/// </summary>
[Serializable]
public class TK_MoveTrack : MonoBehaviour
{
	public float speed;

	public int GearStatus;

	public bool onGroundFlag;

	public virtual void FixedUpdate()
	{
		// A short ray down from the track's middle tells whether it stands on something.
		RaycastHit hitInfo = default(RaycastHit);
		onGroundFlag = Physics.Raycast(transform.position, -transform.up, out hitInfo, 1f);
	}

	public virtual void Update()
	{
		if (GearStatus == 1)
		{
			MoveTrackByDir(1);
		}
		else if (GearStatus == 2)
		{
			MoveTrackByDir(-1);
		}
	}

	public virtual void MoveTrackByDir(int dir)
	{
		Material material = GetComponent<Renderer>().material;
		material.mainTextureOffset = new Vector2(material.mainTextureOffset.x, material.mainTextureOffset.y + dir * speed * Time.deltaTime);
	}
}

/*
 * Marks objects the agent accepts as click targets to walk to.
 */
using UnityEngine;

public class WG_Walkable : MonoBehaviour {
	public WG_Manager wgMngCtl;
	public bool spawnWaypointByMouse = false;

	public GameObject lastWPClt;
}

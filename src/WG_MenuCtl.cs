/*
 * Draws scene-switching buttons with immediate-mode GUI and lets the user toggle the manager's
 * renderWaypoint flag. Start keeps the first WG_Manager found and warns outside the Menu scene.
 * OnGUI chooses its buttons by the loaded scene's name.
 */
using UnityEngine;

public class WG_MenuCtl : MonoBehaviour {
	public WG_Manager wgMngCtl;
	
	new public void Start() {
		WG_Manager[] objects = FindObjectsOfType(typeof(WG_Manager)) as WG_Manager[];
		if (objects.Length != 0)
			wgMngCtl=objects[0];
		else if ( Application.loadedLevelName!="Menu" )
		   	Debug.LogWarning("No WG_Manager Instance Found...");
	}
	
	public void OnGUI() {
		float gap = 0;
		string curScene = Application.loadedLevelName;
		if (curScene=="Menu") {
	   		// Menu buttons are centered and stacked at y 230, 330 and 430.
	   		gap = 130;
			if (GUI.Button(new Rect(Screen.width/2-100, gap+100, 200, 50), "Basic Setup"))
				Application.LoadLevel("Basic Setup");		
			if (GUI.Button(new Rect(Screen.width/2-100, gap+200, 200, 50), "Grid Type Demo"))
				Application.LoadLevel("Grid Type Demo");		
			if (GUI.Button(new Rect(Screen.width/2-100, gap+300, 200, 50), "Manual Type Dirve"))
				Application.LoadLevel("Manual Type Demo");	
		}
		else if (curScene=="Basic Setup" || curScene=="Grid Type Demo" || curScene=="Manual Type Demo" ) {
			if (GUI.Button(new Rect(Screen.width-220, Screen.height-55, 200, 50), "Menu"))
				Application.LoadLevel("Menu");
			// Only flips the flag; the manager's Update then applies it to the waypoints.
			if (GUI.Button(new Rect(Screen.width-220, Screen.height-110, 200, 50), "Toogle Waypoint & Path Info")) {
				if (wgMngCtl) {
					wgMngCtl.renderWaypoint = !wgMngCtl.renderWaypoint;
				}
				else
				  	Debug.LogWarning("No WG_Manager Instance Found...");
			}
		}
	}
}

/*
 * Spawns a player tank through the TK_Manager found on the TankKitManager object, then steers it
 * each frame from held keys and draws a button that loads the Menu scene; Update relies on Start
 * having set myTankCtl.
 */
using UnityEngine;

[System.Serializable]
public class TKD_Tutorial_1 : MonoBehaviour {

	public TK_Manager tankMngObj;			//	Manager instance
	public TK_TankCtl myTankCtl;			//	Player tank instance

	public void  Start ()
	{
		//	Get Manager instance
		tankMngObj = (GameObject.Find ("TankKitManager")).GetComponent (typeof(TK_Manager)) as TK_Manager;
		//	Sapwn the player tank
		myTankCtl = tankMngObj.SpawnTank ("PlayerTank", "Player", "TANK0", new Vector3 (0, 0, 0), Quaternion.Euler (0, 180, 0));
		myTankCtl.autoFireFlag = false;
	}

	public void  Update ()
	{
		//	Input operations
		if (Input.GetKey (KeyCode.Space))
			myTankCtl.Fire ();
		
		if (Input.GetKey (KeyCode.W)) 
			myTankCtl.SetGear (1);
		else if (Input.GetKey (KeyCode.S))
			myTankCtl.SetGear (-1);
		else
			myTankCtl.SetGear (0);
		
		// Unlike the gear, rotation, turret and gun get no call at all when neither of their keys
		// is held.
		if (Input.GetKey (KeyCode.A)) 
			myTankCtl.BodyRotateByDirection (-1);
		else if (Input.GetKey (KeyCode.D))
			myTankCtl.BodyRotateByDirection (1);
		
		if (Input.GetKey (KeyCode.LeftArrow))
			myTankCtl.TurnTurret (-1);
		else if (Input.GetKey (KeyCode.RightArrow))
			myTankCtl.TurnTurret (1);
		
		if (Input.GetKey (KeyCode.UpArrow)) 
			myTankCtl.MoveGun (-1);
		else if (Input.GetKey (KeyCode.DownArrow))
			myTankCtl.MoveGun (1);
	}
	
	public void  OnGUI ()
	{
		// Left edge is half the screen width minus half the 200-pixel button width, so the button
		// sits centred.
		if (GUI.Button (new Rect (Screen.width / 2 - 100, 550, 200, 50), "Goto Menu"))
			Application.LoadLevel ("Menu");
	}
}

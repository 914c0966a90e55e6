/*
 * Reports through callbackF whether a physics-simulated tank came to rest touching only objects
 * named "Terrain", passing a success flag and then tankID, teamID, tankInfoID, pos and rot, and
 * then destroys itself.
 */
using UnityEngine;
//Script for Physics Simulated Dummy Tank.

[System.Serializable]
public class TK_DummyTankCtl : MonoBehaviour{
	//input
	public string tankID;
	public string teamID;

	public string tankInfoID;
	public Vector3 pos;
	public Quaternion rot;

	public Boo.Lang.ICallable callbackF;

	public UnityScript.Lang.Array collArray;

	public virtual void Start (){
		collArray = new UnityScript.Lang.Array();

	}
	
	public virtual void Update (){
		if(GetComponent<Rigidbody>().IsSleeping()){
			for(int i=0;i<collArray.length;i++){
				if((collArray[i] as Collision).gameObject.name != "Terrain"){
					callbackF.Call(new object[]{false, tankID, teamID, tankInfoID, pos, rot});
					Destroy(gameObject);
					return;
				}
			}
			callbackF.Call(new object[]{true, tankID, teamID, tankInfoID, pos, rot});
			Destroy(gameObject);
		}
	}

	public virtual void OnCollisionEnter (Collision collision){
		Debug.Log("Huk "+collision.gameObject.name);

		// A non-Terrain hit fails at once, and disabling stops Update from calling back again;
		// other hits are kept for the check made when the body sleeps.
		if(enabled && collision.gameObject.name != "Terrain"){
			callbackF.Call(new object[]{false, tankID, teamID, tankInfoID, pos, rot});
			enabled = false;
			Destroy(gameObject);
		}else{
			collArray.Push(collision);
		}
	}
}

/*
 * Spins a gold pickup, pulls it toward target inside distanceMin, and within one unit sends its
 * gold to the target's TK_TankCtl as "gold;<amount>".
 */
using UnityEngine;

[System.Serializable]
public class TK_ItemCtl : MonoBehaviour{
	//input
	public int gold;
	//variable
	public Transform target;
	

	//constant
	public float moveSpeed;
	public float distanceMin;


	//temp
	private float speedSum;

	public virtual void Start (){

	}
	
	public virtual void Update (){
		Control.Tank++;

		transform.Rotate(0, Time.deltaTime * 50 ,0);

		Vector3 distance = target.position - transform.position;
		float range = distance.magnitude;

		if(range < distanceMin){
			// range minus distanceMin is negative here, so the item moves toward the target; range
			// 3, distanceMin 5 and moveSpeed 100 give 0.2 units per frame.
			transform.position -= distance.normalized * (range - distanceMin) * moveSpeed * 0.001f;
			transform.LookAt(target);
			if(range < 1){
				TK_TankCtl mainScript = (TK_TankCtl)target.gameObject.GetComponent(typeof(TK_TankCtl));
				if(mainScript){
				 	mainScript.SendEventToMother(TK_EVENT.OnGetItem, gameObject, "gold;"+gold);
				}else{
					Debug.Log("WE LOST TARGET!!! from Item");
				}
				target = null;
				Destroy(gameObject);
			}
		}

	}
}

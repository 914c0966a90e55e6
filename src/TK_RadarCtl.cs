/*
 * Relays trigger contacts to a tank controller: when an entering collider's object has the
 * component chosen by filter, the mother controller gets a detect event with that object.
 */
using UnityEngine;

[System.Serializable]
public class TK_RadarCtl : UnityEngine.MonoBehaviour {
	public TK_TankCtl motherCtl ;

	/*******************************
	 *  filter
	 *    1: Tank
	 *    2: Item
	*******************************/
	public int filter = 0 ;	

	public virtual void Start(){
	}
	public virtual void Update(){
	}

	/**********************************************
	 * If detect object, send OnDetectTank or OnDetectItem message to MotherCtl script
	 
	**********************************************/
	public virtual void OnTriggerEnter( Collider other  ){
		// Nothing is reported while motherCtl is unset or its destroyedFlag is true.
		if( motherCtl && (motherCtl.destroyedFlag==false ) ){
			// With the default filter of 0, or any value other than 1 or 2, neither check matches
			// and nothing is sent.
			if( filter == 1 && other.transform.gameObject.GetComponent( typeof( TK_TankCtl ) ) != null ) motherCtl.SendEventToMother( TK_EVENT.OnDetectTank , other.transform.gameObject, "Detect Tank" ) ;
			if( filter == 2 && other.transform.gameObject.GetComponent( typeof( TK_ItemCtl ) ) != null ) motherCtl.SendEventToMother( TK_EVENT.OnDetectItem , other.transform.gameObject, "Detect Item" ) ;
		}
	}
	public virtual void OnCollisionEnter( Collision collision  ){
		// Collisions are only logged and are never forwarded.
		Debug.Log( name + " in Radar OnCollisionEnter" + collision.transform.gameObject.name );
	}

	public virtual void Main(){
	}
}

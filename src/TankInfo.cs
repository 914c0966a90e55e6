/*
 * Holds the fixed stats of one tank type used in battle, such as armor, speed, ammunition, fuel,
 * turret and gun rates, sensing radii, gun angle limits and body size.
 */
using UnityEngine;

[System.Serializable]
public class TankInfo{
	//하드코딩되어있고 실제 전투에서 쓰게 될 정보
	public string id;//안겹치게
	public string name;
	public string prefabName;

	public int maxArmor;
	public float maxSpeed;
	public float acceleration;
	public float reloadTime;

	public int shellType;
	public int shellCapacity;

	public float maxFuel;

	public float turretSpeed;
	/// <summary>
	/// Rate at which the gun moves up and down.
	/// </summary>
	public float gunSpeed;//포신상하이동

	public float hawkeyeRadius;
	public float magnetRadius;
	public float resupplyTime;
	public int gold;

	/// <summary>
	/// Downward limit of the gun's angle; elevationAngleLimit below is the upward limit.
	/// </summary>
	public float depressionAngleLimit;//하강
	public float elevationAngleLimit;//상승

	public float weight;
	public Vector3 bodyCenter;
	public float bodyWidth;
	public float bodyHeight;

	public int hitCount;
	public int reSupplyCount;

	/// <summary>
	/// Copies every field except hitCount and reSupplyCount onto obj, so those two counters keep
	/// whatever values obj already had.
	/// </summary>
	public virtual void CopyTo(TankInfo obj){
		obj.id = this.id;
		obj.name = this.name;
		obj.prefabName = this.prefabName;
		obj.maxArmor = this.maxArmor;
		obj.maxSpeed = this.maxSpeed;
		obj.acceleration = this.acceleration;
		obj.reloadTime = this.reloadTime;
		obj.shellType = this.shellType;
		obj.shellCapacity = this.shellCapacity;
		obj.maxFuel = this.maxFuel;

		obj.turretSpeed = this.turretSpeed;
		obj.gunSpeed = this.gunSpeed ;

		obj.hawkeyeRadius = this.hawkeyeRadius ;
		obj.magnetRadius = this.magnetRadius;
		obj.resupplyTime = this.resupplyTime;
		obj.gold = this.gold;

		obj.depressionAngleLimit = this.depressionAngleLimit ;
		obj.elevationAngleLimit = this.elevationAngleLimit;

		obj.weight = this.weight ;

		obj.bodyCenter = this.bodyCenter;
		obj.bodyWidth = this.bodyWidth;
		obj.bodyHeight = this.bodyHeight;
	}
}

/*
 * Moves a shell straight forward until it hits something or has travelled range units, then spawns
 * an explosion and destroys itself. Collision and trigger contacts both work out the struck part
 * from the collider's name and skip the firing tank. They pass shellInfo damage to the hit tank's
 * ProcessHit, and doneTrigger lets only the first qualifying contact deal damage.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class TK_Ball : MonoBehaviour
{
	public TK_Manager tankMngObj;

	public float speed;

	public float range;

	public int shellType;

	public ShellInfo shellInfo;

	public GameObject ExploPtcl;

	private float dist;

	/// <summary>
	/// Set once a hit is handled, so a second contact arriving before Destroy takes effect is
	/// ignored.
	/// </summary>
	public bool doneTrigger;

	public TK_TankCtl motherTankCtl;

	public TK_Ball()
	{
		// With these defaults a shell flies 400 / 100 = 4 seconds before self-destructing.
		speed = 100f;
		range = 400f;
	}

	public virtual void Awake()
	{
		doneTrigger = false;
		// Needs a scene object named TankKitManager carrying TK_Manager, through which the impact
		// sound is played.
		tankMngObj = (TK_Manager)GameObject.Find("TankKitManager").GetComponent(typeof(TK_Manager));
	}

	public virtual void Start()
	{
		((SphereCollider)gameObject.GetComponent(typeof(SphereCollider))).isTrigger = false;
	}

	public virtual void Update()
	{
		transform.Translate(Vector3.forward * Time.deltaTime * speed);
		dist += Time.deltaTime * speed;
		if (!(dist < range))
		{
			UnityEngine.Object.Instantiate(ExploPtcl, transform.position, transform.rotation);
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		TK_HIT_PART hitPart = default(TK_HIT_PART);
		TK_HIT_REGION hitRegion = default(TK_HIT_REGION);
		ContactPoint[] contacts = collision.contacts;
		// Each contact on a meshed collider overwrites hitPart and hitRegion, so the last such
		// contact in the array decides them. If there is none, both keep their default values.
		for (int i = 0; i < contacts.Length; i++)
		{
			ContactPoint contactPoint = contacts[i];
			if (contactPoint.otherCollider.gameObject.GetComponent(typeof(MeshFilter)))
			{
				Mesh mesh = ((MeshFilter)contactPoint.otherCollider.gameObject.GetComponent(typeof(MeshFilter))).mesh;
				Vector3 localPoint = contactPoint.otherCollider.transform.InverseTransformPoint(contactPoint.point);
				Vector3 localCenter = contactPoint.otherCollider.transform.InverseTransformPoint(contactPoint.otherCollider.bounds.center);
				Vector3 extents = mesh.bounds.extents;
				hitPart = default(TK_HIT_PART);
				hitRegion = default(TK_HIT_REGION);
				// Offsets from the collider's bounds centre are scaled by the mesh half-extents.
				// For example, an x offset of 1 with extent 2 gives 50, and a z offset of 3 with
				// extent 4 gives 75. Since 50 <= 75, the z axis wins and the positive z offset
				// marks Front.
				float ratioX = (localPoint.x - localCenter.x) / extents.x * 100f;
				float ratioZ = (localPoint.z - localCenter.z) / extents.z * 100f;
				if (!(Mathf.Abs(ratioX) <= Mathf.Abs(ratioZ)))
				{
					if (localPoint.x > localCenter.x)
					{
						hitRegion = TK_HIT_REGION.Right;
					}
					else
					{
						hitRegion = TK_HIT_REGION.Left;
					}
				}
				else if (localPoint.z > localCenter.z)
				{
					hitRegion = TK_HIT_REGION.Front;
				}
				else
				{
					hitRegion = TK_HIT_REGION.Rear;
				}
				string name = contactPoint.otherCollider.name;
				if (name == "Body")
				{
					hitPart = TK_HIT_PART.Body;
				}
				else if (name == "Turret")
				{
					hitPart = TK_HIT_PART.Turret;
				}
				else if (name == "LeftTrack")
				{
					hitPart = TK_HIT_PART.LeftTrack;
				}
				else if (name == "RightTrack")
				{
					hitPart = TK_HIT_PART.RightTrack;
				}
				else
				{
					hitPart = TK_HIT_PART.Unknown;
				}
			}
		}
		TK_TankCtl hitTankCtl = (TK_TankCtl)collision.gameObject.GetComponent(typeof(TK_TankCtl));
		// A shell touching its own tank is ignored without setting doneTrigger.
		if (hitTankCtl && hitTankCtl == motherTankCtl)
		{
			return;
		}
		if (doneTrigger)
		{
			return;
		}
		doneTrigger = true;
		if (hitTankCtl)
		{
			hitTankCtl.ProcessHit(motherTankCtl, shellInfo.damage, hitPart, hitRegion);
		}
		// Objects without TK_TankCtl, such as terrain, still get the sound and explosion.
		tankMngObj.PlaySoundAtPosition(1, transform.position);
		UnityEngine.Object.Instantiate(ExploPtcl, transform.position, transform.rotation);
		UnityEngine.Object.Destroy(gameObject);
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		// Colliders named Magnet or HawkEye are passed through without any effect.
		if (!(other.name == "Magnet"))
		{
			if (!(other.name == "HawkEye"))
			{
				TK_HIT_PART hitPart = default(TK_HIT_PART);
				// In the trigger path hitRegion is never computed and is sent with its default
				// value.
				TK_HIT_REGION hitRegion = default(TK_HIT_REGION);
				string name = other.name;
				if (name == "Body")
				{
					hitPart = TK_HIT_PART.Body;
				}
				else if (name == "Turret")
				{
					hitPart = TK_HIT_PART.Turret;
				}
				else if (name == "LeftTrack")
				{
					hitPart = TK_HIT_PART.LeftTrack;
				}
				else if (name == "RightTrack")
				{
					hitPart = TK_HIT_PART.RightTrack;
				}
				else
				{
					hitPart = TK_HIT_PART.Unknown;
				}
				TK_TankCtl hitTankCtl = (TK_TankCtl)other.GetComponent(typeof(TK_TankCtl));
				if (hitTankCtl && hitTankCtl == motherTankCtl)
				{
					return;
				}
				if (doneTrigger)
				{
					UnityEngine.Debug.Log("Got cha! on Enter");
				}
				else
				{
					doneTrigger = true;
					if (hitTankCtl)
					{
						hitTankCtl.ProcessHit(motherTankCtl, shellInfo.damage, hitPart, hitRegion);
					}
					tankMngObj.PlaySoundAtPosition(1, transform.position);
					UnityEngine.Object.Instantiate(ExploPtcl, transform.position, transform.rotation);
					UnityEngine.Object.Destroy(gameObject);
				}
			}
		}
	}

	public virtual void Main()
	{
	}
}

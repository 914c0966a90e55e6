/*
 * Drives one tank: movement with gears, fuel and momentum, path following, turret and gun aiming,
 * firing with recoil, damage and destruction. Start builds the runtime parts: child objects,
 * sensor spheres, colliders, track smoke and audio. FixedUpdate then runs each physics step in a
 * fixed order: reload check, recoil, body rotation, body movement, aiming and auto-fire, then
 * velocity. SetMoveTarget fills pathArray, and CheckBodyMove walks pathIdx through it until
 * finalMoveTarget is reached. Outcomes such as arrival, hits, fuel running out and destruction go
 * to whoever set CallBackFunction, through SendEventToMother.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class TK_TankCtl : MonoBehaviour
{
	public TK_Manager tankMngObj;

	public string tankInfoID;

	public ShellInfo shellInfo;

	public string tankID;

	public string teamID;

	/// <summary>
	/// Not read from the inspector: Start overwrites it with currentArmor, so currentArmor must
	/// hold the starting armor before Start runs.
	/// </summary>
	public int maxArmor;

	public int currentArmor;

	public float maxSpeed;

	public float rotationSpeed;

	public float acceleration;

	/// <summary>
	/// Signed speed along the local z axis, in units per second; negative means reversing.
	/// </summary>
	public float currentVelocity;

	public float reloadTime;

	public int shellType;

	public int shellCapacity;

	public int currentShellCount;

	public float maxFuel;

	public float currentFuel;

	public float hawkeyeRadius;

	public float magnetRadius;

	public float turretSpeed;

	public float gunSpeed;

	/// <summary>
	/// Running total of gun pitch applied by AimGun and MoveGun. It goes up when the gun is raised
	/// and is compared against elevationAngleLimit and depressionAngleLimit.
	/// </summary>
	public float gunCurRotation;

	public float resupplyTime;

	public int gold;

	public float depressionAngleLimit;

	public float elevationAngleLimit;

	public float weight;

	public Vector3 bodyCenter;

	/// <summary>
	/// Multiplier on the x size of the body box collider built in Start; bodyHeight does the same
	/// for y.
	/// </summary>
	public float bodyWidth;

	public float bodyHeight;

	public TK_MoveTrack leftTrack;

	public TK_MoveTrack rightTrack;

	public Collider leftTrackC;

	public Collider rightTrackC;

	public ParticleSystem leftTrackPaticle;

	public ParticleSystem rightTrackPaticle;

	public GameObject gunObj;

	public GameObject turretObj;

	public Transform spawnPoint;

	/// <summary>
	/// Added to reloadTime on every shot in Fire.
	/// </summary>
	public int tutor_reloadTime;

	public GameObject damageSmokeObj;

	/// <summary>
	/// 1 drives forward, -1 reverses, 0 lets the tank coast to a stop. FixedUpdate reads it;
	/// CheckBodyMove, SetGear, collisions and running out of fuel write it.
	/// </summary>
	public int gearStatus;

	/// <summary>
	/// Holds the Time.time at which the current reload ends, not the time of the last shot.
	/// </summary>
	public float lastFire;

	public bool initFinishFlag;

	/// <summary>
	/// Point currently steered toward: either a corner of pathArray or finalMoveTarget itself.
	/// </summary>
	public Vector3 moveTarget;

	/// <summary>
	/// Tank being aimed at. The auto-fire checks cast its GameObject to TK_TankCtl, so it is
	/// expected to carry that component.
	/// </summary>
	public Transform aimTarget;

	public bool autoFireFlag;

	public WG_Manager waypointGuideManagerCtl;

	public GameObject flowTextObj;

	public AudioSource audioCtl;

	public BoxCollider bodyColliderHandle;

	public BoxCollider turretColliderHandle;

	public NavMeshPath path;

	public bool navMeshOn;

	/// <summary>
	/// Last blocking contact; the same contact also sets collisionFlag.
	/// </summary>
	public Collision collisionInfo;

	/// <summary>
	/// Set by a blocking collision and consumed by the next SetGear call, which then forces gear 0
	/// once.
	/// </summary>
	public bool collisionFlag;

	public Vector3[] pathArray;

	/// <summary>
	/// Index of the next pathArray entry to take as moveTarget; equal to pathArray.Length once the
	/// path is used up.
	/// </summary>
	public int pathIdx;

	public BypassGuide lastBypassGuideCtl;

	public bool destroyedFlag;

	/// <summary>
	/// Time.time after which FixedUpdate destroys the wrecked tank.
	/// </summary>
	public float goneAllTick;

	public bool readyToFireFlag;

	public bool moveFlag;

	/// <summary>
	/// Destination given to SetMoveTarget; arrival is only reported when moveTarget equals it.
	/// </summary>
	public Vector3 finalMoveTarget;

	/// <summary>
	/// Child transform used as a scratch orientation frame by CanIGoThere.
	/// </summary>
	private Transform compass;

	/// <summary>
	/// Receives four arguments from SendEventToMother: the event, this controller, the related
	/// GameObject and a text message.
	/// </summary>
	public Boo.Lang.ICallable CallBackFunction;

	/// <summary>
	/// lastAimPos and lastMyPos are recorded by AimGun once the gun has settled or hit a limit.
	/// CheckAim skips turning while neither has changed.
	/// </summary>
	public Vector3 lastAimPos;

	public Vector3 lastMyPos;

	/// <summary>
	/// When not Vector3.zero, CheckAim aims here instead of at aimTarget.
	/// </summary>
	public Vector3 lastAimPosition;

	public GameObject bodyObj;

	private float reboundTick;

	private Vector3 reboundPosition;

	/// <summary>
	/// Recoil steps left, 5 down to 0. While it is not 0, FixedUpdate skips its forward
	/// translation.
	/// </summary>
	private int reboundPaceIdx;

	/// <summary>
	/// The label object is not a child of the tank, so it has to be destroyed here or it would
	/// outlive the tank.
	/// </summary>
	public virtual void OnDestroy()
	{
		if (flowTextObj)
		{
			UnityEngine.Object.Destroy(flowTextObj);
		}
	}

	public virtual void SetFlowText(string txt)
	{
		GUIText flowText = flowTextObj.GetComponent(typeof(GUIText)) as GUIText;
		flowText.text = txt;
	}

	public virtual void Start()
	{
		// Looks up the shared manager by name; soundClip[3] from it is used as the looping engine
		// sound. The sound starts muted and FixedUpdate raises the volume with speed.
		tankMngObj = GameObject.Find("TankKitManager").GetComponent(typeof(TK_Manager)) as TK_Manager;
		audioCtl = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		audioCtl.clip = tankMngObj.soundClip[3];
		audioCtl.loop = true;
		audioCtl.volume = 0f;
		audioCtl.Play();
		GameObject newObj = new GameObject("FlowText");
		flowTextObj = newObj;
		GUIText flowText = newObj.AddComponent(typeof(GUIText)) as GUIText;
		flowText.text = gameObject.name;
		ObjectLabel objectLabel = newObj.AddComponent(typeof(ObjectLabel)) as ObjectLabel;
		objectLabel.target = transform;
		// Layer 2 is Unity's built-in Ignore Raycast layer, so this trigger sphere and the Magnet
		// one below do not block the ray checks used for aiming and path clearance.
		newObj = new GameObject("HawkEye");
		newObj.layer = 2;
		newObj.transform.parent = gameObject.transform;
		newObj.transform.localPosition = Vector3.zero;
		TK_RadarCtl radarCtl = newObj.AddComponent(typeof(TK_RadarCtl)) as TK_RadarCtl;
		radarCtl.motherCtl = this;
		radarCtl.filter = 1;
		SphereCollider sphereCollider = newObj.AddComponent(typeof(SphereCollider)) as SphereCollider;
		sphereCollider.radius = hawkeyeRadius;
		sphereCollider.isTrigger = true;
		newObj = new GameObject("Magnet");
		newObj.layer = 2;
		newObj.transform.parent = gameObject.transform;
		newObj.transform.localPosition = Vector3.zero;
		radarCtl = newObj.AddComponent(typeof(TK_RadarCtl)) as TK_RadarCtl;
		radarCtl.motherCtl = this;
		radarCtl.filter = 2;
		sphereCollider = newObj.AddComponent(typeof(SphereCollider)) as SphereCollider;
		sphereCollider.radius = magnetRadius;
		sphereCollider.isTrigger = true;
		// Appending a random suffix makes the hierarchy paths below unique to this instance, even
		// when several tanks share the same model name. The name is restored after the lookups.
		string modelName = gameObject.name;
		gameObject.name = gameObject.name + "_" + UnityEngine.Random.value;
		leftTrack = GameObject.Find(gameObject.name + "/" + modelName + "_Model_Track/LeftTrack").GetComponent(typeof(TK_MoveTrack)) as TK_MoveTrack;
		rightTrack = GameObject.Find(gameObject.name + "/" + modelName + "_Model_Track/RightTrack").GetComponent(typeof(TK_MoveTrack)) as TK_MoveTrack;
		// Tanks with a turret keep the cannon under Turret; turretless tanks have it directly
		// under the model, so that path is tried next.
		gunObj = GameObject.Find(gameObject.name + "/" + modelName + "_Model_Track/Turret/Cannon");
		if (gunObj == null)
		{
			gunObj = GameObject.Find(gameObject.name + "/" + modelName + "_Model_Track/Cannon");
		}
		turretObj = GameObject.Find(gameObject.name + "/" + modelName + "_Model_Track/Turret");
		GameObject foundObj;
		if (turretObj != null)
		{
			foundObj = GameObject.Find(gameObject.name + "/" + modelName + "_Model_Track/Turret/Cannon/FirePoint");
		}
		else
		{
			foundObj = GameObject.Find(gameObject.name + "/" + modelName + "_Model_Track/Cannon/FirePoint");
		}
		spawnPoint = foundObj.transform;
		if (teamID == "Player")
		{
			GameObject aimObj = GameObject.Find("AimNew");
			if (aimObj != null)
			{
				aimObj.SendMessage("SetGunPoint", spawnPoint, SendMessageOptions.DontRequireReceiver);
				aimObj.SendMessage("SetTextInfo", flowTextObj, SendMessageOptions.DontRequireReceiver);
			}
		}
		bodyObj = GameObject.Find(gameObject.name + "/" + modelName + "_Model_Track/Body");
		gameObject.name = modelName;
		// Each smoke trail starts 3 units behind its track and 1 unit outward: left for the left
		// track, right for the right track.
		Vector3 trailPos = leftTrack.gameObject.transform.position - leftTrack.gameObject.transform.forward * 3f - leftTrack.gameObject.transform.right;
		newObj = UnityEngine.Object.Instantiate(tankMngObj.GetGameObjectByName("TankKit Resource/Etc/Tank_SmokeTrail"), trailPos, Quaternion.identity) as GameObject;
		newObj.transform.parent = leftTrack.gameObject.transform;
		leftTrackPaticle = newObj.GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		trailPos = rightTrack.gameObject.transform.position - rightTrack.gameObject.transform.forward * 3f + rightTrack.gameObject.transform.right;
		newObj = UnityEngine.Object.Instantiate(tankMngObj.GetGameObjectByName("TankKit Resource/Etc/Tank_SmokeTrail"), trailPos, Quaternion.identity) as GameObject;
		newObj.transform.parent = rightTrack.gameObject.transform;
		rightTrackPaticle = newObj.GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		lastFire = 0f;
		// Reload counts as already finished (lastFire 0). readyToFireFlag is cleared so the first
		// FixedUpdate raises OnReadyToFire once.
		maxArmor = currentArmor;
		readyToFireFlag = false;
		initFinishFlag = true;
		SendEventToMother(TK_EVENT.OnHello, gameObject, "I'm here..." + gameObject.name);
		// Lowering the center of mass by half a unit and adding drag keep the rigidbody from
		// tipping and sliding freely.
		GetComponent<Rigidbody>().centerOfMass = new Vector3(0f, -0.5f, 0f);
		GetComponent<Rigidbody>().drag = 2f;
		// The body box collider is fitted to the body mesh bounds plus the bodyCenter offset, then
		// scaled on x and y by bodyWidth and bodyHeight. The root BoxCollider only gets that
		// center and keeps its default size.
		bodyColliderHandle = bodyObj.AddComponent(typeof(BoxCollider)) as BoxCollider;
		Mesh mesh = (bodyObj.GetComponent(typeof(MeshFilter)) as MeshFilter).mesh;
		bodyColliderHandle.center = mesh.bounds.center + bodyCenter;
		bodyColliderHandle.size = mesh.bounds.size;
		Vector3 size = bodyColliderHandle.size;
		size.x = bodyColliderHandle.size.x * bodyWidth;
		size.y = bodyColliderHandle.size.y * bodyHeight;
		bodyColliderHandle.size = size;
		BoxCollider boxCollider = gameObject.AddComponent(typeof(BoxCollider)) as BoxCollider;
		boxCollider.center = mesh.bounds.center + bodyCenter;
		if (turretObj)
		{
			turretColliderHandle = turretObj.AddComponent(typeof(BoxCollider)) as BoxCollider;
			mesh = (turretObj.GetComponent(typeof(MeshFilter)) as MeshFilter).mesh;
			turretColliderHandle.center = mesh.bounds.center;
			turretColliderHandle.size = mesh.bounds.size;
		}
		newObj = new GameObject("compass");
		newObj.transform.parent = gameObject.transform;
		newObj.transform.position = Vector3.zero;
		compass = newObj.transform;
		foundObj = GameObject.Find("WaypointGuideManager");
		if (foundObj)
		{
			waypointGuideManagerCtl = foundObj.GetComponent(typeof(WG_Manager)) as WG_Manager;
		}
	}

	/// <summary>
	/// Asks the NavMesh for a route to pos over all areas and copies its corners into pathArray.
	/// moveTarget becomes the first corner and pathIdx is left at 1. Returns false and leaves the
	/// old path untouched when no route is found.
	/// </summary>
	public virtual bool GetNavMeshPath(Vector3 pos)
	{
		path = new NavMeshPath();
		if (NavMesh.CalculatePath(transform.position, pos, -1, path))
		{
			pathArray = new Vector3[path.corners.Length];
			int i = 0;
			while (i < path.corners.Length)
			{
				pathArray[i] = path.corners[i];
				i++;
			}
			pathIdx = 0;
			moveTarget = pathArray[pathIdx++];
			return true;
		}
		return false;
	}

	/// <summary>
	/// Fills pathArray from the waypoint manager's route. The manager's CheckShortCut picks the
	/// first index worth heading to, moveTarget takes that entry, and pathIdx points past it.
	/// Returns the manager's success flag.
	/// </summary>
	public virtual bool GetWaypointPath(Vector3 pos)
	{
		ArrayList arrayList = new ArrayList();
		bool result = waypointGuideManagerCtl.GetPath(transform.position, pos, arrayList);
		pathArray = new Vector3[arrayList.Count];
		int i = 0;
		while (i < arrayList.Count)
		{
			pathArray[i] = (Vector3)arrayList[i];
			i++;
		}
		pathIdx = 0;
		pathIdx = waypointGuideManagerCtl.CheckShortCut(transform.position, pathArray, pathIdx);
		moveTarget = pathArray[pathIdx++];
		return result;
	}

	public virtual void SetFire()
	{
		// Only one damage smoke is created; FixedUpdate destroys it again once armor is back above
		// half.
		if (!damageSmokeObj)
		{
			GameObject smokeObj = UnityEngine.Object.Instantiate(tankMngObj.GetGameObjectByName("TankKit Resource/Etc/Tank_DamageSmoke"), transform.position, Quaternion.identity) as GameObject;
			smokeObj.transform.parent = transform;
			damageSmokeObj = smokeObj;
		}
	}

	/// <summary>
	/// True only when the first collider hit within 100 units straight ahead of the fire point
	/// belongs to aimTarget's own transform.
	/// </summary>
	public virtual bool CheckInAim()
	{
		Vector3 direction = spawnPoint.TransformDirection(Vector3.forward);
		RaycastHit hitInfo = default(RaycastHit);
		return Physics.Raycast(spawnPoint.position, direction, out hitInfo, 100f) && hitInfo.transform == aimTarget;
	}

	/// <summary>
	/// Any contact except the object named Terrain or a BypassGuide halts the tank: speed, gear and
	/// path are cleared and collisionFlag is raised for SetGear. OnCollisionStay repeats the same
	/// halt for every step the contact lasts, without the event.
	/// </summary>
	public virtual void OnCollisionEnter(Collision collision)
	{
		if ("Terrain" != collision.gameObject.transform.gameObject.name && !collision.gameObject.GetComponent(typeof(BypassGuide)))
		{
			SendEventToMother(TK_EVENT.OnCollision, collision.gameObject, gameObject.name + " Hit by OnCollisionEnter with " + collision.gameObject.transform.gameObject.name);
			currentVelocity = 0f;
			gearStatus = 0;
			collisionInfo = collision;
			moveFlag = false;
			pathArray = new Vector3[0];
			collisionFlag = true;
		}
	}

	public virtual void OnCollisionStay(Collision collision)
	{
		if ("Terrain" != collision.gameObject.transform.gameObject.name && !collision.gameObject.GetComponent(typeof(BypassGuide)))
		{
			currentVelocity = 0f;
			gearStatus = 0;
			collisionInfo = collision;
			moveFlag = false;
			pathArray = new Vector3[0];
			collisionFlag = true;
		}
	}

	public virtual void OnCollisionExit(Collision collision)
	{
	}

	public virtual void OnTriggerEnter(Collider other)
	{
	}

	public virtual void OnTriggerExit(Collider other)
	{
	}

	/// <summary>
	/// Copies ary and resets pathIdx, but leaves moveTarget alone; callers choose the next target
	/// themselves.
	/// </summary>
	public virtual void SetMovingPath(Vector3[] ary)
	{
		pathArray = new Vector3[ary.Length];
		int i = 0;
		while (i < ary.Length)
		{
			pathArray[i] = ary[i];
			i++;
		}
		pathIdx = 0;
	}

	/// <summary>
	/// Casts a ray 0.2 units above ground from the tank toward moveTarget. Only a BypassGuide hit,
	/// and only without NavMesh, replaces the path with the guide's detour. CheckShortCut may then
	/// skip the detour straight to the final target.
	/// </summary>
	public virtual void checkCollisionWithObstacle()
	{
		Vector3 startPos = new Vector3(transform.position.x, transform.position.y + 0.2f, transform.position.z);
		Vector3 endPos = new Vector3(moveTarget.x, moveTarget.y + 0.2f, moveTarget.z);
		Debug.DrawRay(startPos, endPos - startPos, Color.yellow);
		RaycastHit hitInfo = default(RaycastHit);
		if (!Physics.Raycast(startPos, endPos - startPos, out hitInfo, Vector3.Distance(startPos, endPos)))
		{
			return;
		}
		BypassGuide bypassGuide = (BypassGuide)hitInfo.transform.gameObject.GetComponent(typeof(BypassGuide));
		if (!bypassGuide)
		{
			return;
		}
		if (!navMeshOn)
		{
			lastBypassGuideCtl = bypassGuide;
			SetMovingPath(bypassGuide.GetBypassPath(startPos, endPos));
			CheckShortCut();
			if (pathIdx < pathArray.Length)
			{
				moveTarget = pathArray[pathIdx++];
			}
			else
			{
				moveTarget = finalMoveTarget;
			}
		}
	}

	/// <summary>
	/// Returns 1 when targetDir lies to the right of fwd around up, or exactly ahead or behind;
	/// returns -1 when it lies to the left.
	/// </summary>
	public virtual int AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up)
	{
		Vector3 perp = Vector3.Cross(fwd, targetDir);
		float dir = Vector3.Dot(perp, up);
		return (dir < 0f) ? (-1) : 1;
	}

	/// <summary>
	/// Flattens pos to the transform's height and returns the yaw from tr.forward in the range
	/// -180..180, positive to the right. For example, a point directly left gives -90. An exact
	/// match with tr.position gives 0.
	/// </summary>
	public virtual float GetSignedAngleFromTransform(Transform tr, Vector3 pos)
	{
		Vector3 flatPos = new Vector3(pos.x, tr.position.y, pos.z);
		return (!(pos == tr.position)) ? (Vector3.Angle(flatPos - tr.position, tr.forward) * AngleDir(tr.forward, flatPos - tr.position, tr.up)) : 0f;
	}

	public virtual void Update()
	{
		Control.Tank++;
	}

	public virtual void FixedUpdate()
	{
		// Integer halving: with maxArmor 101, smoke is removed once currentArmor is 51 or more.
		if (maxArmor / 2 < currentArmor)
		{
			UnityEngine.Object.Destroy(damageSmokeObj);
		}
		if (TK_Manager.turn != 0)
		{
			transform.eulerAngles = new Vector3(0f, UnityBuiltins.parseInt(TK_Manager.t), 0f);
		}
		if (pathIdx < pathArray.Length)
		{
			for (int i = 0; i < pathArray.Length - 1; i++)
			{
				Debug.DrawLine(pathArray[i], pathArray[i + 1], Color.red);
			}
		}
		// Rewinds the looping engine clip once its playback passes 22 seconds.
		if (audioCtl.time > 22f)
		{
			audioCtl.time = 0f;
		}
		if (initFinishFlag)
		{
			// lastFire is the end of the reload, so this fires once per reload, as soon as the
			// reload time has passed.
			if (!readyToFireFlag && !(Time.time <= lastFire))
			{
				readyToFireFlag = true;
				SendEventToMother(TK_EVENT.OnReadyToFire, gameObject, "Ready to Fire!");
			}
			CheckRebound();
			// A wrecked tank only plays out its recoil and waits for goneAllTick; steering, moving
			// and aiming all stop.
			if (destroyedFlag)
			{
				if (!(Time.time <= goneAllTick))
				{
					UnityEngine.Object.Destroy(gameObject);
				}
				return;
			}
			// Order matters: rotation and movement choose gearStatus and moveTarget before the
			// velocity update below reads them.
			CheckBodyRotate();
			CheckBodyMove();
			CheckAim();
			if (readyToFireFlag && aimTarget && autoFireFlag && !((TK_TankCtl)aimTarget.transform.gameObject.GetComponent(typeof(TK_TankCtl))).destroyedFlag && CheckInAim())
			{
				Fire();
			}
			if (moveTarget != Vector3.zero)
			{
				if (turretObj)
				{
					Debug.DrawRay(turretObj.transform.position, moveTarget - turretObj.transform.position, Color.red);
				}
				else
				{
					Debug.DrawRay(transform.position, moveTarget - transform.position, Color.red);
				}
				Debug.DrawRay(moveTarget, moveTarget - new Vector3(moveTarget.x, moveTarget.y * -100f, moveTarget.z), Color.blue);
			}
			// In gear, speed builds by acceleration per second only while both tracks touch the
			// ground, speed is within maxSpeed and fuel remains. If either track is airborne,
			// speed drifts toward zero at half rate. Fuel burns one unit per second of engaged
			// gear, and hitting zero forces neutral and raises OnOutOfGas. The reverse branch
			// mirrors this with -maxSpeed.
			if (gearStatus == 1)
			{
				if (leftTrack.onGroundFlag && rightTrack.onGroundFlag)
				{
					if (!(currentVelocity > maxSpeed) && !(currentFuel <= 0f))
					{
						currentVelocity += acceleration * Time.deltaTime;
					}
				}
				else if (!(currentVelocity <= 0f))
				{
					currentVelocity -= acceleration * Time.deltaTime * 0.5f;
				}
				else if (!(currentVelocity >= 0f))
				{
					currentVelocity += acceleration * Time.deltaTime * 0.5f;
				}
				if (!(currentFuel <= 0f))
				{
					currentFuel -= Time.deltaTime;
				}
				if (!(currentFuel > 0f))
				{
					currentFuel = 0f;
					gearStatus = 0;
					moveFlag = false;
					SendEventToMother(TK_EVENT.OnOutOfGas, gameObject, "No gas for move..." + gameObject.name);
				}
			}
			else if (gearStatus == -1)
			{
				if (leftTrack.onGroundFlag && rightTrack.onGroundFlag)
				{
					if (!(currentVelocity < -maxSpeed) && !(currentFuel <= 0f))
					{
						currentVelocity -= acceleration * Time.deltaTime;
					}
				}
				else if (!(currentVelocity <= 0f))
				{
					currentVelocity -= acceleration * Time.deltaTime * 0.5f;
				}
				else if (!(currentVelocity >= 0f))
				{
					currentVelocity += acceleration * Time.deltaTime * 0.5f;
				}
				if (!(currentFuel <= 0f))
				{
					currentFuel -= Time.deltaTime;
				}
				if (!(currentFuel > 0f))
				{
					currentFuel = 0f;
					gearStatus = 0;
					moveFlag = false;
					SendEventToMother(TK_EVENT.OnOutOfGas, gameObject, "No gas for move..." + gameObject.name);
				}
			}
			else if (!(currentVelocity <= 0f))
			{
				currentVelocity -= acceleration * Time.deltaTime;
			}
			else if (!(currentVelocity >= 0f))
			{
				currentVelocity += acceleration * Time.deltaTime;
			}
			// Snaps tiny speeds to zero so the tank really stops. For example, with acceleration
			// 10 and a 0.02 s step, any speed of 0.1 or less becomes 0.
			if (!(Mathf.Abs(currentVelocity) > acceleration * Time.deltaTime * 0.5f))
			{
				currentVelocity = 0f;
			}
			// Smoke emission is turned on only when the tank starts moving. The emitter is then
			// placed 3 units behind the track when driving forward and 3 units ahead when
			// reversing.
			if (currentVelocity != 0f)
			{
				if (!leftTrackPaticle.enableEmission)
				{
					leftTrackPaticle.enableEmission = true;
					if (!(currentVelocity <= 0f))
					{
						leftTrackPaticle.gameObject.transform.position = leftTrack.gameObject.transform.position - leftTrack.gameObject.transform.forward * 3f - leftTrack.gameObject.transform.right;
					}
					else
					{
						leftTrackPaticle.gameObject.transform.position = leftTrack.gameObject.transform.position + leftTrack.gameObject.transform.forward * 3f - leftTrack.gameObject.transform.right;
					}
				}
				if (!rightTrackPaticle.enableEmission)
				{
					rightTrackPaticle.enableEmission = true;
					if (!(currentVelocity <= 0f))
					{
						rightTrackPaticle.gameObject.transform.position = rightTrack.gameObject.transform.position - rightTrack.gameObject.transform.forward * 3f + rightTrack.gameObject.transform.right;
					}
					else
					{
						rightTrackPaticle.gameObject.transform.position = rightTrack.gameObject.transform.position + rightTrack.gameObject.transform.forward * 3f + rightTrack.gameObject.transform.right;
					}
				}
			}
			else
			{
				if (leftTrackPaticle.enableEmission)
				{
					leftTrackPaticle.enableEmission = false;
				}
				if (rightTrackPaticle.enableEmission)
				{
					rightTrackPaticle.enableEmission = false;
				}
			}
			if (reboundPaceIdx == 0 && currentVelocity != 0f)
			{
				transform.Translate(new Vector3(0f, 0f, currentVelocity * Time.deltaTime));
			}
			// Track animation runs at 1.2 times body speed; track GearStatus 1 means forward, 2
			// means reverse and 0 means idle.
			if (currentVelocity > 0f)
			{
				leftTrack.speed = currentVelocity * 1.2f;
				leftTrack.GearStatus = 1;
				rightTrack.speed = currentVelocity * 1.2f;
				rightTrack.GearStatus = 1;
			}
			else if (currentVelocity < 0f)
			{
				leftTrack.speed = -currentVelocity * 1.2f;
				leftTrack.GearStatus = 2;
				rightTrack.speed = -currentVelocity * 1.2f;
				rightTrack.GearStatus = 2;
			}
			else
			{
				leftTrack.GearStatus = 0;
				rightTrack.GearStatus = 0;
			}
			if (currentVelocity != 0f)
			{
				// Engine volume scales with speed plus a 0.2 floor; while stopped it fades by
				// 0.005 per step.
				audioCtl.volume = Mathf.Abs(currentVelocity) / maxSpeed + 0.2f;
			}
			else
			{
				audioCtl.volume = audioCtl.volume - 0.005f;
			}
			// Extra damping each step on top of the braking above.
			currentVelocity *= 0.98f;
		}
	}

	public virtual void SendEventToMother(TK_EVENT eid, GameObject go, string param)
	{
		if (CallBackFunction != null)
		{
			CallBackFunction.Call(new object[4] { eid, this, go, param });
		}
		else
		{
			Debug.Log("in TankCtl, no CallBackFunction available... in SendEventToMother, gameObject.name = " + gameObject.name);
		}
	}

	/// <summary>
	/// Predicts how far the tank would coast at full braking from currentVelocity by stepping frame
	/// by frame at the current deltaTime. For example, speed 2, acceleration 10 and a 0.02 s step
	/// give speeds 2, 1.8 … 0.2, so about 0.02 × 11 = 0.22 units. The loop ends once speed falls to
	/// 0.05 or less, or changes sign.
	/// </summary>
	public virtual float CalcSlidingDistance()
	{
		float distance = 0f;
		float velocity = currentVelocity;
		float lastVelocity;
		while (velocity != 0f)
		{
			distance += Mathf.Abs(velocity) * Time.deltaTime;
			lastVelocity = velocity;
			if (!(velocity <= 0f))
			{
				velocity -= acceleration * Time.deltaTime;
			}
			else if (!(velocity >= 0f))
			{
				velocity += acceleration * Time.deltaTime;
			}
			if (!(Mathf.Abs(velocity) > 0.05f))
			{
				velocity = 0f;
			}
			if (!(lastVelocity * velocity >= 0f))
			{
				velocity = 0f;
			}
		}
		return distance;
	}

	/// <summary>
	/// Sets the destination and plans a route: NavMesh when navMeshOn, otherwise the waypoint
	/// manager if one exists, otherwise a straight line. moveFlag is set even if planning fails, so
	/// the tank still heads for moveTarget.
	/// </summary>
	public virtual void SetMoveTarget(Vector3 pos)
	{
		finalMoveTarget = pos;
		if (navMeshOn)
		{
			if (!GetNavMeshPath(pos))
			{
				Debug.Log("Faile to find path by NavMesh");
			}
		}
		else
		{
			moveTarget = finalMoveTarget;
			if (waypointGuideManagerCtl && !GetWaypointPath(pos))
			{
				Debug.Log("Faile to find path by Waypoint!");
			}
		}
		moveFlag = true;
	}

	/// <summary>
	/// Turns toward moveTarget when it is within 110° either side, or the tank is still far from
	/// it. Otherwise it turns by the negated angle, bringing the rear toward the target so
	/// CheckBodyMove can reverse onto it. With a path set, a path longer than two points also
	/// counts as a reason to face forward.
	/// </summary>
	public virtual void CheckBodyRotate()
	{
		Vector3 flatTarget = new Vector3(moveTarget.x, gameObject.transform.position.y, moveTarget.z);
		if (moveFlag)
		{
			float angle = GetSignedAngleFromTransform(gameObject.transform, moveTarget);
			if (pathArray != null)
			{
				if (!(angle < -110f) && angle <= 110f || (Vector3.Distance(transform.position, flatTarget) > 16f || pathArray.Length > 2))
				{
					BodyRotateByDirection((int)angle);
				}
				else
				{
					BodyRotateByDirection((int)(-angle));
				}
			}
			else if (!(angle < -110f) && angle <= 110f || !(Vector3.Distance(transform.position, flatTarget) <= 16f))
			{
				BodyRotateByDirection((int)angle);
			}
			else
			{
				BodyRotateByDirection((int)(-angle));
			}
		}
	}

	/// <summary>
	/// Once the end of pathArray can be reached in a straight line, as tested by CanIGoThere with
	/// half the body's width, every remaining point is skipped and the tank heads straight for
	/// finalMoveTarget.
	/// </summary>
	public virtual void CheckShortCut()
	{
		if (pathArray.Length != 0 && !(moveTarget == finalMoveTarget) && CanIGoThere(transform.position, pathArray[pathArray.Length - 1], ((Renderer)bodyObj.GetComponent(typeof(Renderer))).bounds.extents.x))
		{
			pathIdx = pathArray.Length;
			moveTarget = finalMoveTarget;
		}
	}

	/// <summary>
	/// The tank only drives when the target is within 15° of straight ahead or straight behind;
	/// between those bands it stays in neutral while CheckBodyRotate turns it. Gear is forward
	/// under 30°, otherwise reverse. It is neutral when the remaining distance fits within the
	/// coasting distance. Within 2 units the next path point is taken, or arrival is reported when
	/// already at the final target.
	/// </summary>
	public virtual void CheckBodyMove()
	{
		CheckShortCut();
		Vector3 flatTarget = new Vector3(moveTarget.x, gameObject.transform.position.y, moveTarget.z);
		if (!moveFlag)
		{
			return;
		}
		float signedAngleFromTransform = GetSignedAngleFromTransform(gameObject.transform, moveTarget);
		if ((!(signedAngleFromTransform <= 15f) && signedAngleFromTransform < 165f) || (!(signedAngleFromTransform <= -165f) && !(signedAngleFromTransform >= -15f)))
		{
			gearStatus = 0;
			return;
		}
		float distance = Vector3.Distance(flatTarget, gameObject.transform.position);
		if (!(distance <= CalcSlidingDistance()))
		{
			gearStatus = ((!(Mathf.Abs(signedAngleFromTransform) < 30f)) ? (-1) : 1);
		}
		else
		{
			gearStatus = 0;
		}
		if (gearStatus != 0)
		{
			checkCollisionWithObstacle();
		}
		if (!(distance < 2f))
		{
			return;
		}
		if (finalMoveTarget != moveTarget)
		{
			if (pathIdx < pathArray.Length)
			{
				if (waypointGuideManagerCtl)
				{
					pathIdx = waypointGuideManagerCtl.CheckShortCut(transform.position, pathArray, pathIdx);
				}
				moveTarget = pathArray[pathIdx++];
			}
			else
			{
				moveTarget = finalMoveTarget;
			}
		}
		else
		{
			moveFlag = false;
			gearStatus = 0;
			SendEventToMother(TK_EVENT.OnMoveDone, gameObject, "I'm arrive at moving target." + gameObject.name);
		}
	}

	public virtual float GetAngleForTurret(Vector3 pos)
	{
		Quaternion rotation = turretObj.transform.rotation;
		Quaternion quaternion = Quaternion.LookRotation(pos - turretObj.transform.position);
		Vector3 turretDir = rotation * Vector3.forward;
		Vector3 targetDir = quaternion * Vector3.forward;
		// Atan2(x, z) gives compass yaw, and DeltaAngle wraps the difference into -180..180, so a
		// turret at 350° and a target at 10° give 20.
		float turretYaw = Mathf.Atan2(turretDir.x, turretDir.z) * Mathf.Rad2Deg;
		float targetYaw = Mathf.Atan2(targetDir.x, targetDir.z) * Mathf.Rad2Deg;
		return Mathf.DeltaAngle(turretYaw, targetYaw);
	}

	/// <summary>
	/// Height of pos in the gun's local frame: positive means above the barrel axis, negative
	/// below.
	/// </summary>
	public virtual float GetGunAngle(Vector3 pos)
	{
		return gunObj.transform.InverseTransformPoint(pos).y;
	}

	public virtual float GetReloadTime()
	{
		float result = lastFire - Time.time;
		if (!(result >= 0f))
		{
			result = 0f;
		}
		return result;
	}

	/// <summary>
	/// Steps the gun pitch toward aimTargetPos one gunSpeed step per call, within the elevation and
	/// depression limits. Reaching a limit, crossing over the target (the height changes sign) or
	/// already being level with it records the aim and tank positions. When those positions are
	/// recorded it also tries to auto-fire.
	/// </summary>
	public virtual void AimGun(Vector3 aimTargetPos)
	{
		float gunAngle = GetGunAngle(aimTargetPos);
		if (gunAngle != 0f)
		{
			if (!(gunAngle <= 0f))
			{
				if (!(gunCurRotation >= elevationAngleLimit))
				{
					gunObj.transform.Rotate(new Vector3(-gunSpeed * Time.deltaTime, 0f, 0f));
					gunCurRotation += gunSpeed * Time.deltaTime;
				}
				else
				{
					lastAimPos = aimTargetPos;
					lastMyPos = transform.position;
				}
			}
			else if (!(gunAngle >= 0f))
			{
				if (!(gunCurRotation <= depressionAngleLimit))
				{
					gunObj.transform.Rotate(new Vector3(gunSpeed * Time.deltaTime, 0f, 0f), Space.Self);
					gunCurRotation -= gunSpeed * Time.deltaTime;
				}
				else
				{
					lastAimPos = aimTargetPos;
					lastMyPos = transform.position;
				}
			}
			if (!(gunAngle * GetGunAngle(aimTargetPos) > 0f))
			{
				lastAimPos = aimTargetPos;
				lastMyPos = transform.position;
				if (readyToFireFlag && aimTarget && autoFireFlag && !((TK_TankCtl)aimTarget.transform.gameObject.GetComponent(typeof(TK_TankCtl))).destroyedFlag && CheckInAim())
				{
					Fire();
				}
			}
		}
		else
		{
			lastAimPos = aimTargetPos;
			lastMyPos = transform.position;
			if (readyToFireFlag && aimTarget && autoFireFlag && !((TK_TankCtl)aimTarget.transform.gameObject.GetComponent(typeof(TK_TankCtl))).destroyedFlag && CheckInAim())
			{
				Fire();
			}
		}
	}

	/// <summary>
	/// Casts three parallel rays 1.2 units up from from to target, offset sideways by -radius, 0
	/// and +radius along the compass frame. The result is false as soon as any ray hits something
	/// that is not a WG_Waypoint.
	/// </summary>
	public virtual bool CanIGoThere(Vector3 from, Vector3 target, float radius)
	{
		compass.transform.position = from;
		compass.LookAt(target);
		Vector3 startPos = new Vector3(from.x, from.y + 1.2f, from.z);
		Vector3 endPos = new Vector3(target.x, target.y + 1.2f, target.z);
		int i = 0;
		while (i < 3)
		{
			Vector3 offset = compass.TransformDirection(Vector3.left) * radius * (i - 1);
			foreach (RaycastHit hitInfo in Physics.RaycastAll(startPos + offset, endPos - startPos, Vector3.Distance(startPos, endPos)))
			{
				if (!hitInfo.transform.gameObject.GetComponent(typeof(WG_Waypoint)))
				{
					return false;
				}
			}
			i++;
		}
		return true;
	}

	/// <summary>
	/// Aims at lastAimPosition if set, otherwise 1.6 units above aimTarget along its up axis. A
	/// turret yaws toward the point, and the gun pitches only once the turret is within 5° of it. A
	/// turretless tank turns its whole body (only when autoFireFlag is set) and points the gun
	/// straight at the point.
	/// </summary>
	public virtual void CheckAim()
	{
		Vector3 aimPos;
		if (lastAimPosition != Vector3.zero)
		{
			aimPos = lastAimPosition;
		}
		else
		{
			if (!aimTarget)
			{
				return;
			}
			aimPos = aimTarget.position + aimTarget.up * 1.6f;
		}
		if (lastAimPos == aimPos && lastMyPos == transform.position)
		{
			if (readyToFireFlag && aimTarget && autoFireFlag && !((TK_TankCtl)aimTarget.transform.gameObject.GetComponent(typeof(TK_TankCtl))).destroyedFlag && CheckInAim())
			{
				Fire();
			}
		}
		else if (turretObj)
		{
			float angleForTurret = GetAngleForTurret(aimPos);
			if (!(angleForTurret <= -5f) && !(angleForTurret >= 5f))
			{
				Vector3 forward = aimPos - gunObj.transform.position;
				Quaternion rotation = Quaternion.LookRotation(forward);
				// Zeroing the y and z quaternion components keeps only the x component, so the gun
				// only pitches; the turret below keeps only y, so it only yaws.
				rotation.y = 0f;
				rotation.z = 0f;
				gunObj.transform.localRotation = Quaternion.Slerp(gunObj.transform.localRotation, rotation, Time.deltaTime * 4f);
			}
			Vector3 forward2 = aimPos - turretObj.transform.position;
			Quaternion rotation2 = Quaternion.LookRotation(forward2);
			rotation2.x = 0f;
			rotation2.z = 0f;
			turretObj.transform.rotation = Quaternion.Slerp(turretObj.transform.rotation, rotation2, Time.deltaTime * 1.5f);
		}
		else
		{
			float signedAngleFromTransform = GetSignedAngleFromTransform(gameObject.transform, aimPos);
			if (autoFireFlag)
			{
				BodyRotateByDirection((int)signedAngleFromTransform);
			}
			gunObj.transform.LookAt(aimPos);
		}
	}

	/// <summary>
	/// dir &gt; 0 lowers the gun and dir &lt; 0 raises it, each stopping at its limit.
	/// </summary>
	public virtual void MoveGun(int dir)
	{
		if (dir > 0)
		{
			if (!(gunCurRotation <= depressionAngleLimit))
			{
				gunObj.transform.Rotate(new Vector3(gunSpeed * Time.deltaTime, 0f, 0f));
				gunCurRotation -= gunSpeed * Time.deltaTime;
			}
		}
		else if (dir < 0)
		{
			if (!(gunCurRotation >= elevationAngleLimit))
			{
				gunObj.transform.Rotate(new Vector3(-gunSpeed * Time.deltaTime, 0f, 0f));
				gunCurRotation += gunSpeed * Time.deltaTime;
			}
		}
		else
		{
			Debug.Log("in TankCtl, Bad dir value in MoveGun()");
		}
	}

	public virtual void TurnTurret(int dir)
	{
		if (turretObj)
		{
			if (dir > 0)
			{
				turretObj.transform.Rotate(new Vector3(0f, turretSpeed * Time.deltaTime, 0f));
			}
			else if (dir < 0)
			{
				turretObj.transform.Rotate(new Vector3(0f, -turretSpeed * Time.deltaTime, 0f));
			}
			else
			{
				Debug.Log("in TankCtl, Bad dir value in TurnTurret()");
			}
		}
		else
		{
			Debug.Log("in TankCtl, This tank have no turret to turn in TurnTurret()");
		}
	}

	/// <summary>
	/// Values other than -1, 0 and 1 are rejected. A pending collision swallows exactly one
	/// request, whatever its value, and leaves the tank in neutral.
	/// </summary>
	public virtual void SetGear(int dir)
	{
		if (dir == 1 || dir == -1 || dir == 0)
		{
			if (collisionFlag)
			{
				gearStatus = 0;
				collisionFlag = false;
			}
			else
			{
				gearStatus = dir;
			}
		}
		else
		{
			Debug.Log("in TankCtl, Bad dir value in SetGear()");
		}
	}

	/// <summary>
	/// Only the sign of dir counts: positive yaws right, negative left, zero stops the track
	/// animation. The body turns at 40% of rotationSpeed while either track touches the ground. The
	/// tracks animate in opposite directions, and when stationary they are stepped by hand with the
	/// engine at 0.3 volume.
	/// </summary>
	public virtual void BodyRotateByDirection(int dir)
	{
		if (dir > 0)
		{
			if (leftTrack.onGroundFlag || rightTrack.onGroundFlag)
			{
				transform.Rotate(new Vector3(0f, rotationSpeed * Time.deltaTime * 0.4f, 0f));
			}
			leftTrack.speed = rotationSpeed / 6f;
			leftTrack.GearStatus = 1;
			if (currentVelocity == 0f)
			{
				if (leftTrack)
				{
					leftTrack.MoveTrackByDir(1);
				}
				audioCtl.volume = 0.3f;
			}
			rightTrack.speed = rotationSpeed / 6f;
			rightTrack.GearStatus = 2;
			if (currentVelocity == 0f)
			{
				if (rightTrack)
				{
					rightTrack.MoveTrackByDir(-1);
				}
				audioCtl.volume = 0.3f;
			}
		}
		else if (dir < 0)
		{
			if (leftTrack.onGroundFlag || rightTrack.onGroundFlag)
			{
				transform.Rotate(new Vector3(0f, -rotationSpeed * Time.deltaTime * 0.4f, 0f));
			}
			leftTrack.speed = rotationSpeed / 6f;
			leftTrack.GearStatus = 2;
			if (currentVelocity == 0f)
			{
				if (leftTrack)
				{
					leftTrack.MoveTrackByDir(-1);
				}
				audioCtl.volume = 0.3f;
			}
			rightTrack.speed = rotationSpeed / 6f;
			rightTrack.GearStatus = 1;
			if (currentVelocity == 0f)
			{
				if (rightTrack)
				{
					rightTrack.MoveTrackByDir(1);
				}
				audioCtl.volume = 0.3f;
			}
		}
		else
		{
			leftTrack.GearStatus = 0;
			rightTrack.GearStatus = 0;
		}
	}

	/// <summary>
	/// Hits on a tank already at 0 armor are ignored. The manager scales damage by hit part and
	/// region, and the result is truncated to int and clamped at 0. Survivors report OnDetectTank
	/// for the shooter, and below half armor the tank starts smoking.
	/// </summary>
	public virtual void ProcessHit(TK_TankCtl fromTkCtl, float damage, TK_HIT_PART hitPart, TK_HIT_REGION hitRegion)
	{
		if (currentArmor <= 0)
		{
			return;
		}
		currentArmor = (int)(currentArmor - tankMngObj.damageByPartInfo.CalcDamageByPart(damage, hitPart, hitRegion));
		if (currentArmor > 0)
		{
			SendEventToMother(TK_EVENT.OnDetectTank, fromTkCtl.gameObject, "Detect Tank");
		}
		if (currentArmor < 0)
		{
			currentArmor = 0;
		}
		SendEventToMother(TK_EVENT.OnHit, fromTkCtl.gameObject, hitPart + "," + hitRegion);
		if (maxArmor / 2 > currentArmor)
		{
			SetFire();
		}
		if (currentArmor != 0)
		{
			return;
		}
		// The same random-suffix renaming as in Start finds and removes this instance's model.
		// Then the wreck prefab named after the model plus _damaged takes its place.
		string modelName = gameObject.name;
		gameObject.name = gameObject.name + "_" + UnityEngine.Random.value;
		leftTrack.GearStatus = 0;
		rightTrack.GearStatus = 0;
		UnityEngine.Object.Destroy(GameObject.Find(gameObject.name + "/" + modelName + "_Model_Track"));
		gameObject.name = modelName;
		GameObject wreckObj = UnityEngine.Object.Instantiate(tankMngObj.GetGameObjectByName("TankKit Resource/DamagedTank/" + gameObject.name + "_damaged"), transform.position, transform.rotation) as GameObject;
		wreckObj.transform.parent = gameObject.transform;
		destroyedFlag = true;
		tankMngObj.PlaySoundAtPosition(2, transform.position);
		// The wreck stays 8 seconds before FixedUpdate destroys it. Heavy drag pins it, and
		// disabling the first BoxCollider found on the root stops it blocking other tanks.
		goneAllTick = Time.time + 8f;
		Rigidbody rigidbody = GetComponent(typeof(Rigidbody)) as Rigidbody;
		BoxCollider boxCollider = GetComponent(typeof(BoxCollider)) as BoxCollider;
		rigidbody.drag = 20f;
		boxCollider.enabled = false;
		SendEventToMother(TK_EVENT.OnBye, gameObject, "I'm Die..." + gameObject.name);
	}

	/// <summary>
	/// Refuses to fire with no shells or while reloading. Otherwise it sets the end of the next
	/// reload, starts recoil, plays the shot sound and effect, and launches a shell at speed 100
	/// from the fire point carrying this tank's shell settings. lastFire is updated before the
	/// spawnPoint check, so a missing fire point still costs a reload.
	/// </summary>
	public virtual bool Fire()
	{
		if (currentShellCount <= 0)
		{
			return false;
		}
		if (Time.time > lastFire)
		{
			lastFire = Time.time + reloadTime + tutor_reloadTime;
		}
		else
		{
			return false;
		}
		if (!spawnPoint)
		{
			return false;
		}
		readyToFireFlag = false;
		SetRebound();
		tankMngObj.PlaySoundAtPosition(0, spawnPoint.position);
		UnityEngine.Object.Instantiate(tankMngObj.GetGameObjectByName("TankKit Resource/Etc/FireEffect") as GameObject, spawnPoint.position, spawnPoint.rotation);
		GameObject ballObj = UnityEngine.Object.Instantiate(tankMngObj.GetGameObjectByName("TankKit Resource/Etc/Ball"), spawnPoint.position, spawnPoint.rotation) as GameObject;
		TK_Ball ball = ballObj.GetComponent(typeof(TK_Ball)) as TK_Ball;
		ball.shellType = shellType;
		ball.shellInfo = shellInfo;
		ball.motherTankCtl = this;
		ball.speed = 100f;
		if (teamID == "Player")
		{
			MyBullet myBullet = (MyBullet)ballObj.GetComponent("MyBullet");
			myBullet.Init();
		}
		return true;
	}

	public virtual void SetRebound()
	{
		reboundPaceIdx = 5;
		reboundPosition = transform.position;
	}

	/// <summary>
	/// Plays a five-step recoil around the position saved by SetRebound. Steps are spaced (6 -
	/// index) × 0.02 s apart, so 0.02 s for index 5 up to 0.1 s for index 1. Each step sets the
	/// tank at the saved position plus pace × 0.005 along the gun direction, forward on odd indices
	/// and backward on even ones. For example, index 5 gives +0.04 and index 4 gives -0.052. At
	/// index 0 the saved position is restored.
	/// </summary>
	public virtual void CheckRebound()
	{
		float pace = 0f;
		if (!gameObject || !gunObj)
		{
			return;
		}
		if (reboundPaceIdx == 5)
		{
			pace = 8f;
		}
		else if (reboundPaceIdx == 4)
		{
			pace = 10.4f;
		}
		else if (reboundPaceIdx == 3)
		{
			pace = 3.12f;
		}
		else if (reboundPaceIdx == 2)
		{
			pace = 0.936f;
		}
		else
		{
			if (reboundPaceIdx != 1)
			{
				return;
			}
			pace = 0.216f;
		}
		if (!(Time.time - reboundTick <= (6 - reboundPaceIdx) * 0.02f))
		{
			reboundTick = Time.time;
			gameObject.transform.position = reboundPosition + gameObject.transform.TransformDirection(gunObj.transform.forward).normalized * ((reboundPaceIdx % 2 != 1) ? (-1) : 1) * pace * 0.005f;
			reboundPaceIdx--;
		}
		if (reboundPaceIdx == 0)
		{
			transform.position = reboundPosition;
		}
	}
}

using UnityEngine;

/// <summary>
/// Builds each demo scene's objects in code, as the Unity scenes would hold them, with blank
/// placeholder boxes for the art, and registers the prefabs that the scripts load.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// An unknown name only logs a warning; Load has already destroyed the old objects, so the
	/// scene stays empty.
	/// </summary>
	public static void Build(string scene)
	{
		switch (scene)
		{
			case "Menu":
				Camera(new Vector3(0, 10, 0));
				Add<WG_MenuCtl>(new GameObject("Menu"));
				break;
			case "Basic Setup":
			case "Grid Type Demo":
			case "Manual Type Demo":
				Waypoints(scene);
				break;
			case "Bypass Demo":
				Bypass();
				break;
			case "Simple Demo":
			case "Tutorial":
				Tanks(scene);
				break;
			default:
				Debug.LogWarning("No scene named " + scene);
				break;
		}
	}

	static T Add<T>(GameObject go) where T : Component
	{
		return (T)go.AddComponent(typeof(T));
	}

	/// <summary>A blank box of that size: mesh bounds, renderer and, if asked, a box collider.</summary>
	static GameObject Shape(string name, Transform parent, Vector3 localPosition, Vector3 size, bool collider)
	{
		GameObject go = new GameObject(name);
		Add<MeshFilter>(go).mesh.bounds = new Bounds(Vector3.zero, size);
		Add<MeshRenderer>(go);
		if (collider)
		{
			Add<BoxCollider>(go).size = size;
		}
		// The parent is set before localPosition because assigning parent keeps the world
		// position; the later localPosition then counts from the parent, so Body at (0, 1, 0) sits
		// one unit above the model.
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		return go;
	}

	/// <summary>A camera looking straight down from that point, screen up along +z.</summary>
	static void Camera(Vector3 position)
	{
		GameObject go = new GameObject("Main Camera");
		go.transform.position = position;
		go.transform.rotation = Quaternion.Euler(90, 0, 0);
		Add<Camera>(go);
	}

	static GameObject Agent(Vector3 position)
	{
		GameObject agent = GameObject.CreatePrimitive(PrimitiveType.Capsule);
		agent.name = "Agent";
		agent.transform.position = position;
		return agent;
	}

	/// <summary>A wall across the plane; the manager's routes between its three waypoints go round its west end.</summary>
	static void Waypoints(string scene)
	{
		Camera(new Vector3(50, 100, 30));
		Add<WG_MenuCtl>(new GameObject("Menu"));
		WG_Manager manager = Add<WG_Manager>(new GameObject("WaypointGuideManager"));
		manager.mask = -1;
		// The plane is 1 thick and centred at y = -0.5, so its top is at y = 0.
		Add<WG_Walkable>(Shape("Plane", null, new Vector3(50, -0.5f, 50), new Vector3(100, 1, 100), true)).wgMngCtl = manager;
		// The wall runs from x 15 to 85 along z = 50, so the manual waypoints at x = 8 lie past
		// its west end.
		Shape("Wall", null, new Vector3(50, 2, 50), new Vector3(70, 4, 2), true);
		manager.wpPerRow = 5;
		manager.wpPerColumn = 5;
		manager.waypointArray = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			Vector3 pos = scene == "Grid Type Demo" ? manager.GetPositionByGridIdx(0, i + 1) : new Vector3(8, 0, 35 + 15 * i);
			manager.waypointArray[i] = manager.SpawnWaypoint(pos);
		}
		manager.pathArray = new WPG_Path[3];
		for (int i = 0; i < 3; i++)
		{
			// i = 0, 1, 2 gives the pairs 0 to 1, 0 to 2 and 1 to 2, so there is one path for each
			// pair of the three waypoints.
			int from = i / 2, to = from + 1 + i % 2;
			manager.pathArray[i] = new WPG_Path();
			manager.pathArray[i].name = "WP #" + from + "_WP #" + to;
			// The range's end is exclusive, so to + 1 takes the waypoints from through to; the
			// path from 0 to 2 therefore passes waypoint 1.
			manager.pathArray[i].nodeArray = manager.waypointArray[from..(to + 1)];
		}
		// The capsule is 2 high, so its centre at y = 1 stands it on the plane, at z = 30 on the
		// near side of the wall.
		Add<WG_AgentCtl>(Agent(new Vector3(50, 1, 30)));
	}

	/// <summary>An obstacle with a BypassGuide and a wall without one.</summary>
	static void Bypass()
	{
		Camera(new Vector3(0, 60, 0));
		Shape("Plane", null, new Vector3(0, -0.5f, 0), new Vector3(100, 1, 100), true);
		Add<BypassGuide>(Shape("Obstacle", null, new Vector3(0, 2, 0), new Vector3(10, 4, 10), true));
		// The wall has no BypassGuide and spans x 24 to 26 and z -10 to 10, east of the 10 by 10
		// obstacle.
		Shape("Wall", null, new Vector3(25, 2, 0), new Vector3(2, 4, 20), true);
		GameObject agent = Agent(Vector3.zero);
		Add<BG_AgentCtl>(agent);
		// The same agent is the Resources entry, the BG_TestCtl template and a live scene object
		// whose BG_AgentCtl runs every frame.
		Resources.Register("Agent", agent);
		Add<BG_TestCtl>(new GameObject("BG_Test")).agentFrefab = agent;
	}

	static void Tanks(string scene)
	{
		Camera(new Vector3(0, 80, -15));
		Shape("Terrain", null, new Vector3(0, -0.5f, 0), new Vector3(400, 1, 400), true);
		TK_Manager manager = Add<TK_Manager>(new GameObject("TankKitManager"));
		// Four clips, one for each of TK_Manager's sound indices 0 to 3.
		manager.soundClip = new AudioClip[] { new AudioClip(), new AudioClip(), new AudioClip(), new AudioClip() };
		manager.tankInfoArray = new TankInfo[12];
		// Twelve TankInfos, TANK0 to TANK11, share one prefab and the same stats. shellType is
		// left at 0, so SpawnTank gives each of them shellInfoArray[0], the only shell.
		for (int i = 0; i < 12; i++)
		{
			TankInfo info = new TankInfo();
			info.id = "TANK" + i;
			info.name = "Tank " + i;
			info.prefabName = "Tank01";
			info.maxArmor = 100;
			info.maxSpeed = 10;
			info.acceleration = 10;
			info.reloadTime = 2;
			info.shellCapacity = 50;
			info.maxFuel = 100;
			info.turretSpeed = 60;
			info.gunSpeed = 20;
			info.hawkeyeRadius = 40;
			info.magnetRadius = 10;
			info.depressionAngleLimit = -10;
			info.elevationAngleLimit = 20;
			info.bodyWidth = 1;
			info.bodyHeight = 1;
			manager.tankInfoArray[i] = info;
		}
		ShellInfo shell = new ShellInfo();
		shell.id = "SHELL0";
		shell.name = "AP";
		shell.damage = 40;
		shell.range = 400;
		manager.shellInfoArray = new ShellInfo[] { shell };
		TankAssets();
		// The Simple Demo ends here; the Tutorial goes on to add its controller, two enemy spots
		// and a rock.
		if (scene == "Simple Demo")
		{
			Add<TKD_SimpleDemoCtl>(new GameObject("DemoCtl"));
			return;
		}
		Add<TKD_Tutorial_1>(new GameObject("DemoCtl"));
		TKD_ManualDCtl manual = Add<TKD_ManualDCtl>(new GameObject("ManualDCtl"));
		// Two RandomMove spots at (-20, 0, -30) and (20, 0, -30), each given the manager and the
		// TKD_ManualDCtl that receives its tanks' events.
		for (int i = 0; i < 2; i++)
		{
			GameObject spot = new GameObject("EnemySpot" + i);
			spot.transform.position = new Vector3(i == 0 ? -20 : 20, 0, -30);
			RandomMove move = Add<RandomMove>(spot);
			move.Range = 10;
			move.tmax = 300;
			move.tankMngObj = manager;
			move.manual = manual;
		}
		Add<BypassGuide>(Shape("Rock", null, new Vector3(0, 2, 30), new Vector3(6, 4, 6), true));
	}

	static GameObject Effect(string name, bool loop)
	{
		GameObject go = new GameObject(name);
		ParticleSystem particles = Add<ParticleSystem>(go);
		particles.loop = loop;
		particles.duration = 1;
		if (!loop)
		{
			Add<AutoDestroy>(go);
		}
		// Each effect is registered under TankKit Resource/Etc/ plus its name, for example TankKit
		// Resource/Etc/Explosion.
		Resources.Register("TankKit Resource/Etc/" + name, go);
		return go;
	}

	/// <summary>The tank prefab with its model parts, its wreck, the shell and the effects.</summary>
	static void TankAssets()
	{
		GameObject tank = new GameObject("Tank01");
		Add<Rigidbody>(tank);
		Add<TK_TankCtl>(tank).rotationSpeed = 60;
		// A zero-size parent named Tank01_Model_Track, matching the prefab name plus _Model_Track.
		// SpawnTank renames the clone to Tank01, so the name still matches.
		Transform model = Shape("Tank01_Model_Track", tank.transform, Vector3.zero, Vector3.zero, false).transform;
		Shape("Body", model, new Vector3(0, 1, 0), new Vector3(4, 1, 5), false);
		// Only the tracks have colliders. Each is 1 high with its centre 0.5 up, so its bottom is
		// level with the tank's origin.
		Add<TK_MoveTrack>(Shape("LeftTrack", model, new Vector3(-1.9f, 0.5f, 0), new Vector3(0.8f, 1, 5), true));
		Add<TK_MoveTrack>(Shape("RightTrack", model, new Vector3(1.9f, 0.5f, 0), new Vector3(0.8f, 1, 5), true));
		Transform turret = Shape("Turret", model, new Vector3(0, 1.9f, 0), new Vector3(2, 0.8f, 2), false).transform;
		Transform cannon = Shape("Cannon", turret, new Vector3(0, 0, 1.5f), new Vector3(0.3f, 0.3f, 3), false).transform;
		// The cannon spans turret z 0 to 3, so the FirePoint at its local z 2 sits at turret z
		// 3.5, half a unit past the muzzle.
		Shape("FirePoint", cannon, new Vector3(0, 0, 2), Vector3.zero, false);
		Resources.Register("TankKit Resource/Tank/Tank01", tank);
		Resources.Register("TankKit Resource/DamagedTank/Tank01_damaged", Shape("Tank01_damaged", null, new Vector3(0, 1, 0), new Vector3(3, 2, 5), false));
		GameObject ball = GameObject.CreatePrimitive(PrimitiveType.Sphere);
		ball.name = "Ball";
		ball.transform.localScale = Vector3.one * 0.5f;
		Add<Rigidbody>(ball);
		Add<TK_Ball>(ball).ExploPtcl = Effect("Explosion", false);
		Add<MyBullet>(ball);
		Resources.Register("TankKit Resource/Etc/Ball", ball);
		GameObject fire = Effect("FireEffect", false);
		Add<Light>(fire);
		Add<FadeOutLight>(fire);
		Effect("Tank_SmokeTrail", true);
		Effect("Tank_DamageSmoke", true);
	}
}

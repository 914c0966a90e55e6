/*
 * Exercises the tank kit through the test host. Each scene test loads an example scene with
 * Game.Load or Game.Tanks, spawns tanks with an Events recorder as their callback, and advances
 * frames with Host.Run or Game.RunUntil. It then asserts on tank fields, scene objects and the
 * logged "event:message" strings. Frame counts are part of many expectations, so changing how far
 * a test runs can change its result. The last tests call DamageByPartInfo, UserUpgradeInfo and
 * TankInfo directly without loading a scene, and the upgrade tests read and write PlayerPrefs
 * keys.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>Stands for the scene's aim display, which the player's shells report to.</summary>
public class AimProbe : MonoBehaviour
{
	/// <summary>
	/// Holds the last shell transform handed to SetBullet; the key test compares it with the
	/// player's newly fired TK_Ball.
	/// </summary>
	public Transform bullet;

	/// <summary>
	/// Nothing in these tests calls this; the key test passes only if the player's shell reaches it
	/// on the object named AimNew.
	/// </summary>
	void SetBullet(Transform shell) { bullet = shell; }
}

/// <summary>
/// The scene tests share the engine's global state and rebuild it through Game.Load, which is why
/// the helpers disable parallel test runs.
/// </summary>
public class TankTests
{
	[Fact]
	public void SpawnTankBuildsTheTankOfItsTankInfoAndReportsHello()
	{
		// Game.Tanks removes DemoCtl so that keyboard input cannot drive the spawned tanks.
		Game.Tanks();
		Events events = new Events();
		TK_TankCtl tank = Game.Spawn("Blue", new Vector3(10, 0, 0), 90, events);
		Host.Run(2);
		// The tank takes the name Tank01 and the TANK1 stats; the label text shows the same name.
		Assert.Equal("Tank01", tank.name);
		Assert.Equal("TANK1", tank.tankInfoID);
		Assert.Equal(100, tank.maxArmor);
		Assert.Equal(100, tank.currentArmor);
		Assert.Equal(50, tank.currentShellCount);
		Assert.Equal(100f, tank.currentFuel);
		Assert.Equal(40f, tank.shellInfo.damage);
		Assert.Equal("FirePoint", tank.spawnPoint.name);
		Assert.True(tank.leftTrack && tank.rightTrack && tank.turretObj && tank.gunObj && tank.bodyObj && tank.leftTrackPaticle);
		// These two sphere radii set the detection ranges that the radar and item tests rely on.
		Assert.Equal(40f, tank.transform.Find("HawkEye").GetComponent<SphereCollider>().radius);
		Assert.Equal(10f, tank.transform.Find("Magnet").GetComponent<SphereCollider>().radius);
		Assert.Equal("Tank01", tank.flowTextObj.GetComponent<GUIText>().text);
		Assert.True(events.Has("OnHello"));
	}

	[Theory]
	[InlineData("Simple Demo")]
	[InlineData("Tutorial")]
	public void KeysDriveTurnAimAndFireThePlayersTank(string scene)
	{
		// Runs once per scene, so both example scenes must wire the player's tank to the same
		// keys.
		Game.Load(scene);
		AimProbe aim = (AimProbe)new GameObject("AimNew").AddComponent(typeof(AimProbe));
		Host.Run(3);
		TK_TankCtl tank = Array.Find(Game.All<TK_TankCtl>(), t => t.teamID == "Player");
		Vector3 start = tank.transform.position;
		Host.HoldKey(KeyCode.W, 30);
		Host.Run(30);
		// In both scenes, holding W moves the player's tank more than one unit toward lower z.
		Assert.True(tank.transform.position.z < start.z - 1);
		Host.Run(30);
		// Thirty frames after W is released, the tank has coasted to a full stop.
		Assert.Equal(0f, tank.currentVelocity);
		Vector3 body = tank.transform.forward, turret = tank.turretObj.transform.forward;
		Host.HoldKey(KeyCode.D, 20);
		Host.HoldKey(KeyCode.RightArrow, 20);
		Host.HoldKey(KeyCode.UpArrow, 100);
		Host.Run(100);
		// After twenty frames of D and RightArrow, the body has turned about 9.6 degrees and the
		// turret about 33.6 degrees in world space. Both are compared to one decimal place, and
		// the gun ends at its upper limit near 20.
		Assert.Equal(9.6f, Vector3.Angle(body, tank.transform.forward), 1);
		Assert.Equal(33.6f, Vector3.Angle(turret, tank.turretObj.transform.forward), 1);
		Assert.InRange(tank.gunCurRotation, 20f, 20.5f);
		Host.HoldKey(KeyCode.Space, 1);
		Host.Run(1);
		Assert.Contains(Game.All<TK_Ball>(), b => b.motherTankCtl == tank && b.transform == aim.bullet);
		Host.PressButton("Goto Menu");
		Host.Run(1);
		Assert.Equal("Menu", Application.loadedLevelName);
		// Host.exceptions counts engine exceptions over the whole run, including the change to the
		// menu scene.
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void FireWaitsForTheReloadRecoilsFlashesAndSendsAShellThatBurstsAtItsRange()
	{
		Game.Tanks();
		TK_TankCtl tank = Game.Spawn("Blue", Vector3.zero, 0, new Events());
		tank.tutor_reloadTime = 1;
		Host.Run(2);
		Vector3 rest = tank.transform.position;
		Assert.True(tank.Fire());
		// Fire moves lastFire three seconds past now, and the second Fire fails because that wait
		// is still running.
		Assert.Equal(Time.time + 3f, tank.lastFire, 3);
		Assert.False(tank.Fire());
		Host.Run(3);
		// Three frames after firing, the recoil has moved the body. Thirty frames later it is back
		// at rest.
		Assert.NotEqual(rest, tank.transform.position);
		Assert.True(Game.All<Light>()[0].intensity < 1f);
		Host.Run(30);
		Assert.Equal(rest, tank.transform.position);
		TK_Ball ball = Game.All<TK_Ball>()[0];
		Assert.True(Game.RunUntil(() => !ball, 220));
		GameObject burst = GameObject.Find("Explosion(Clone)");
		// The tank faces +z at yaw 0, so the shell bursts about 403.5 units ahead when its range
		// ends. The value is compared after rounding to a whole number.
		Assert.Equal(403.5f, burst.transform.position.z, 0);
		Assert.True(Game.RunUntil(() => !burst, 60));
	}

	[Fact]
	public void ShellsWearTheArmorDownToSmokeAndThenAWreckThatIsGoneEightSecondsLater()
	{
		Game.Tanks();
		Events events = new Events();
		TK_TankCtl shooter = Game.Spawn("Blue", Vector3.zero, 0, new Events());
		TK_TankCtl target = Game.Spawn("Red", new Vector3(0, 0, 20), 0, events);
		// A 0.1 s reload lets each shot after a ten-frame pause go out.
		shooter.reloadTime = 0.1f;
		Host.Run(2);
		shooter.Fire();
		Assert.True(Game.RunUntil(() => target.currentArmor < 100, 30));
		// The first shell takes 40, the damage seen after spawn. The three shots go 100 → 60 → 20
		// → 0, so armor stops at zero instead of going negative.
		Assert.Equal(60, target.currentArmor);
		Assert.True(events.Has("OnHit:Turret,Rear") && events.Has("OnDetectTank"));
		// Smoke is absent at 60 armor and appears only after the second hit brings armor to 20.
		Assert.False(target.damageSmokeObj);
		Host.Run(10);
		shooter.Fire();
		Assert.True(Game.RunUntil(() => target.currentArmor < 60, 30));
		Assert.True(target.damageSmokeObj);
		Host.Run(10);
		shooter.Fire();
		Assert.True(Game.RunUntil(() => target.destroyedFlag, 30));
		Assert.Equal(0, target.currentArmor);
		Assert.True(events.Has("OnBye"));
		Host.Run(1);
		Assert.NotNull(target.transform.Find("Tank01_damaged(Clone)"));
		Assert.Null(target.transform.Find("Tank01_Model_Track"));
		// The wreck is still present 396 frames after destruction is seen and gone by 406.
		Host.Run(395);
		Assert.True(target);
		Host.Run(10);
		Assert.False(target);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void SetMoveTargetDrivesToThePointAndReportsMoveDone()
	{
		Game.Tanks();
		Events events = new Events();
		TK_TankCtl tank = Game.Spawn("Blue", Vector3.zero, 0, events);
		Host.Run(2);
		tank.SetMoveTarget(new Vector3(15, 0, 25));
		// The tank may take up to 1500 frames and must stop within 2.5 units of the point.
		Assert.True(Game.RunUntil(() => events.Has("OnMoveDone"), 1500));
		Assert.InRange(Vector3.Distance(tank.transform.position, new Vector3(15, 0, 25)), 0f, 2.5f);
	}

	[Fact]
	public void AnAimedTankTurnsItsTurretOntoTheTargetAndFiresWhenTheMuzzleRayMeetsIt()
	{
		Game.Tanks();
		TK_TankCtl shooter = Game.Spawn("Blue", Vector3.zero, 0, new Events());
		TK_TankCtl target = Game.Spawn("Red", new Vector3(30, 0, 0), 0, new Events());
		Host.Run(2);
		shooter.aimTarget = target.transform;
		shooter.autoFireFlag = true;
		Assert.True(Game.RunUntil(() => target.currentArmor < 100, 600));
		// The target sits on +x, so the turret must end within 10 degrees of Vector3.right.
		Assert.InRange(Vector3.Angle(shooter.turretObj.transform.forward, Vector3.right), 0f, 10f);
	}

	[Fact]
	public void RadarSpheresReportTanksAndItemsToTheCallback()
	{
		Game.Tanks();
		Events events = new Events();
		TK_TankCtl tank = Game.Spawn("Blue", Vector3.zero, 0, events);
		// At (37, 0, 37) the other tank is about 52.3 units away, beyond the 40-unit HawkEye
		// radius. After the move to (30, 0, 0) it is 30 units away and inside that radius.
		TK_TankCtl other = Game.Spawn("Red", new Vector3(37, 0, 37), 0, new Events());
		// The item sits 8 units away, inside both the 10-unit Magnet radius and the HawkEye
		// radius.
		TK_ItemCtl item = (TK_ItemCtl)Game.Box("Gold", new Vector3(0, 0, 8), Vector3.one).AddComponent(typeof(TK_ItemCtl));
		item.target = tank.transform;
		Host.Run(4);
		Assert.False(events.Has("OnDetectTank"));
		other.transform.position = new Vector3(30, 0, 0);
		Host.Run(2);
		Assert.True(events.Has("OnDetectTank:Detect Tank"));
		Assert.True(events.Has("OnDetectItem:Detect Item"));
	}

	[Fact]
	public void AGoldItemSpinsFliesInWithinRangeAndHandsOverItsGold()
	{
		Game.Tanks();
		Events events = new Events();
		TK_TankCtl tank = Game.Spawn("Blue", Vector3.zero, 0, events);
		GameObject go = Game.Box("Gold", new Vector3(0, 0, 30), Vector3.one);
		TK_ItemCtl item = (TK_ItemCtl)go.AddComponent(typeof(TK_ItemCtl));
		item.gold = 5;
		item.target = tank.transform;
		item.distanceMin = 10;
		item.moveSpeed = 100;
		Host.Run(3);
		// At 30 units the item is outside distanceMin 10, so it keeps its place and only spins,
		// about 3 degrees in three frames.
		Assert.Equal(new Vector3(0, 0, 30), go.transform.position);
		Assert.Equal(3f, Vector3.Angle(Vector3.forward, go.transform.forward), 1);
		// Moving the item to 8 units puts it inside distanceMin. It flies in, destroys itself and
		// reports "gold;5".
		go.transform.position = new Vector3(0, 0, 8);
		Assert.True(Game.RunUntil(() => !go, 100));
		Assert.True(events.Has("OnGetItem:gold;5"));
	}

	[Fact]
	public void EnemyPatrolsSpawnMoveAimAtThePlayerAndFire()
	{
		Game.Load("Tutorial");
		// The reload set on EnemySpot0's RandomMove becomes tutor_reloadTime on the enemy whose
		// final target has x < 0.
		GameObject.Find("EnemySpot0").GetComponent<RandomMove>().reloadTime = 3;
		Host.Run(2);
		TK_TankCtl player = Array.Find(Game.All<TK_TankCtl>(), t => t.teamID == "Player");
		TK_TankCtl[] enemies = Array.FindAll(Game.All<TK_TankCtl>(), t => t.teamID == "Enemy");
		Assert.Equal(2, enemies.Length);
		// Enemies get a random tank type from TANK0 to TANK11 and a TKD_ManualDCtl as their
		// callback.
		Assert.Matches("^TANK([0-9]|1[01])$", enemies[0].tankInfoID);
		Assert.IsType<TKD_ManualDCtl>(enemies[0].CallBackFunction);
		Assert.InRange(enemies[0].finalMoveTarget.x, -30f, -10f);
		Assert.Equal(3, Array.Find(enemies, e => e.finalMoveTarget.x < 0).tutor_reloadTime);
		Assert.True(Game.RunUntil(() => player.currentArmor < 100, 1500));
		// A player hit within 1500 frames is not enough: at least one enemy must also have the
		// player as aimTarget.
		Assert.Contains(player.transform, Array.ConvertAll(enemies, e => e.aimTarget));
	}

	[Fact]
	public void ADummyTankCallsBackTrueOnTerrainAndFalseWhenItTouchesAnythingElse()
	{
		Game.Tanks();
		Game.Box("Wall", new Vector3(20, 1, 0), new Vector3(2, 2, 2));
		Events onTerrain = new Events(), onWall = new Events();
		foreach (Events events in new Events[] { onTerrain, onWall })
		{
			// The wall spans x 19..21. At x = 22 with width 3 the dummy spans 20.5..23.5, so it
			// overlaps the wall; the one at x = 0 touches only ground.
			GameObject dummy = Game.Box("Dummy", new Vector3(events == onWall ? 22 : 0, 1, 0), new Vector3(3, 2, 5));
			dummy.AddComponent(typeof(Rigidbody));
			((TK_DummyTankCtl)dummy.AddComponent(typeof(TK_DummyTankCtl))).callbackF = events;
		}
		Host.Run(5);
		// For a dummy, the first callback argument is a bool, so the logged event part reads True
		// or False.
		Assert.Equal("True", onTerrain.log[0].Split(':')[0]);
		Assert.Equal("False", onWall.log[0].Split(':')[0]);
		// Both dummies are removed after reporting.
		Assert.Null(GameObject.Find("Dummy"));
	}

	[Fact]
	public void TheNameLabelFollowsItsTankOnScreen()
	{
		Game.Tanks();
		TK_TankCtl tank = Game.Spawn("Blue", new Vector3(10, 0, 0), 0, new Events());
		Host.Run(3);
		tank.transform.position = new Vector3(-20, 0, 5);
		Host.Run(1);
		// The label is a GUIText, so its position is the tank's viewport point, not a world
		// position.
		Assert.Equal(Camera.main.WorldToViewportPoint(tank.transform.position), tank.flowTextObj.transform.position);
		tank.SetFlowText("Blue leader");
		Assert.Equal("Blue leader", tank.flowTextObj.GetComponent<GUIText>().text);
	}

	[Fact]
	public void DamageByPartScalesBySideForBodyAndTurretAndOnceForBothTracks()
	{
		// Each side and the track get a different factor, so each result reveals which factor was
		// used. For example, Body and Front gives 10 × 2 = 20.
		DamageByPartInfo d = new DamageByPartInfo { body_front = 2, body_left = 3, body_right = 4, body_rear = 5, turret_front = 6, turret_left = 7, turret_right = 8, turret_rear = 9, track = 10 };
		Assert.Equal(20f, d.CalcDamageByPart(10, TK_HIT_PART.Body, TK_HIT_REGION.Front));
		Assert.Equal(30f, d.CalcDamageByPart(10, TK_HIT_PART.Body, TK_HIT_REGION.Left));
		Assert.Equal(40f, d.CalcDamageByPart(10, TK_HIT_PART.Body, TK_HIT_REGION.Right));
		Assert.Equal(50f, d.CalcDamageByPart(10, TK_HIT_PART.Body, TK_HIT_REGION.Rear));
		Assert.Equal(60f, d.CalcDamageByPart(10, TK_HIT_PART.Turret, TK_HIT_REGION.Front));
		Assert.Equal(70f, d.CalcDamageByPart(10, TK_HIT_PART.Turret, TK_HIT_REGION.Left));
		Assert.Equal(80f, d.CalcDamageByPart(10, TK_HIT_PART.Turret, TK_HIT_REGION.Right));
		Assert.Equal(90f, d.CalcDamageByPart(10, TK_HIT_PART.Turret, TK_HIT_REGION.Rear));
		// Either track uses the single track factor whatever the region: 10 × 10 = 100.
		Assert.Equal(100f, d.CalcDamageByPart(10, TK_HIT_PART.LeftTrack, TK_HIT_REGION.Front));
		Assert.Equal(100f, d.CalcDamageByPart(10, TK_HIT_PART.RightTrack, TK_HIT_REGION.Unknown));
		// An Unknown region on body or turret, or an Unknown part, returns the base damage of 10
		// unscaled.
		Assert.Equal(10f, d.CalcDamageByPart(10, TK_HIT_PART.Body, TK_HIT_REGION.Unknown));
		Assert.Equal(10f, d.CalcDamageByPart(10, TK_HIT_PART.Unknown, TK_HIT_REGION.Front));
	}

	[Fact]
	public void AShellFindsThePartAndSideHitAndPassesItsOwnTankAndTheRadars()
	{
		Game.Tanks();
		Events events = new Events();
		TK_TankCtl shooter = Game.Spawn("Blue", new Vector3(0, 0, -30), 0, new Events());
		TK_TankCtl target = Game.Spawn("Red", new Vector3(0, 0, 20), 0, events);
		Host.Run(2);
		Func<TK_Ball> ball = () =>
		{
			// Each ball is placed 50 up and at z = frame × 10, so successive balls do not spawn on
			// top of each other. One frame runs before the component is read back.
			GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("TankKit Resource/Etc/Ball"), new Vector3(0, 50, Host.frame * 10), Quaternion.identity);
			((TK_Ball)go.GetComponent(typeof(TK_Ball))).motherTankCtl = shooter;
			Host.Run(1);
			return (TK_Ball)go.GetComponent(typeof(TK_Ball));
		};
		Func<TK_TankCtl, string, Vector3, TK_Ball> shoot = (hit, part, point) =>
		{
			TK_Ball shell = ball();
			Collider c = hit.transform.Find("Tank01_Model_Track/" + part).GetComponent<Collider>();
			// The hit is fed directly, not through physics, so the collider and contact point are
			// exact.
			shell.OnCollisionEnter(new Collision { gameObject = hit.gameObject, contacts = new ContactPoint[] { new ContactPoint { otherCollider = c, point = point } } });
			return shell;
		};
		// The target faces +z at z = 20. A point at x = -2.3 reads as Left, z = 22.5 ahead reads
		// as Front, and x = 1 on the turret reads as Right.
		shoot(target, "LeftTrack", new Vector3(-2.3f, 0.5f, 20));
		shoot(target, "Body", new Vector3(0, 1, 22.5f));
		shoot(target, "Turret", new Vector3(1, 1.9f, 20.2f));
		Assert.Equal(new string[] { "OnHit:LeftTrack,Left", "OnHit:Body,Front", "OnHit:Turret,Right" }, events.log.FindAll(l => l.StartsWith("OnHit")).ToArray());
		// A shell hitting its own mother tank leaves doneTrigger false.
		Assert.False(shoot(shooter, "Body", new Vector3(0, 1, -27.5f)).doneTrigger);
		TK_Ball passing = ball();
		// Entering the HawkEye and Magnet radar spheres does not set doneTrigger, and no shell
		// here damages the shooter.
		passing.OnTriggerEnter(target.transform.Find("HawkEye").GetComponent<Collider>());
		passing.OnTriggerEnter(target.transform.Find("Magnet").GetComponent<Collider>());
		Assert.False(passing.doneTrigger);
		Assert.Equal(100, shooter.currentArmor);
	}

	[Fact]
	public void ACollisionStopsTheTankAndTheNextGearRequestIsSwallowed()
	{
		Game.Tanks();
		Events events = new Events();
		TK_TankCtl tank = Game.Spawn("Blue", Vector3.zero, 0, events);
		// The BypassGuide rock just ahead does not set collisionFlag during the first frames.
		Add<BypassGuide>(Game.Box("Rock", new Vector3(0, 1, 2), Vector3.one));
		Host.Run(3);
		Assert.False(tank.collisionFlag);
		tank.SetGear(1);
		Host.Run(10);
		Game.Box("Wall", new Vector3(0, 1, tank.transform.position.z + 3), Vector3.one * 2);
		Assert.True(Game.RunUntil(() => tank.collisionFlag, 20));
		Assert.True(events.Has("OnCollision:Tank01 Hit by OnCollisionEnter with Wall"));
		Assert.Equal(0f, tank.currentVelocity);
		// The first gear request after a collision is dropped, leaving gear 0, and it clears
		// collisionFlag. The request after that, -1, is accepted.
		tank.SetGear(1);
		Assert.Equal(0, tank.gearStatus);
		Assert.False(tank.collisionFlag);
		tank.SetGear(-1);
		Assert.Equal(-1, tank.gearStatus);
		// A request of 2 leaves the gear at -1.
		tank.SetGear(2);
		Assert.Equal(-1, tank.gearStatus);
	}

	/// <summary>
	/// Casts the result of the Type-based AddComponent overload to the requested component type.
	/// </summary>
	static T Add<T>(GameObject go) where T : Component
	{
		return (T)go.AddComponent(typeof(T));
	}

	[Fact]
	public void TheReloadWaitCountsDownAndTheCoastingDistanceSumsTheSlowingSteps()
	{
		Game.Tanks();
		TK_TankCtl tank = Game.Spawn("Blue", Vector3.zero, 0, new Events());
		Host.Run(2);
		tank.lastFire = Time.time + 1.5f;
		// GetReloadTime returns the time left until lastFire, and returns 0 once that time has
		// passed.
		Assert.Equal(1.5f, tank.GetReloadTime(), 3);
		tank.lastFire = Time.time - 1f;
		Assert.Equal(0f, tank.GetReloadTime());
		tank.currentVelocity = 2;
		tank.acceleration = 10;
		// Velocity 2 with acceleration 10 gives 0.22 whether moving forward or backward, so only
		// the speed's size counts.
		Assert.Equal(0.22f, tank.CalcSlidingDistance(), 3);
		tank.currentVelocity = -2;
		Assert.Equal(0.22f, tank.CalcSlidingDistance(), 3);
	}

	[Fact]
	public void ATankBacksOntoAPointCloseBehindAndReportsWhenItRunsOutOfFuelInEitherGear()
	{
		Game.Tanks();
		Events events = new Events();
		TK_TankCtl tank = Game.Spawn("Blue", Vector3.zero, 0, events);
		Host.Run(2);
		// The point is 8 units straight behind, so the tank backs onto it and still faces +z
		// within 10 degrees.
		tank.SetMoveTarget(new Vector3(0, 0, -8));
		Assert.True(Game.RunUntil(() => events.Has("OnMoveDone"), 600));
		Assert.InRange(tank.transform.position.z, -10f, -6f);
		Assert.InRange(Vector3.Angle(Vector3.forward, tank.transform.forward), 0f, 10f);
		tank.currentFuel = 0.2f;
		tank.SetMoveTarget(new Vector3(0.5f, 0, -16));
		// With 0.2 fuel the tank runs dry within 30 frames. Fuel ends at exactly 0 and moveFlag is
		// cleared.
		Assert.True(Game.RunUntil(() => events.Has("OnOutOfGas"), 30));
		Assert.Equal(0f, tank.currentFuel);
		Assert.False(tank.moveFlag);
		// The log is cleared so that the next OnOutOfGas check can only come from the forward
		// drive toward z = 20.
		events.log.Clear();
		tank.currentFuel = 0.2f;
		tank.SetMoveTarget(new Vector3(0.5f, 0, 20));
		Assert.True(Game.RunUntil(() => events.Has("OnOutOfGas"), 30));
	}

	[Fact]
	public void ATankFollowsTheWaypointRouteRoundAWallAndDrivesRoundABypassObstacle()
	{
		Game.Tanks();
		// The wall covers x -20..20 at z = 20, blocking the straight line to (-30, 0, 45). The two
		// waypoints at x = -30 lead around its west end.
		Game.Box("Wall", new Vector3(0, 2, 20), new Vector3(40, 4, 2));
		Add<BypassGuide>(Game.Box("Rock", new Vector3(45, 2, 20), new Vector3(6, 4, 6)));
		WG_Manager manager = Add<WG_Manager>(new GameObject("WaypointGuideManager"));
		// The mask leaves out layer 2, Unity's Ignore Raycast layer.
		manager.mask = ~(1 << 2);
		manager.agentWidth = 6;
		manager.waypointArray = new GameObject[] { manager.SpawnWaypoint(new Vector3(-30, 0, 10)), manager.SpawnWaypoint(new Vector3(-30, 0, 30)) };
		manager.pathArray = new WPG_Path[] { new WPG_Path { name = "WP #0_WP #1", nodeArray = manager.waypointArray } };
		Events events = new Events(), other = new Events();
		TK_TankCtl tank = Game.Spawn("Blue", Vector3.zero, 0, events);
		TK_TankCtl bypassing = Game.Spawn("Red", new Vector3(60, 0, 0), 0, other);
		Host.Run(2);
		// With no waypoint manager, this tank can pass the rock at x 42..48 only by following the
		// rock's BypassGuide.
		bypassing.waypointGuideManagerCtl = null;
		tank.SetMoveTarget(new Vector3(-30, 0, 45));
		bypassing.SetMoveTarget(new Vector3(30, 0, 40));
		float west = 0;
		Assert.True(Game.RunUntil(() => { west = Mathf.Max(west, -tank.transform.position.x); return events.Has("OnMoveDone") && other.Has("OnMoveDone"); }, 4000));
		// A farthest westward reach of about 30 shows the tank went out to the waypoints at x =
		// -30.
		Assert.InRange(west, 28f, 32f);
		Assert.InRange(Vector3.Distance(tank.transform.position, new Vector3(-30, 0, 45)), 0f, 2.5f);
		Assert.Equal(bypassing.lastBypassGuideCtl, GameObject.Find("Rock").GetComponent<BypassGuide>());
		Assert.InRange(Vector3.Distance(bypassing.transform.position, new Vector3(30, 0, 40)), 0f, 2.5f);
		Assert.False(events.Has("OnCollision") || other.Has("OnCollision"));
		manager.agentHeight = 4;
		manager.SpawnWaypoint(new Vector3(0, 0, 16));
		// With a 4-unit agent height and a waypoint at z = 16, the straight run from z = 10 to z =
		// 30 through the wall is reported as not passable.
		Assert.False(tank.CanIGoThere(new Vector3(0, 0, 10), new Vector3(0, 0, 30), 0.1f));
	}

	[Fact]
	public void WithTheNavMeshOnATankHeadsAlongTheNavPath()
	{
		Game.Tanks();
		TK_TankCtl tank = Game.Spawn("Blue", Vector3.zero, 0, new Events());
		Host.Run(2);
		tank.navMeshOn = true;
		tank.SetMoveTarget(new Vector3(5, 0, 30));
		// With the nav mesh on, the path holds the start and the target, and pathIdx 1 points at
		// the target as the next node.
		Assert.Equal(new Vector3[] { Vector3.zero, new Vector3(5, 0, 30) }, tank.pathArray);
		Assert.Equal(1, tank.pathIdx);
	}

	[Fact]
	public void AimGunRaisesTheGunToAHighPointWithinItsLimit()
	{
		Game.Tanks();
		TK_TankCtl tank = Game.Spawn("Blue", Vector3.zero, 0, new Events());
		Host.Run(2);
		// Each AimGun call moves the gun one step. After many calls it rests at its upper limit
		// near 20, and on the way down near -10.
		for (int i = 0; i < 100; i++) tank.AimGun(new Vector3(0, 40, 40));
		Assert.InRange(tank.gunCurRotation, 20f, 20.5f);
		Assert.Equal(new Vector3(0, 40, 40), tank.lastAimPos);
		for (int i = 0; i < 200; i++) tank.AimGun(new Vector3(0, -40, 40));
		Assert.InRange(tank.gunCurRotation, -10.5f, -10f);
	}

	[Fact]
	public void ResetClearsTheUpgradesOnTheFirstLaunchOnlyAndUpgradeInfoKeepsValuesInPlayerPrefs()
	{
		Game.Load("Menu");
		// On the first launch, Reset writes GOLD = 500 and default upgrade strings with LOCK=1 and
		// GOLD=100.
		Add<Reset>(new GameObject("Reset")).gold = 500;
		Host.Run(1);
		Assert.Equal(500, PlayerPrefs.GetInt("GOLD"));
		Assert.Equal("LOCK=1;MAGNET=0;ARMOR=0;RELOAD=0;GREASE=0;ENGINE=0;HAWKEYE=0;SHELL=0;GOLD=100;FUEL=0", PlayerPrefs.GetString("TankKitUserUpgradeInfo_TANK16"));
		// The second Reset leaves GOLD at 7, showing the clearing happens only once.
		PlayerPrefs.SetInt("GOLD", 7);
		Add<Reset>(new GameObject("Reset")).gold = 500;
		Host.Run(1);
		UserUpgradeInfo info = new UserUpgradeInfo { id = "TANK3" };
		info.LoadUpgradeInfo();
		// GOLD comes from the shared PlayerPrefs integer, not from the tank's own string.
		Assert.Equal(7, info.GetUpgradeValByKey("GOLD"));
		Assert.Equal(1, info.GetUpgradeValByKey("LOCK"));
		info.SetUpgradeValByKey("ARMOR", 2);
		UserUpgradeInfo again = new UserUpgradeInfo { id = "TANK3" };
		again.LoadUpgradeInfo();
		Assert.Equal(2, again.GetUpgradeValByKey("ARMOR"));
		// A key that was never stored reads as 0.
		Assert.Equal(0, again.GetUpgradeValByKey("NITRO"));
	}

	[Fact]
	public void UpgradeInfoSavesKeyValuePairsAndTakesGoldFromItsOwnKey()
	{
		// The entries "A=1=2" and "B" do not form single key=value pairs and are dropped, leaving
		// two entries. The 9 stored under GOLD is replaced by the GOLD integer, 4.
		PlayerPrefs.SetString("TankKitUserUpgradeInfo_X", "SHELL=3;GOLD=9;A=1=2;B");
		PlayerPrefs.SetInt("GOLD", 4);
		UserUpgradeInfo info = new UserUpgradeInfo { id = "X" };
		info.LoadUpgradeInfo();
		Assert.Equal(new object[] { 3, 4 }, new object[] { info.GetUpgradeValByKey("SHELL"), info.GetUpgradeValByKey("GOLD") });
		Assert.Equal(2, info.upgradeInfoTable.Count);
		info.upgradeInfoTable.Remove("SHELL");
		info.SetUpgradeValByKey("GOLD", 12);
		// Saving writes only the entries still in the table, and also updates the GOLD integer.
		Assert.Equal("GOLD=12", PlayerPrefs.GetString("TankKitUserUpgradeInfo_X"));
		Assert.Equal(12, PlayerPrefs.GetInt("GOLD"));
		info.upgradeInfoTable.Clear();
		Assert.Throws<NullReferenceException>(() => info.SetUpgradeValByKey("ARMOR", 1));
	}

	[Fact]
	public void CopyToCopiesTheStatsButNotTheCounters()
	{
		TankInfo from = new TankInfo { id = "T9", prefabName = "Tank09", maxArmor = 300, reloadTime = 1.5f, bodyCenter = Vector3.up, bodyHeight = 0.7f, hitCount = 5, reSupplyCount = 6 };
		// After CopyTo, the target keeps its own hitCount 1 and reSupplyCount 2, while every
		// listed stat comes from the source.
		TankInfo to = new TankInfo { hitCount = 1, reSupplyCount = 2 };
		from.CopyTo(to);
		Assert.Equal(new object[] { "T9", "Tank09", 300, 1.5f, Vector3.up, 0.7f, 1, 2 }, new object[] { to.id, to.prefabName, to.maxArmor, to.reloadTime, to.bodyCenter, to.bodyHeight, to.hitCount, to.reSupplyCount });
	}
}

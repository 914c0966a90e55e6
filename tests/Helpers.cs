using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Records the events that a tank reports, as "event:message".</summary>
class Events : Boo.Lang.ICallable
{
	public List<string> log = new List<string>();

	public object Call(object[] args)
	{
		log.Add(args[0] + ":" + args[args.Length - 1]);
		return null;
	}

	public bool Has(string text) { return log.Exists(l => l.StartsWith(text)); }
}

static class Game
{
	/// <summary>Loads an example scene on a fresh engine, as the example's start does.</summary>
	public static void Load(string scene)
	{
		Host.sceneBuilder = Scenes.Build;
		Host.Start(scene, 7);
	}

	/// <summary>The tank scene without the player's demo controller.</summary>
	public static TK_Manager Tanks()
	{
		Load("Simple Demo");
		UnityEngine.Object.DestroyImmediate(GameObject.Find("DemoCtl"));
		return GameObject.Find("TankKitManager").GetComponent<TK_Manager>();
	}

	public static TK_TankCtl Spawn(string team, Vector3 pos, float yaw, Events events)
	{
		TK_TankCtl tank = GameObject.Find("TankKitManager").GetComponent<TK_Manager>().SpawnTank(team + "Tank", team, "TANK1", pos, Quaternion.Euler(0, yaw, 0));
		tank.CallBackFunction = events;
		return tank;
	}

	public static T[] All<T>() where T : UnityEngine.Object
	{
		return (T[])UnityEngine.Object.FindObjectsOfType(typeof(T));
	}

	public static GameObject Box(string name, Vector3 pos, Vector3 size)
	{
		GameObject go = GameObject.CreatePrimitive(PrimitiveType.Cube);
		go.name = name;
		go.transform.position = pos;
		go.transform.localScale = size;
		return go;
	}

	/// <summary>Runs frames until done holds, at most max; true when it held.</summary>
	public static bool RunUntil(Func<bool> done, int max)
	{
		for (int i = 0; i < max && !done(); i++) Host.Frame();
		return done();
	}
}

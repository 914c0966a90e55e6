/*
 * xUnit tests that load a scene with Game.Load, drive it with Host.Run, clicks, scroll and button
 * presses, and then check what the guide and waypoint scripts produced: language-text lookup, the
 * Dijkstra graph, bypass-guide pin rings and detours, agent movement, menu loading and the
 * waypoint manager's path table. The helpers turn script results into values that Assert.Equal can
 * compare. Console captures everything written through System.Console while an action runs, which
 * is where the Debug stub sends its messages. Vector3 comparisons in these asserts use the stub's
 * equality, which allows a difference of up to 1e-5.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

public class GuideTests
{
	/// <summary>
	/// Copies a UnityScript Array into an object[] so that Assert.Equal compares the routes element
	/// by element.
	/// </summary>
	static object[] Items(UnityScript.Lang.Array array)
	{
		object[] items = new object[array.length];
		for (int i = 0; i < items.Length; i++) items[i] = array[i];
		return items;
	}

	/// <summary>
	/// World position of the guide's pin at index idx; every pin expected below is built from
	/// positions read this way.
	/// </summary>
	static Vector3 Pin(BypassGuide guide, int idx)
	{
		return guide.guidePinArray[idx].transform.position;
	}

	/// <summary>
	/// Named Console, so the body must spell out System.Console to reach the real one.
	/// </summary>
	static string Console(Action act)
	{
		TextWriter was = System.Console.Out;
		StringWriter text = new StringWriter();
		System.Console.SetOut(text);
		// The old writer is restored in finally, so a throwing action does not leave later tests
		// writing into this StringWriter.
		try { act(); } finally { System.Console.SetOut(was); }
		return text.ToString();
	}

	[Fact]
	public void TheLanguageTextGivesTheCurrentScenesStringsAndTheGlobalOnes()
	{
		// Menu is the loaded scene, so only the section whose name line reads Menu counts as
		// local; the later Other section, with its own start, must not override it.
		Game.Load("Menu");
		IP_i18nUtil text = new IP_i18nUtil(":GLOBAL\nfont = Arial\n:UI\ntitle:Tank Kit\n:SCENE\nname = Menu\n:UI\nstart:Start\fgame\n:SCENE\nname=Other\n:INCODE\nstart:Go");
		// The stored value holds a form feed between the words, and the lookup is expected to give
		// a newline there.
		Assert.Equal("Start\ngame", text.GetLocalString("start"));
		Assert.Equal("Tank Kit", text.GetGlobalString("title"));
		// title exists only in the GLOBAL section, so the local lookup is expected to give the
		// empty string and not fall back.
		Assert.Equal("", text.GetLocalString("title"));
	}

	[Fact]
	public void TheLanguageTextTrimsOnlyEqualsLinesAndSkipsBadLinesAndSections()
	{
		// The text is expected to yield just two keys. The orphan line before any section, the
		// broken lines without a colon, the NOTES section and the blank lines are all dropped. The
		// scene name loses its spaces, while the title key and its value keep theirs.
		IP_i18nUtil text = new IP_i18nUtil("orphan:line\n: SCENE \n name = Garage \nbroken\n:UI\n title : Ready \nno colon here\n:NOTES\nx:y\n:INCODE\n\n  \nbye:See you");
		// Hashtable order is unspecified, so the keys are copied out and sorted with an ordinal
		// comparer before they are compared.
		string[] keys = new ArrayList(text.hashtable.Keys).ToArray(typeof(string)) as string[];
		Array.Sort(keys, StringComparer.Ordinal);
		Assert.Equal(new string[] { "Garage_ title ", "Garage_bye" }, keys);
		Assert.Equal(" Ready ", text.hashtable["Garage_ title "]);
	}

	[Fact]
	public void DijkstraGraphReturnsTheCheapestRoute()
	{
		DijkstraGraph graph = new DijkstraGraph();
		// Going A, B, C costs 1 + 1 = 2, which beats the direct A to C edge at 5, so the expected
		// route runs through B.
		graph.AddPathInfo("A", "B", 1, false);
		graph.AddPathInfo("B", "C", 1, false);
		graph.AddPathInfo("A", "C", 5, false);
		graph.AddPathInfo("C", "D", 1, true);
		Assert.Equal(new object[] { "A", "B", "C", "D" }, Items(graph.GetPath("A", "D")));
		// The reverse route C, B, A shows that edges added with false can be walked from either
		// end.
		Assert.Equal(new object[] { "C", "B", "A" }, Items(graph.GetPath("C", "A")));
	}

	[Fact]
	public void DijkstraGraphGivesJustTheEndsWithoutAPathAndKeepsTheLastCostOfARepeatedEdge()
	{
		DijkstraGraph graph = new DijkstraGraph();
		// With true, A to B is expected to be usable only from A, so B to A below has to detour:
		// B, C (cost 9), then C, A.
		graph.AddPathInfo("A", "B", 1, true);
		graph.AddPathInfo("B", "C", 9, false);
		graph.AddPathInfo("A", "C", 1, false);
		// The second cost replaces the first, so A to C now costs 20 and the route A, B, C (1 + 9
		// = 10) wins.
		graph.AddPathInfo("A", "C", 20, false);
		graph.AddPathInfo("Z", "Y", 1, true);
		Assert.Equal(new object[] { "B", "C", "A" }, Items(graph.GetPath("B", "A")));
		Assert.Equal(new object[] { "A", "B", "C" }, Items(graph.GetPath("A", "C")));
		// Z is reachable only through its one-way edge from Z, and Q is not in the graph at all;
		// both are expected to give just the two ends.
		Assert.Equal(new object[] { "A", "Z" }, Items(graph.GetPath("A", "Z")));
		Assert.Equal(new object[] { "A", "Q" }, Items(graph.GetPath("A", "Q")));
	}

	[Fact]
	public void ABypassGuideRingsItsObstacleWithPinsWarnsOfBlockedPinsAndGivesTheDetour()
	{
		Game.Load("Bypass Demo");
		// A 4-unit box at z = 40, guided by six pins, is added on top of the scene's own obstacle.
		GameObject ring = Game.Box("Ring", new Vector3(0, 2, 40), new Vector3(4, 4, 4));
		((BypassGuide)ring.AddComponent(typeof(BypassGuide))).numberOfGuidePin = 6;
		// The blocker spans x 6 to 10, y 0 to 2 and z −0.5 to 0.5. It therefore cuts the segment
		// from pin 0 at (8, 0.5, 8) to pin 1 at (8, 0.5, −8), which the logged warning is expected
		// to report.
		Game.Box("Blocker", new Vector3(8, 1, 0), new Vector3(4, 2, 1));
		string log = Console(() => Host.Run(1));
		Assert.Contains("In Obstacle, GP #0 can't see GP #1", log);
		BypassGuide guide = GameObject.Find("Obstacle").GetComponent<BypassGuide>();
		Assert.Equal(new Vector3[] { new Vector3(8, 0.5f, 8), new Vector3(8, 0.5f, -8), new Vector3(-8, 0.5f, -8), new Vector3(-8, 0.5f, 8) }, Array.ConvertAll(guide.guidePinArray, p => p.transform.position));
		BypassGuide six = ring.GetComponent<BypassGuide>();
		Assert.Equal(6, six.guidePinArray.Length);
		// All six pins are expected at one distance, to three decimal places, from the box centre
		// dropped to y 0.5.
		for (int i = 0; i < 6; i++) Assert.Equal(Vector3.Distance(Pin(six, 0), new Vector3(0, 0.5f, 40)), Vector3.Distance(Pin(six, i), new Vector3(0, 0.5f, 40)), 3);
		// Six pins split 360° into 60° steps, so pin 1 is pin 0 turned 60° about the vertical axis
		// through (0, 0, 40).
		Assert.Equal(Pin(six, 1), Quaternion.AngleAxis(60, Vector3.up) * (Pin(six, 0) - new Vector3(0, 0, 40)) + new Vector3(0, 0, 40));
		Vector3 from = new Vector3(-2, 1, -20), to = new Vector3(-1, 1, 20);
		// Both ends lie at negative x, and the detour is expected to take the west pins: pin 2 at
		// (−8, −8) first, then pin 3 at (−8, 8).
		Assert.Equal(Pin(guide, 2), guide.GetBypassPoint(from, to));
		Assert.Equal(new Vector3[] { from, Pin(guide, 2), Pin(guide, 3), to }, guide.GetBypassPath(from, to));
		// The gizmo calls have no assert: the test needs only that they run without throwing.
		guide.OnDrawGizmosSelected();
		guide.guidePinArray[0].GetComponent<BypassGuidePinCtl>().OnDrawGizmos();
		guide.guidePinArray[0].GetComponent<BypassGuidePinCtl>().OnDrawGizmosSelected();
	}

	[Fact]
	public void TheBypassRingIsWalkedTheShorterWayAndNotAtAllWhenBothEndsShareAPin()
	{
		Game.Load("Bypass Demo");
		Host.Run(1);
		BypassGuide guide = GameObject.Find("Obstacle").GetComponent<BypassGuide>();
		Vector3 east = new Vector3(20, 1, 2), west = new Vector3(-20, 1, 1);
		// Both ends lie at positive z, so the shorter way round is the north edge, pins 0 (8, 8)
		// and 3 (−8, 8), walked in the order of travel.
		Assert.Equal(new Vector3[] { east, Pin(guide, 0), Pin(guide, 3), west }, guide.GetBypassPath(east, west));
		Assert.Equal(new Vector3[] { west, Pin(guide, 3), Pin(guide, 0), east }, guide.GetBypassPath(west, east));
		Assert.Equal(Pin(guide, 0), guide.GetBypassPoint(east, west));
		// Both points are nearest to pin 0 at (8, 8), so no ring walk is expected: the path is
		// just the two ends, and the bypass point is the target itself.
		Vector3 corner = new Vector3(12, 1, 12), beside = new Vector3(9, 1, 14);
		Assert.Equal(new Vector3[] { corner, beside }, guide.GetBypassPath(corner, beside));
		Assert.Equal(beside, guide.GetBypassPoint(corner, beside));
	}

	[Fact]
	public void AClickedAgentWalksRoundTheGuidedObstacleToThePoint()
	{
		Game.Load("Bypass Demo");
		Host.Run(1);
		// Button 1 is expected to place an agent, named Agent(Clone), near (0, 2, −20); button 0
		// then sends it toward (0, 1, 20), on the far side of the obstacle.
		Host.Click(1, 512, 162);
		Host.Run(2);
		GameObject agent = GameObject.Find("Agent(Clone)");
		Assert.InRange(Vector3.Distance(new Vector3(0, 2, -20), agent.transform.position), 0f, 0.2f);
		Host.Click(0, 512, 606);
		float side = 0;
		// side keeps the largest |x| seen on the way. A value near 8 shows that the agent went
		// past the pins, which stand at x = ±8.
		Assert.True(Game.RunUntil(() => { side = Mathf.Max(side, Mathf.Abs(agent.transform.position.x)); return Vector3.Distance(agent.transform.position, new Vector3(0, 1, 20)) < 2; }, 600));
		Assert.InRange(side, 7.5f, 8.5f);
	}

	[Fact]
	public void AnAgentStopsBeforeAnUnguidedWallAndWandersWhenRandomWalkIsOn()
	{
		Game.Load("Bypass Demo");
		Host.Run(1);
		Host.Click(1, 955, 384);
		Host.Run(2);
		GameObject agent = GameObject.Find("Agent(Clone)");
		Host.Click(0, 710, 384);
		// With no guide on the wall, the agent is expected to stop short of it, between x 26 and
		// 28, and stay there after 300 frames.
		Host.Run(300);
		Assert.InRange(agent.transform.position.x, 26f, 28f);
		agent.GetComponent<BG_AgentCtl>().randomWalk = true;
		// stopped holds the spot the agent is moved to; with randomWalk on, it is expected to
		// wander more than 5 units from there within 1000 frames.
		Vector3 stopped = agent.transform.position = new Vector3(-30, 1, -25);
		Assert.True(Game.RunUntil(() => Vector3.Distance(agent.transform.position, stopped) > 5, 1000));
	}

	[Fact]
	public void MenuButtonsLoadTheDemosAndTheToggleShowsWaypointsAndThePathLine()
	{
		Game.Load("Menu");
		// The labels must match the scene's button text exactly, spelling included, because the
		// GUI stub reports a press only when the text is the same. One label leads to a scene of
		// another name.
		foreach (string[] button in new string[][] { new[] { "Grid Type Demo", "Grid Type Demo" }, new[] { "Manual Type Dirve", "Manual Type Demo" }, new[] { "Basic Setup", "Basic Setup" } })
		{
			Host.PressButton(button[0]);
			Host.Run(2);
			Assert.Equal(button[1], Application.loadedLevelName);
			// The loop stops at Basic Setup, so that scene stays loaded for the waypoint checks
			// below.
			if (button[1] == "Basic Setup") break;
			Host.PressButton("Menu");
			Host.Run(1);
			Assert.Equal("Menu", Application.loadedLevelName);
		}
		Renderer waypoint = GameObject.Find("WP #1").GetComponent<Renderer>();
		LineRenderer line = GameObject.Find("Agent").GetComponent<LineRenderer>();
		Assert.False(waypoint.enabled);
		Host.Click(0, 512, 650);
		Host.Run(2);
		// With path info hidden, the agent's line is expected to get no points.
		Assert.Equal(0, line.positionCount);
		Host.PressButton("Toogle Waypoint & Path Info");
		Host.Run(2);
		Assert.True(waypoint.enabled);
		// Five points fit a route of start, the scene's three waypoints and the end, like the
		// five-entry route in the GetPath test.
		Assert.Equal(5, line.positionCount);
		Host.PressButton("Toogle Waypoint & Path Info");
		Host.Run(2);
		Assert.False(waypoint.enabled);
	}

	[Fact]
	public void AWaypointAgentTakesTheRouteRoundTheWallAndTheCameraFollowsIt()
	{
		Game.Load("Basic Setup");
		Host.Run(2);
		GameObject agent = GameObject.Find("Agent");
		Host.Click(0, 512, 650);
		float west = 50;
		// west keeps the smallest x reached; staying between 7 and 14 shows that the agent went
		// round by the waypoints at x = 8 and did not cut straight to (50, 1, 70).
		Assert.True(Game.RunUntil(() => { west = Math.Min(west, agent.transform.position.x); return Vector3.Distance(agent.transform.position, new Vector3(50, 1, 70)) < 0.3f; }, 1500));
		Assert.InRange(west, 7f, 14f);
		// The camera is expected to hover 99 units above the agent. With the agent at y 1 that is
		// y 100, so one scroll step down gives 101.
		Assert.InRange(Vector3.Distance(agent.transform.position, Camera.main.transform.position - new Vector3(0, 99, 0)), 0f, 0.3f);
		Host.Scroll(-1);
		Host.Run(1);
		Assert.Equal(101f, Camera.main.transform.position.y);
		Host.Run(50);
		Assert.InRange(Vector3.Distance(agent.transform.position, new Vector3(50, 1, 70)), 0f, 0.3f);
	}

	[Fact]
	public void WaypointToolsSpawnOnTheGridLinkWaypointsThatSeeEachOtherAndRenameThem()
	{
		Game.Load("Grid Type Demo");
		Host.Run(1);
		WG_Manager manager = GameObject.Find("WaypointGuideManager").GetComponent<WG_Manager>();
		// Index (1, 2) giving (25, 0, 50) shows 25-unit grid cells; index (2, 4) is then (50, 0,
		// 100).
		Assert.Equal(new Vector3(25, 0, 50), manager.GetPositionByGridIdx(1, 2));
		GameObject added = manager.SpawnWaypoint(manager.GetPositionByGridIdx(2, 4));
		Assert.Equal("WP #3", added.name);
		// The spawned waypoint is expected at y 0.5, named after the three that exist (WP #0 to
		// #2), as a hidden trigger capsule.
		Assert.Equal(new Vector3(50, 0.5f, 100), added.transform.position);
		Assert.True(added.GetComponent<CapsuleCollider>().isTrigger && !added.GetComponent<Renderer>().enabled);
		manager.SearchNeighbors();
		WG_Waypoint middle = GameObject.Find("WP #1").GetComponent<WG_Waypoint>();
		// WP #1 is expected to see WP #2 and WP #0, in that order; the new waypoint at (50, 0.5,
		// 100) is expected to see none.
		Assert.Equal(new GameObject[] { GameObject.Find("WP #2"), GameObject.Find("WP #0") }, middle.neighborArray);
		Assert.Empty(added.GetComponent<WG_Waypoint>().neighborArray);
		added.name = "Extra";
		manager.renderWaypoint = true;
		// Renaming is expected to restore WP #3 and, because renderWaypoint is now set, to show
		// its renderer.
		manager.ArrangeNames();
		Assert.Equal("WP #3", added.name);
		Assert.True(added.GetComponent<Renderer>().enabled);
		middle.RemoveNeighbor(GameObject.Find("WP #2"));
		middle.AddNeighbor(added);
		// Removing WP #2 and then adding the new one leaves WP #0 first, with the new link
		// appended at the end.
		Assert.Equal(new GameObject[] { GameObject.Find("WP #0"), added }, middle.neighborArray);
	}

	[Fact]
	public void AWaypointLinksAnotherOnceAndNeverItself()
	{
		Game.Load("Basic Setup");
		WG_Waypoint waypoint = GameObject.Find("WP #0").GetComponent<WG_Waypoint>();
		GameObject other = GameObject.Find("WP #1");
		// A null array is expected to be treated as empty by RemoveNeighbor and to come back as an
		// empty array.
		waypoint.neighborArray = null;
		waypoint.RemoveNeighbor(other);
		Assert.Empty(waypoint.neighborArray);
		waypoint.AddNeighbor(other);
		waypoint.AddNeighbor(other);
		// A second add of the same waypoint and an add of the waypoint itself are both expected to
		// change nothing.
		waypoint.AddNeighbor(waypoint.gameObject);
		Assert.Equal(new GameObject[] { other }, waypoint.neighborArray);
		waypoint.neighborArray = new GameObject[] { other, other };
		// Both copies of the duplicate are expected to go in one call.
		waypoint.RemoveNeighbor(other);
		Assert.Empty(waypoint.neighborArray);
	}

	[Fact]
	public void GetPathWalksAReversedTableRouteBackwardAndGoesThroughASharedNearestWaypoint()
	{
		Game.Load("Basic Setup");
		Host.Run(1);
		WG_Manager manager = GameObject.Find("WaypointGuideManager").GetComponent<WG_Manager>();
		Vector3 north = new Vector3(50, 1, 70), south = new Vector3(50, 1, 30), wp0 = new Vector3(8, 0.5f, 35), wp1 = new Vector3(8, 0.5f, 50), wp2 = new Vector3(8, 0.5f, 65);
		ArrayList path = new ArrayList();
		Assert.True(manager.GetPath(north, south, path));
		// The waypoints stand at x = 8 and z 35, 50 and 65. Going north to south is expected to
		// use the stored route backwards: wp2, wp1, wp0.
		Assert.Equal(new object[] { north, wp2, wp1, wp0, south }, path.ToArray());
		// Both ends are nearest to wp1, so the route is expected to hold that single waypoint
		// between them.
		Assert.True(manager.GetPath(new Vector3(4, 1, 49), new Vector3(12, 1, 51), path));
		Assert.Equal(new object[] { new Vector3(4, 1, 49), wp1, new Vector3(12, 1, 51) }, path.ToArray());
		// Dropping the WP #1 to WP #2 entry is expected to make paths that need it fail.
		manager.pathTable.Remove("WP #1_WP #2");
		Assert.False(manager.GetPath(new Vector3(8, 1, 48), north, path));
		// With bidirectionalOnly off, north to south is expected to fail: the reversed use of the
		// stored route is no longer allowed.
		manager.bidirectionalOnly = false;
		Assert.False(manager.GetPath(north, south, path));
		Assert.False(manager.GetPath(new Vector3(50, -10, 50), north, path));
		// A start 10 units below the ground is expected to fail and to leave the path holding just
		// its two ends.
		Assert.Equal(new object[] { new Vector3(50, -10, 50), north }, path.ToArray());
		Vector3[] route = { south, wp0, wp1, wp2, north };
		// For the route south, wp0, wp1, wp2, north, the expected index is 2 from south and 4 from
		// wp2, starting at index 1. From (50, 1, 45), starting at index 3, the result is expected
		// to stay 3.
		Assert.Equal(2, manager.CheckShortCut(south, route, 1));
		Assert.Equal(4, manager.CheckShortCut(wp2, route, 1));
		Assert.Equal(3, manager.CheckShortCut(new Vector3(50, 1, 45), route, 3));
		manager.agentHeight = 4;
		// The new waypoint at (30, 0, 46) stands on the straight line between the two points at x
		// = 30, which is then expected not to be passable.
		manager.SpawnWaypoint(new Vector3(30, 0, 46));
		Assert.False(manager.CanIGoThere(new Vector3(30, 1, 40), new Vector3(30, 1, 60), 0.1f));
	}
}

/*
 * Holds the data agents use to move: hand-authored waypoint routes keyed by waypoint names, a list
 * of waypoints, and a raycast test for whether a straight move is clear. Awake builds pathTable
 * from pathArray. GetPath maps both ends to their nearest reachable waypoints, then expands the
 * stored route between them, reversed when only the opposite key exists. CanIGoThere aims the one
 * shared compass transform at each target, so Awake must run before it. DijkstraGraph is a
 * standalone shortest-path helper over named vertices and string-keyed edge costs.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class WPG_Path {
	public string name;
	public GameObject[] nodeArray;
}

[System.Serializable]
public class DijkstraGraph {
	/// <summary>
	/// nameTable maps each vertex name to an index in order of first use; vertexTable maps
	/// "fromIdx_toIdx" strings to edge costs.
	/// </summary>
	public Hashtable nameTable;
	public Hashtable vertexTable;
	
	private float[,] weightArray;
	private float[] distance;
	/// <summary>
	/// Predecessor index of each vertex on the best route found, or Infinity when none.
	/// </summary>
	private float[] precede;
	private int fromIdx;
	private int toIdx;

	public DijkstraGraph () {
		nameTable = new Hashtable();
		vertexTable = new Hashtable();
	}

	/// <summary>
	/// Unknown names are registered with the next free index, so any lookup can add a vertex: the
	/// first name gets 0, the second 1.
	/// </summary>
	public virtual int GetIdx (string name) {
		if ( !nameTable.ContainsKey(name) ) {
			nameTable[name] = nameTable.Count;
		}
		return int.Parse(nameTable[name].ToString());
	}

	/// <summary>
	/// Linear search over names; returns an empty string when no name has that index.
	/// </summary>
	public virtual string GetName (int idx) {
		foreach (object key in nameTable.Keys) {
			if ( nameTable[key.ToString()].ToString()==idx.ToString() )
				return key.ToString();
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Builds an n-by-n cost matrix with Infinity where no edge exists; key "2_5" with cost 3 sets
	/// weightArray[2,5] to 3.
	/// </summary>
	public virtual void BuildWeightArray () {
		weightArray = new float[nameTable.Count, nameTable.Count];
		int i;
		int j;
		for (i=0; i<nameTable.Count; i++) {
			for (j=0; j<nameTable.Count; j++) {
				weightArray[i, j] = Mathf.Infinity;
			}
		}
		foreach (object key in vertexTable.Keys) {
			string[] x = key.ToString().Split('_');
			weightArray[int.Parse(x[0]), int.Parse(x[1])] = float.Parse(vertexTable[key.ToString()].ToString());
		}
	}
	
	/// <summary>
	/// Stores the edge, and its reverse unless oneWay, overwriting an existing cost with a warning.
	/// The matrix is then rebuilt after each addition.
	/// </summary>
	public virtual void AddPathInfo (string from, string to, float cost, bool oneWay) {
		fromIdx = GetIdx(from);
		toIdx = GetIdx(to);
		
		// firstPath
		string key = null;
		key = fromIdx + "_" + toIdx;
		if ( vertexTable.ContainsKey(key) )
			Debug.LogWarning("Duplicate path info. overwrite. : " + from + "->" + to + ", cost = " + cost);
		vertexTable[key] = cost;
		// reversePath
		if ( !oneWay ) {
			key = toIdx + "_" + fromIdx;
			if ( vertexTable.ContainsKey(key) )
				Debug.LogWarning("Duplicate path info. overwrite. : " + to + "->" + from + ", cost = " + cost);
			vertexTable[key] = cost;
		}
		BuildWeightArray();
	}

	
	/// <summary>
	/// Dijkstra from fromIdx, stopping once toIdx is selected or no unvisited vertex has a finite
	/// distance. Example: edges 0→1 cost 2, 0→2 cost 5, 1→2 cost 1. Vertex 1 is picked at 2, then
	/// vertex 2 drops to 3 with predecessor 1.
	/// </summary>
	public virtual void BuildSpanningTree (string from, string to) {
		fromIdx = GetIdx(from);
		toIdx = GetIdx(to);
		BuildWeightArray();
		int i;
		
		bool[] known = new bool[nameTable.Count];		
		distance = new float[nameTable.Count];
		precede = new float[nameTable.Count];
		
		// init
		for (i=0; i<nameTable.Count; i++) {
			distance[i] = Mathf.Infinity;
			precede[i] = Mathf.Infinity;
		}
		
		distance[fromIdx] = 0;
		
		int v = fromIdx;
		float du, dv;
		int tmp;
		
		for ( ; v!=toIdx && v!=-1 ; v=tmp)  { 
			du = distance[v];		// root:0
			dv = Mathf.Infinity;
			tmp = -1;
			
			known[v] = true;
			
			for (i=0; i<nameTable.Count; i++) {
				if (known[i]) continue;
				float dist = du + weightArray[v, i];
				if (dist < distance[i])	{
					distance[i] = dist;
					precede[i] = v;
				}
				
				if (distance[i] < dv) {
					dv = distance[i];				
					tmp = i;
				}
			}
		}
		
		if (v==-1)
			Debug.LogError("No Path found from " + from + " to " + to);		
	}
	
	/// <summary>
	/// Walks predecessors back from the target, prepending names, then adds from. In the example
	/// above this gives [0, 1, 2]. With a direct edge or no route found, it gives [from, to].
	/// </summary>
	public virtual UnityScript.Lang.Array GetPath (string from, string to) {
		BuildSpanningTree(from, to);
		fromIdx = GetIdx(from);
		toIdx = GetIdx(to);
		
		int t = toIdx;
		UnityScript.Lang.Array path = new UnityScript.Lang.Array();
		path.Push(to);
		
		if (precede[t]==float.PositiveInfinity)
			Debug.LogWarning("No Path Found from " + from + " to " + to + ", Just from and to returned" );
		else
			for ( ; precede[t] != fromIdx ; path.Unshift(GetName(t)) ) 
				t = (int)precede[t];
		path.Unshift(from);

		return path;
	}
}

public class WG_Manager : MonoBehaviour {

	public float mapWidth = 100;
	public float mapHeight = 100;
	public float mapMaxHeight = 10;
		
	/// <summary>
	/// Grid spacing is the map size divided by one less than the count: 100 and 10 give about
	/// 11.11, so 10 lines span 0 to 100.
	/// </summary>
	public int wpPerRow = 10;
	public int wpPerColumn = 10;
	public bool showGrid = true;
	
	public bool renderWaypoint;
	public bool drawWaypointGizmo;
	/// <summary>
	/// Last applied renderWaypoint value; Update and OnDrawGizmos compare against it so each toggle
	/// is applied once.
	/// </summary>
	private bool renderWaypointBackup;

	
	// Waypoint Collision Check
	public LayerMask mask;
	public float neighborCheckAngle = 90;
	/// <summary>
	/// Half of this is the ray spread used by GetNearestWP and CheckShortCut; it also sizes spawned
	/// waypoints.
	/// </summary>
	public float agentWidth = 2;
	public float agentHeight = 1;
	
	// Path Table
	public Hashtable pathTable;
	public GameObject[] waypointArray;
	public WPG_Path[] pathArray;
	
	// Path Finder
	public DijkstraGraph pathFinder;
	/// <summary>
	/// When true, a missing route key is retried reversed and its nodes walked backward.
	/// </summary>
	public bool bidirectionalOnly = true;
	
	private Transform compass;
	
	/// <summary>
	/// compass is created here, so CanIGoThere must not run before Awake. Routes with the same name
	/// overwrite earlier ones in pathTable.
	/// </summary>
	public virtual void Awake () {
		
		GameObject go = new GameObject("compass");
		go.transform.parent = gameObject.transform;
		go.transform.position = Vector3.zero;
		compass = go.transform;
		
		pathTable = new Hashtable();
		
		for (int i = 0; i < pathArray.Length; i++) {
			pathTable[pathArray[i].name] = pathArray[i];
		}
	}
	
	/// <summary>
	/// Applies a change of renderWaypoint, as made by the menu button, by renaming and showing or
	/// hiding waypoints.
	/// </summary>
	public virtual void Update () {
		if (renderWaypointBackup != renderWaypoint) {
			renderWaypointBackup = renderWaypoint;
			ArrangeNames();
		}
	}
	
	/// <summary>
	/// Renames waypoints by the order FindObjectsOfType returns, then has each one search for
	/// neighbors within neighborCheckAngle.
	/// </summary>
	public virtual void SearchNeighbors () {
		int i;
		WG_Waypoint[] objects = FindObjectsOfType(typeof(WG_Waypoint)) as WG_Waypoint[];
		for (i=0; i<objects.Length; i++) {
			WG_Waypoint waypoint = objects[i];
			waypoint.gameObject.name = "WP #"+i;
			waypoint.SearchNeighbors(neighborCheckAngle);
		}
	}
	
	public virtual void ArrangeNames () {
		int i;
		WG_Waypoint[] objects = FindObjectsOfType(typeof(WG_Waypoint)) as WG_Waypoint[];
		for (i=0; i<objects.Length; i++) {
			WG_Waypoint waypoint = objects[i];
			waypoint.gameObject.name = "WP #"+i;
			waypoint.GetComponent<Renderer>().enabled=renderWaypoint;
		}
	}
	
	/// <summary>
	/// The waypoint count, used by SpawnWaypoint as the number in the next name.
	/// </summary>
	public virtual int GetIdxOfWaypoint () {
		WG_Waypoint[] objects = FindObjectsOfType(typeof(WG_Waypoint)) as WG_Waypoint[];
		return objects.Length;
	}
	
	/// <summary>
	/// With the defaults, column 3 and row 2 sit about 33.33 and 22.22 units from the manager's
	/// position.
	/// </summary>
	public virtual Vector3 GetPositionByGridIdx (int col, int row) {
		Vector3 spawnPos = transform.position;
		float stepX = mapWidth/(wpPerRow-1);
		float stepZ = mapHeight/(wpPerColumn-1);
		spawnPos.x += (stepX)*col;
		spawnPos.z += (stepZ)*row;
		return spawnPos;
	}
	
	/// <summary>
	/// Repeats the toggle check so changes made in the editor also take effect.
	/// </summary>
	public virtual void OnDrawGizmos () {
		if (renderWaypointBackup != renderWaypoint) {
			renderWaypointBackup = renderWaypoint;
			ArrangeNames();
		}
		
		if (showGrid)
			DrawGrid();
	}
	
	/// <summary>
	/// Draws the map box at agentHeight thickness and the grid lines at half that height.
	/// </summary>
	public virtual void DrawGrid () {
		Gizmos.color = Color.white;
		Gizmos.DrawWireCube(new Vector3(transform.position.x+mapWidth/2, transform.position.y+agentHeight/2, transform.position.z+mapHeight/2), new Vector3(mapWidth, agentHeight, mapHeight));
		int idx = 0;
		float stepX = mapWidth/(wpPerRow-1);
		float stepZ = mapHeight/(wpPerColumn-1);		
		
		Gizmos.color = Color.cyan;
		for (idx=0; idx<wpPerColumn; idx++) {
			Gizmos.DrawLine(new Vector3(transform.position.x, transform.position.y+agentHeight/2, transform.position.z+stepZ*idx), new Vector3(transform.position.x+mapWidth, transform.position.y+agentHeight/2, transform.position.z+stepZ*idx));
		}
		for (idx=0; idx<wpPerRow; idx++) {
			Gizmos.DrawLine(new Vector3(transform.position.x+stepX*idx, transform.position.y+agentHeight/2, transform.position.z), new Vector3(transform.position.x+stepX*idx, transform.position.y+agentHeight/2, transform.position.z+mapHeight));
		}
	}
	
	/// <summary>
	/// Spawns a trigger cylinder sized to the agent and lifted by half agentHeight so its base sits
	/// at pos. With agentHeight 1, the scale is 0.5 and the center is 0.5 up.
	/// </summary>
	public virtual GameObject SpawnWaypoint (Vector3 pos) {
		GameObject tmp = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
		tmp.GetComponent<CapsuleCollider>().isTrigger = true;
		tmp.transform.localScale = new Vector3(agentWidth/2, agentHeight/2, agentWidth/2);
		tmp.name = "WP #"+GetIdxOfWaypoint();
		WG_Waypoint tmp2 = tmp.AddComponent(typeof(WG_Waypoint)) as WG_Waypoint;
		tmp.transform.position = new Vector3(pos.x, pos.y+agentHeight/2, pos.z);
		tmp2.GetComponent<Renderer>().enabled = renderWaypoint;
		return tmp;
	}

	// Path built by path info table
	public virtual bool GetPath (Vector3 from, Vector3 to, ArrayList path) {
		bool retVal = false;
		GameObject fWP = GetNearestWP(from);
		GameObject tWP = GetNearestWP(to);
		int reverse = 0;
		// if from to waypoint not found
		path.Clear();
		if (!fWP || !tWP) {
			Debug.Log(fWP+", "+tWP);
			Debug.Log("levle 1");
			path.Add(from);
			path.Add(to);
			retVal = false;
		}
		else {
			// path info table
			WPG_Path path_t = null;
			// For example "WP #3_WP #7", matching a WPG_Path name.
			string pathKey = fWP.name+"_"+tWP.name;
			if (bidirectionalOnly && !pathTable.ContainsKey(pathKey) ) {
				reverse = 1;
				pathKey = tWP.name+"_"+fWP.name;
			}
			if ( pathTable.ContainsKey(pathKey) )
				path_t = pathTable[pathKey] as WPG_Path;
			else {
				
				if (fWP==tWP) {
					path.Add(from);
					path.Add(fWP.transform.position);
					path.Add(to);
					retVal = true;
				}
				else {
					Debug.Log("levle 2");
					retVal = false;
				}
				return retVal;
			}

			int i;
			GameObject nWP = null;

			path.Add(from);
			if (reverse==0) {
				for (i=0; i<path_t.nodeArray.Length; i++) {
					nWP=path_t.nodeArray[i];
					path.Add(nWP.transform.position);
				}
			}
			else {
				for (i=path_t.nodeArray.Length-1; i>=0; i--) {
					nWP=path_t.nodeArray[i];
					path.Add(nWP.transform.position);
				}
			}
			path.Add(to);
			
			retVal = true;
		}
		return retVal;
	}
	
	
	/// <summary>
	/// Returns the closest waypoint from waypointArray that a straight move can reach, or null if
	/// none.
	/// </summary>
	public virtual GameObject GetNearestWP (Vector3 from) {
		GameObject retVal = null;
		int i;

		for (i=0; i<waypointArray.Length; i++) {
			if (CanIGoThere (from, waypointArray[i].transform.position, agentWidth/2)) {
				if (!retVal) {
					retVal = waypointArray[i];
				}
				else {
					if ( Vector3.Distance (from, retVal.transform.position) > Vector3.Distance (from, waypointArray[i].transform.position))
						retVal = waypointArray[i];
				}
			}
		}
		return retVal;
	}
	
	// is agent can move from here to target
	public virtual bool CanIGoThere (Vector3 from, Vector3 target, float radius) {
		compass.position = from;
		compass.LookAt (target);
		
		Vector3 startPos;
		Vector3 endPos;
		WG_Waypoint tmpCtl = null;

		// Collosion Check
		startPos = new Vector3(from.x, from.y+1.2f, from.z);
		endPos = new Vector3(target.x, target.y+1.2f, target.z);

		int i;
		Vector3 pos;

		
		for (i=0; i<3; i++) {
			// With radius 1, the three starts lie one unit right of, on, and one unit left of the
			// line, each one unit ahead.
			pos = compass.TransformDirection(Vector3.left)*radius*(i-1) + compass.TransformDirection(Vector3.forward)*radius;
			foreach (RaycastHit hit in Physics.RaycastAll(startPos+pos, endPos-startPos, Vector3.Distance(startPos, endPos), mask)) {
				tmpCtl = hit.transform.gameObject.GetComponent(typeof(WG_Waypoint)) as WG_Waypoint;
				if (!tmpCtl) {	// if collison
					return false;
				}
			}
		}	
		return true;
	}
	
	/// <summary>
	/// Returns the highest index from idx upward whose point is directly reachable, or idx when
	/// none is.
	/// </summary>
	public virtual int CheckShortCut ( Vector3 from, Vector3[] path, int idx ) {
		int i;
		int retVal = idx;
		for (i = path.Length-1; i>=idx; i--) {
			if ( CanIGoThere(from, path[i], agentWidth/2) ) {
				retVal = i;
				break;
			}
			retVal = idx;
		}
		return retVal;
	}

}

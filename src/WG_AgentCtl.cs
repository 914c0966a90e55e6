/*
 * Moves a CharacterController agent toward a point clicked on a WG_Walkable or WG_Waypoint object.
 * When the straight line is blocked, it follows a waypoint route from the scene's WG_Manager.
 * SetMoveTarget resets the targets, and CheckCollision swaps in a route or stops the agent. Each
 * frame, Update keeps the camera above the agent and handles clicks. It also periodically jumps
 * ahead to the farthest route point it can reach directly, then steps through points until the
 * final target is reached. CheckCollision and Update share path and pathIdx, and pathIdx is the
 * index of the point to take after currentMoveTarget.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof(CharacterController))]
public class WG_AgentCtl : MonoBehaviour {
	private WG_Manager waypointGuide;
	public float debugRayDuration = 0;
	public float moveSpeed = 8;
	public float shortCutCheckInterval = 0.1f;
	/// <summary>
	/// Time after which the next shortcut check may run; CheckCollision sets it to 0 so the check
	/// runs on the next frame.
	/// </summary>
	private float shortCutCheckTick;
	
	private CharacterController characterController;
	private bool moveFlag = false;
	private Vector3 finalMoveTarget;
	private Vector3 currentMoveTarget;
	private Animation aniCtl;
	private Transform compass;
	
	private LineRenderer lineRenderer;
	
	/// <summary>
	/// Route from WG_Manager.GetPath, beginning with the agent's position and ending at the final
	/// target.
	/// </summary>
	private Vector3[] path;
	private int pathIdx;
	
	new public void Start () {
		GameObject go = new GameObject("compass");
		go.transform.parent = gameObject.transform;
		go.transform.position = Vector3.zero;
		compass = go.transform;
		
		WG_Manager[] objects = FindObjectsOfType(typeof(WG_Manager)) as WG_Manager[];
		if (objects.Length == 0)
	    	Debug.LogWarning("No WG_Manager Instance Found!");
		else {
			if ( objects.Length>1 )
	    		Debug.LogWarning("Too Many WG_Manager Instance Found! First One will used.");
			waypointGuide = objects[0];
		}

		characterController = GetComponent(typeof(CharacterController)) as CharacterController;
		
		aniCtl = gameObject.GetComponent(typeof(Animation)) as Animation;
		if (aniCtl) {
			// Animation speeds scale with moveSpeed, so the default 8 plays them at 8/7, about
			// 1.14 times normal; the four named clips must exist.
			aniCtl["idle"].speed = moveSpeed/7;
			aniCtl["walk"].speed = moveSpeed/7;
			aniCtl["turn_right"].speed = moveSpeed/7;
			aniCtl["turn_left"].speed = moveSpeed/7;
		}
		
		path = new Vector3[0];
		
		// Targeting its own position leaves the agent at rest: either CheckCollision stops it, or
		// the first Update finds the target within half the radius and plays idle.
		SetMoveTarget(transform.position);
		
		// 아. 그리고 레이저 빔 쏘는 건 그냥 개인적인 취향이야. GUI 에서 on/off 가 가능하게 해놨으니 좋은 걸 꺼도 되겠지?
		lineRenderer = gameObject.AddComponent(typeof(LineRenderer)) as LineRenderer;
		lineRenderer.material = new Material (Shader.Find("Particles/Additive"));
		lineRenderer.SetColors(Color.yellow, Color.red);
		lineRenderer.SetWidth(0.2f, 0.2f);
		// Zero vertices hides the line until Update fills it with the route.
		lineRenderer.SetVertexCount(0);
	}
	
	void Update () {
		// Viewer
		if(Input.GetAxis("Mouse ScrollWheel")<0) Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y + 1, Camera.main.transform.position.z);
		if(Input.GetAxis("Mouse ScrollWheel")>0) Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y - 1, Camera.main.transform.position.z);
		float currentDistance = Camera.main.transform.position.y;
		Camera.main.transform.position = transform.position;
		Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, currentDistance, Camera.main.transform.position.z);
		
		// Casting
    	Ray ray = new Ray();
    	RaycastHit hit = new RaycastHit();
		// hotControl is nonzero while a GUI control holds the mouse, so clicks on the menu buttons
		// set no target.
		if (Input.GetMouseButtonDown (0) && GUIUtility.hotControl==0) {
			
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			
			// Cast Ray
    		if (Physics.Raycast (ray, out hit)) {
				if( hit.transform.gameObject.GetComponent(typeof(WG_Walkable)) || hit.transform.gameObject.GetComponent(typeof(WG_Waypoint)) )
					SetMoveTarget(hit.point);
			}
		}
		
		// Move Toward Target
		if (moveFlag) {
			int i;			
			// Runs only once more than shortCutCheckInterval has passed since shortCutCheckTick,
			// which is set one interval ahead. With 0.1 and a check at 5.0, the next check waits
			// until after 5.2.
			if ( (pathIdx-1 < path.Length) && !(Time.time-shortCutCheckTick<=shortCutCheckInterval) ) {
				// Scans backward from the last route point down to pathIdx and takes the farthest
				// point reachable in a straight line. With 5 points, pathIdx 2 and point 3
				// reachable: target is path[3] and pathIdx becomes 4.
				for (i=path.Length-1; i>pathIdx-1; i--) {
					Vector3 tmp = path[i];
					if ( waypointGuide.CanIGoThere(transform.position, tmp, characterController.radius) ) {
						pathIdx = i;
						currentMoveTarget = path[pathIdx++];
						break;
					}
				}
				shortCutCheckTick = Time.time + shortCutCheckInterval;
			}

			if (waypointGuide && waypointGuide.renderWaypoint) {
				lineRenderer.SetVertexCount(path.Length);
				for(i=0; i<path.Length; ++i) {
					lineRenderer.SetPosition(i, path[i]);
				} 
			}
			
			Debug.DrawRay(transform.position, currentMoveTarget-transform.position, Color.yellow);
			Debug.DrawRay(transform.position, finalMoveTarget-transform.position, Color.magenta);
			
			// Horizontal distance only, so a height difference never stops arrival.
			float distance = Vector3.Distance(transform.position, new Vector3(currentMoveTarget.x, transform.position.y, currentMoveTarget.z));
			
			// Arrival means within half the controller radius; a radius of 0.5 gives 0.25.
			if (distance > characterController.radius / 2) {
				
				transform.LookAt(new Vector3(currentMoveTarget.x, transform.position.y, currentMoveTarget.z));
					
				// Forward the character
				Vector3 forward = transform.TransformDirection(Vector3.forward);
				characterController.SimpleMove(forward * moveSpeed);
				
			}
			else if (currentMoveTarget==finalMoveTarget) {
				moveFlag = false;
				if (aniCtl) aniCtl.Play("idle");
			}
			else {
				// After the last route point, the final target is used.
				if (pathIdx>=path.Length)
					currentMoveTarget = finalMoveTarget;
				else
					currentMoveTarget = path[pathIdx++];
			}
		}
		else
			lineRenderer.SetVertexCount(0);
	}

	/// <summary>
	/// Called from Start and on each valid click. It aims straight at pos, and CheckCollision may
	/// then replace currentMoveTarget with a route point or stop the agent.
	/// </summary>
	public void SetMoveTarget (Vector3 pos) {
		path = new Vector3[0];
		moveFlag = true;
		if (aniCtl) aniCtl.Play("walk");
		finalMoveTarget = pos;
		currentMoveTarget = finalMoveTarget;
		transform.LookAt(new Vector3(currentMoveTarget.x, transform.position.y, currentMoveTarget.z));
		CheckCollision();
	}
	
	/// <summary>
	/// Asks for a route only when the straight line to currentMoveTarget is blocked or there is no
	/// manager. The result is stored even on failure. On success pathIdx starts at 1, because
	/// path[0] is the agent's own position.
	/// </summary>
	public void CheckCollision () {
		ArrayList path = new ArrayList();
		
		bool findSuccess = new bool();
		
		if ( !waypointGuide || !waypointGuide.CanIGoThere(transform.position, currentMoveTarget, characterController.radius) ) {
			if (waypointGuide)
				findSuccess = waypointGuide.GetPath(transform.position, finalMoveTarget, path);
			else
				findSuccess = false;
			this.path=(path.ToArray(typeof(Vector3)) as Vector3[]);
			// Resetting the tick lets the next Update try a shortcut at once.
			shortCutCheckTick = 0;

			if ( findSuccess == false ) {
				Debug.Log("Move Stop by collision... ");
				moveFlag = false;
				if (aniCtl) aniCtl.Play("idle");
			}
			else {
				pathIdx = 1;
				currentMoveTarget = this.path[pathIdx];
			}
		}
	}

	
	/// <summary>
	/// Shows the current route as white lines in the scene view.
	/// </summary>
	public void OnDrawGizmos() {
		int i=0;
		Gizmos.color = Color.white;
		if (path!=null)
			for(i=0; i<path.Length-1; i++)
				Gizmos.DrawLine(path[i], path[i+1]);
	}
}

/*
 * Steers a CharacterController toward a destination, with an optional random walk across the
 * object named "Plane". Update turns the agent toward its current target and moves it forward.
 * Each frame it first calls CheckCollision, which may swap the current target for a BypassGuide
 * pin or stop the agent. On arrival at a pin, the current target reverts to the final destination.
 * SetMoveTarget starts every move and also pushes the next random pick back in time.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class BG_AgentCtl : MonoBehaviour 
{
    /// <summary>
    /// How long, in seconds, the rays drawn by CheckCollision stay visible.
    /// </summary>
    public float debugRayDuration;
    
    /// <summary>
    /// Multiplied by the forward vector and passed to SimpleMove, so it acts as units per second.
    /// </summary>
    public float moveSpeed = 8.0f;

	public bool randomWalk;

	private CharacterController characterController;
	
	private bool moveFlag = false;
    /// <summary>
    /// The destination set by SetMoveTarget; it only changes on the next SetMoveTarget call.
    /// </summary>
    private Vector3 finalMoveTarget;
	/// <summary>
	/// The point steered toward right now: either finalMoveTarget or a bypass pin chosen in
	/// CheckCollision.
	/// </summary>
	private Vector3 currentMoveTarget;

	/// <summary>
	/// Time.time after which the random walk may pick a new target.
	/// </summary>
	private float randomWalkTick;

	private Ray ray;
	private RaycastHit hit;

	private Animation aniCtl;

    public void Start() 
    {
		// Only agents with a "spider main" child get animations, and all four clips run at 1.5
		// times speed. Later code checks aniCtl before playing.
		if(transform.Find("spider main"))
		{
			aniCtl = transform.Find("spider main").GetComponent(typeof(Animation)) as Animation;
			aniCtl["run"].speed = 1.5f;
			aniCtl["idle"].speed = 1.5f;
			aniCtl["turn_left"].speed = 1.5f;
			aniCtl["turn_right"].speed = 1.5f;
		}
		
		characterController = GetComponent(typeof(CharacterController)) as CharacterController;
		
		// Targets the agent's own position, so the first Update arrives at once (distance 0 is
		// under the tolerance), plays idle and schedules the first random pick 3 or 4 seconds
		// later.
		SetMoveTarget(transform.position);

    }
    
	
    public void Update () 
    {
		if (moveFlag) 
		{
            Debug.DrawRay(transform.position, currentMoveTarget - transform.position, Color.yellow);
            Debug.DrawRay(transform.position, finalMoveTarget - transform.position, Color.magenta);
            			
            CheckCollision();
			
            // Measured with the target raised to the agent's height, so height differences never
            // block arrival.
            float distance = Vector3.Distance(transform.position, 
											 new Vector3(currentMoveTarget.x, 
														  transform.position.y, 
														  currentMoveTarget.z));
            float toleranceRadius;
            
            // A bypass pin must be reached to within 0.10. The final target counts as reached
            // within 1.5 times the renderer's extent length: extents (1,1,1) give about 1.73 × 1.5
            // ≈ 2.6.
            if (currentMoveTarget != finalMoveTarget) 
                toleranceRadius = 0.10f;
	        else 
                toleranceRadius = GetComponent<Renderer>().bounds.extents.magnitude * 1.5f;
            
            
            if (distance > toleranceRadius) 
            {
                transform.LookAt(new Vector3(currentMoveTarget.x, 
										      transform.position.y, 
										      currentMoveTarget.z));
                
                // LookAt has just turned the agent, so its forward axis points flat at the target.
                // SimpleMove ignores the y part and applies gravity itself.
                Vector3 tmpMoveTarget = transform.TransformDirection(Vector3.forward);
                characterController.SimpleMove(tmpMoveTarget * moveSpeed);
				
            }
            else 
            {
                // A bypass pin was reached, so the agent resumes toward the real destination, and
                // the next CheckCollision may pick another pin.
                if (currentMoveTarget != finalMoveTarget) 
                    currentMoveTarget = finalMoveTarget;
                else 
                {
					moveFlag = false;
					if(aniCtl)
						aniCtl.Play("idle");
					
					// The integer overload of Random.Range excludes its maximum, so the wait is 3
					// or 4 seconds.
					randomWalkTick = Time.time + Random.Range(3,5);
                }
            }
		}
		
		// The condition holds once randomWalkTick has passed; during a move, SetMoveTarget has
		// pushed it 10 seconds ahead.
		if(randomWalk && (Time.time - randomWalkTick > 0))
		{
			// A random screen pixel inside fixed bounds is cast into the scene to pick a walk
			// target.
			float randomScreenX = Random.Range(100.0f,900.0f);
			float randomScreenY = Random.Range(100.0f,600.0f);
			
			ray = Camera.main.ScreenPointToRay(new Vector3(randomScreenX, randomScreenY, 0.0f));
			
 			if (Physics.Raycast (ray, out hit))
			{
				// Only hits on the object named "Plane" become targets; a miss retries on the next
				// frame.
				if(hit.transform.gameObject.name == "Plane")
				{
					SetMoveTarget(hit.point);
					randomWalkTick = Time.time + Random.Range(3,5);
				}
			}
		}
		

	}


    public void SetMoveTarget(Vector3 pos) 
    {
		// Random walking waits 10 seconds after any new target, including ones given from outside.
		randomWalkTick = Time.time + 10;
		
        moveFlag = true;
        
        if (aniCtl)
            aniCtl.Play("run");
            
		finalMoveTarget = pos;
		
        currentMoveTarget = finalMoveTarget;
        transform.LookAt(new Vector3(currentMoveTarget.x, transform.position.y, currentMoveTarget.z));
    }
    
    
    /// <summary>
    /// Casts two rays from points shifted left and right by the renderer's x extent, along the line
    /// from the agent to the current target raised by 1.2. The right ray is cast only when the left
    /// one misses. A hit on a BypassGuide redirects the agent to a bypass point. A close hit on
    /// anything other than an agent stops it.
    /// </summary>
    public void CheckCollision() 
    {
		Vector3 startPos = Vector3.zero;
		Vector3 endPos = Vector3.zero;
		
		RaycastHit hit = new RaycastHit();
        BypassGuide bypassGuide = null;
        
		startPos = new Vector3(transform.position.x, transform.position.y, transform.position.z);
        endPos = new Vector3(currentMoveTarget.x, currentMoveTarget.y + 1.2f, currentMoveTarget.z);

        if (Physics.Raycast(startPos + transform.TransformDirection(Vector3.left) * GetComponent<Renderer>().bounds.extents.x,
                             endPos - startPos,
                             out hit,
                             Vector3.Distance(startPos, endPos))) {
										 	
            Debug.DrawRay(startPos + transform.TransformDirection(Vector3.left) * GetComponent<Renderer>().bounds.extents.x,
                          endPos - startPos,
                          Color.red,
                          debugRayDuration);

            Debug.DrawRay(startPos - transform.TransformDirection(Vector3.left) * GetComponent<Renderer>().bounds.extents.x,
                          endPos - startPos,
                          Color.green,
                          debugRayDuration);

            // The obstacle supplies a pin to steer for, computed from the current position and the
            // final destination, not the current target.
            bypassGuide = hit.transform.gameObject.GetComponent(typeof(BypassGuide)) as BypassGuide;

            if (bypassGuide) {
                currentMoveTarget = bypassGuide.GetBypassPoint(transform.position, finalMoveTarget);
				
			transform.LookAt(new Vector3(currentMoveTarget.x, transform.position.y, currentMoveTarget.z));

            } else if (!(hit.transform.gameObject.GetComponent(typeof(BG_AgentCtl)) as BG_AgentCtl)) {
                // Stops only when the obstacle is within the same radius used for arrival at the
                // final target; farther hits are ignored this frame.
                if (hit.distance < GetComponent<Renderer>().bounds.extents.magnitude * 1.5f) {
                    Debug.Log("Move Stop by collision... " + hit.transform.gameObject.name);
                    moveFlag = false;
					
					if(aniCtl)
						aniCtl.Play("idle");
					
					randomWalkTick = Time.time + Random.Range(3,5);
                }
	        }
		}
		else if(Physics.Raycast(startPos - transform.TransformDirection(Vector3.left) * GetComponent<Renderer>().bounds.extents.x,
                             endPos - startPos,
                             out hit,
                             Vector3.Distance(startPos, endPos)))
        {
			        Debug.DrawRay(startPos- transform.TransformDirection(Vector3.left) * GetComponent<Renderer>().bounds.extents.x,
                          endPos - startPos,
                          Color.red,
                          debugRayDuration);

            Debug.DrawRay(startPos + transform.TransformDirection(Vector3.left) * GetComponent<Renderer>().bounds.extents.x,
                          endPos - startPos,
                          Color.green,
                          debugRayDuration);
			    
			bypassGuide = hit.transform.gameObject.GetComponent(typeof(BypassGuide)) as BypassGuide;
			
			
			if(bypassGuide)
			{
				currentMoveTarget = bypassGuide.GetBypassPoint(transform.position, finalMoveTarget);
				
	            transform.LookAt(new Vector3(currentMoveTarget.x, transform.position.y, currentMoveTarget.z));
			}
            else if (!(hit.transform.gameObject.GetComponent(typeof(BG_AgentCtl)) as BG_AgentCtl)) {
                if (hit.distance < GetComponent<Renderer>().bounds.extents.magnitude * 1.5f) {
                    Debug.Log("Move Stop by collision... " + hit.transform.gameObject.name);
                    moveFlag = false;
					if(aniCtl)
					aniCtl.Play("idle");

					randomWalkTick = Time.time + Random.Range(3,5);
                }
	        }
		}
        	else {
			Debug.DrawRay(startPos + transform.TransformDirection(Vector3.left) * GetComponent<Renderer>().bounds.extents.x,
                          endPos - startPos,
                          Color.green,
                          debugRayDuration);

            Debug.DrawRay(startPos - transform.TransformDirection(Vector3.left) * GetComponent<Renderer>().bounds.extents.x,
                          endPos - startPos,
                          Color.green,
                          debugRayDuration); 
        }
    }
    	
}

/*
 * Test driver: right-clicking any collider spawns an agent prefab at the hit point's x and z with
 * a height of 2, and stores it. Left-clicking the object named "Plane" sends every stored agent to
 * the clicked point through SetMoveTarget.
 */
using UnityEngine;
using UnityScript.Lang;

public class BG_TestCtl : MonoBehaviour 
{
	/// <summary>
	/// Filled only by the right-click branch; every entry is expected to carry a BG_AgentCtl
	/// component.
	/// </summary>
	public Array agentArray;
	
	public GameObject agentFrefab;
	
    public void Start() 
    {
        agentArray = new Array();
    }
    
    public void Update ()
    {
		GameObject go;
		BG_AgentCtl agentCtl;
		
 		if(Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit))
			{
				if(hit.transform.gameObject.name == "Plane")
				{
					for(int i = 0; i < agentArray.length; i++)
					{
						go = agentArray[i] as GameObject;
						agentCtl = go.GetComponent(typeof(BG_AgentCtl)) as BG_AgentCtl;
						agentCtl.SetMoveTarget(hit.point);
					}
				}
			}
		}
		
		
 		if(Input.GetMouseButtonDown(1))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit))
			{
				agentArray.Push((GameObject)Instantiate(agentFrefab, 
						 							new Vector3(hit.point.x, 2.0f, hit.point.z), 
						 							agentFrefab.transform.rotation));
			}
		}
    }
}

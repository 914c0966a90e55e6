/*
 * Keeps each waypoint's list of neighbouring waypoint GameObjects and draws those links as editor
 * gizmos. Neighbours are added or removed one at a time, each call rebuilding the array through a
 * temporary UnityScript array, or found all at once by SearchNeighbors, which sweeps raycasts
 * around the vertical axis. Searching and drawing both reach a WG_Manager through the parent's
 * WG_Walkable component; without one they fall back to a 100-unit ray and a red sphere of radius
 * 1.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class WG_Waypoint : MonoBehaviour
{
    /// <summary>
    /// May be null until the first add or search, and entries may turn null if their objects are
    /// destroyed, which DrawInfo skips.
    /// </summary>
    public GameObject[] neighborArray;

    public WG_Waypoint()
    {
    }

    public virtual void AddNeighbor(GameObject go)
    {
        int num;
        UnityScript.Lang.Array array = new UnityScript.Lang.Array();
        if (this.neighborArray != null)
        {
            num = 0;
            while (num < this.neighborArray.Length)
            {
                // An existing entry makes the call return with the array unchanged, so duplicates
                // are never stored.
                if (this.neighborArray[num] == go)
                {
                    return;
                }
                array.Push(this.neighborArray[num]);
                num++;
            }
        }
        // A waypoint never lists itself; in that case the array is left as it was.
        if (go != this.gameObject)
        {
            array.Push(go);
            this.neighborArray = array.ToBuiltin(typeof(GameObject)) as GameObject[];
        }
    }

    /// <summary>
    /// Drops every entry equal to go; a null array becomes an empty one.
    /// </summary>
    public virtual void RemoveNeighbor(GameObject go)
    {
        int num;
        UnityScript.Lang.Array array = new UnityScript.Lang.Array();
        if (this.neighborArray != null)
        {
            num = 0;
            while (num < this.neighborArray.Length)
            {
                if (this.neighborArray[num] != go)
                {
                    array.Push(this.neighborArray[num]);
                }
                num++;
            }
        }
        this.neighborArray = array.ToBuiltin(typeof(GameObject)) as GameObject[];
    }

    /// <summary>
    /// Resolution is the step in degrees and must be above zero for the loop to end; for example 10
    /// casts 36 rays at 0, 10, … 350.
    /// </summary>
    public virtual void SearchNeighbors(float resolution)
    {
        float rayLength = 0f;
        RaycastHit raycastHit = new RaycastHit();
        UnityScript.Lang.Array array = new UnityScript.Lang.Array();
        WG_Manager parent = null;
        if (this.transform.parent &&
            this.transform.parent.gameObject.GetComponent<WG_Walkable>())
        {
            parent = this.transform.parent.gameObject.GetComponent<WG_Walkable>().wgMngCtl;
        }
        if (parent)
        {
            // Using the larger map side lets a ray cross the whole map.
            rayLength = Mathf.Max(parent.mapWidth, parent.mapHeight);
        }
        else
        {
            rayLength = 100f;
        }
        float angle = 0f;
        while (angle < 360f)
        {
            // The waypoint's own transform is turned to aim each ray, so its rotation is reset to
            // zero afterwards.
            this.transform.eulerAngles = new Vector3(0f, angle, 0f);
            // Only the first collider hit counts, so a waypoint behind another object is not
            // found.
            if (Physics.Raycast(this.transform.position, this.transform.forward, out raycastHit, rayLength) && raycastHit.transform.gameObject.GetComponent<WG_Waypoint>())
            {
                int num = 0;
                while (num < array.length)
                {
                    if ((array[num] as GameObject) == raycastHit.transform.gameObject)
                    {
                        break;
                    }
                    num++;
                }
                // num reaching the length means the scan found no match.
                if (num == array.length)
                {
                    array.Push(raycastHit.transform.gameObject);
                }
            }
            angle += resolution;
        }
        this.transform.eulerAngles = new Vector3(0f, 0f, 0f);
        // Replaces the whole list, discarding neighbours that were added by hand.
        this.neighborArray = array.ToBuiltin(typeof(GameObject)) as GameObject[];
    }

    public virtual void OnDrawGizmosSelected()
    {
        float radius = 0f;
        Color color = new Color();
        WG_Manager parent = null;
        if (this.transform.parent &&
            this.transform.parent.gameObject.GetComponent<WG_Walkable>())
        {
            parent = this.transform.parent.gameObject.GetComponent<WG_Walkable>().wgMngCtl;
        }
        if (parent)
        {
            // Cyan marks the selected waypoint, against yellow in OnDrawGizmos.
            radius = parent.agentWidth * 0.25f;
            color = Color.cyan;
        }
        else
        {
            radius = 1f;
            color = Color.red;
        }
        this.DrawInfo(radius, color);
    }

    public virtual void OnDrawGizmos()
    {
        float radius = 0f;
        Color color = new Color();
        WG_Manager parent = null;
        if (this.transform.parent &&
            this.transform.parent.gameObject.GetComponent<WG_Walkable>())
        {
            parent = this.transform.parent.gameObject.GetComponent<WG_Walkable>().wgMngCtl;
        }
        if (parent)
        {
            radius = parent.agentWidth * 0.25f;
            color = Color.yellow;
        }
        else
        {
            radius = 1f;
            color = Color.red;
        }
        if (parent)
        {
            if (parent.drawWaypointGizmo)
            {
                this.DrawInfo(radius, color);
            }
            // Runs on every gizmo pass, so the renderer follows the manager's renderWaypoint
            // setting.
            this.GetComponent<Renderer>().enabled = parent.renderWaypoint;
        }
        else
        {
            this.DrawInfo(radius, color);
        }
    }

    public virtual Vector3 NewY(float ad, Vector3 pos)
    {
        return new Vector3(pos.x, pos.y + ad, pos.z);
    }

    public virtual void DrawInfo(float radius, Color col)
    {
        Gizmos.color = col;
        Gizmos.DrawWireSphere(this.transform.position, radius);
        Gizmos.color = Color.blue;
        if (this.neighborArray != null)
        {
            for (int i = 0; i < this.neighborArray.Length; i++)
            {
                if (this.neighborArray[i])
                    Gizmos.DrawLine(NewY(0.8f, this.transform.position), NewY(0.8f, this.neighborArray[i].transform.position));
            }
        }
    }

    public virtual void Main()
    {
    }
}

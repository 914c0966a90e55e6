/*
 * Gives an obstacle a ring of guide pins around its renderer bounds and routes agents around it.
 * Pins are child objects held in guidePinArray in ring order, and GetNextIdxByDir wraps around
 * that order. GetBypassPoint picks a start pin nearest the agent and an end pin nearest the goal.
 * It then walks the ring from the end pin until CanISeeIt finds a pin the agent can reach with a
 * clear line of sight. GetBypassPath instead returns the whole pin chain between the two points.
 * CanISeeIt reuses the "compass" child created in Start for its orientation.
 */
using UnityEngine;
using UnityScript.Lang;

public class BypassGuide : MonoBehaviour 
{
    /// <summary>
    /// Both the pin offset from the bounds and the width of the sightline corridor in CanISeeIt.
    /// </summary>
    public float agentWidth = 3.0f;
    public float agentHeight = 1.0f;

    public GameObject[] guidePinArray;
    
    public float debugRayDuration;
    public bool showGuidePin = false;
    public int numberOfGuidePin = 4;

    public float gridUnitSize;

    private Transform compass;
    
    /// <summary>
    /// Sets the defaults; gridUnitSize follows from agentWidth, so 3 gives 4.5.
    /// </summary>
    public BypassGuide()
    {
        agentWidth = 3;
        agentHeight = 1;
        numberOfGuidePin = 4;
        gridUnitSize = agentWidth * 1.5f;
    }

    public void Start() 
    {
        GameObject tmpCompassHolder = null;
        
		// A child kept at the world origin until CanISeeIt repositions it, so sight checks need
		// not create objects.
		tmpCompassHolder = new GameObject("compass");
		tmpCompassHolder.transform.parent = gameObject.transform;
		tmpCompassHolder.transform.position = Vector3.zero;
		compass = tmpCompassHolder.transform;

        // Pins are generated only when none are assigned; assigned pins are then checked pairwise
        // around the ring.
        if (guidePinArray.Length == 0)
            GenerateDefaultGuidePin();
        

        CheckAllPinCanSeeEachOther(false);

    }

    /// <summary>
    /// Removes every child carrying BypassGuidePinCtl, including pins not listed in guidePinArray.
    /// </summary>
    public void ClearAllPin() {
        Component[] tmpGuides = transform.GetComponentsInChildren(typeof(BypassGuidePinCtl));

        for (var i = 0; i < tmpGuides.Length; i++)
            DestroyImmediate(tmpGuides[i].gameObject);
    }
    
    /// <summary>
    /// Destroys the listed pins and any stray pin children, then rebuilds the array with
    /// numberOfGuidePin entries.
    /// </summary>
    public void GenerateDefaultGuidePin() {
        int i = 0;
        if (guidePinArray != null) {
            for (i = 0; i < guidePinArray.Length; i++) {
                if (guidePinArray[i])
                    DestroyImmediate(guidePinArray[i]);
            }
        }
        
        ClearAllPin();

        guidePinArray = new GameObject[numberOfGuidePin];
        i = 0;
        if (numberOfGuidePin == 4) {
            // The four pins sit beyond the bounds corners by agentWidth, in ring order (+x,+z),
            // (+x,-z), (-x,-z), (-x,+z), at height agentHeight/2. Center (0,y,0), extents (2,y,1)
            // and width 3 give (5,0.5,4), (5,0.5,-4), (-5,0.5,-4), (-5,0.5,4).
            AddGuidePinToArray(i++,
                                new Vector3(GetComponent<Renderer>().bounds.center.x + 
                                GetComponent<Renderer>().bounds.extents.x + agentWidth,
                                    agentHeight/2,
                                    GetComponent<Renderer>().bounds.center.z + 
                                    GetComponent<Renderer>().bounds.extents.z + agentWidth));
            AddGuidePinToArray(i++,
                                new Vector3(GetComponent<Renderer>().bounds.center.x + 
                                GetComponent<Renderer>().bounds.extents.x + agentWidth,
                                    agentHeight/2,
                                    GetComponent<Renderer>().bounds.center.z - 
                                    GetComponent<Renderer>().bounds.extents.z - agentWidth));
            AddGuidePinToArray(i++,
                                new Vector3(GetComponent<Renderer>().bounds.center.x - 
                                GetComponent<Renderer>().bounds.extents.x - agentWidth, 
                                agentHeight/2,
                                GetComponent<Renderer>().bounds.center.z -
                                GetComponent<Renderer>().bounds.extents.z - agentWidth));
            AddGuidePinToArray(i++,
                            new Vector3(GetComponent<Renderer>().bounds.center.x -
                            GetComponent<Renderer>().bounds.extents.x - agentWidth, 
                            agentHeight/2,
                            GetComponent<Renderer>().bounds.center.z +
                            GetComponent<Renderer>().bounds.extents.z + agentWidth));
        }else {
            // Each step is an equal share of the full turn, so the ring closes evenly.
            float radian = 360f / numberOfGuidePin;
            // A temporary object starts at the (+x,+z) corner pin. It is rotated about the bounds
            // center around the vertical axis after each pin is placed, so 6 pins land 60 degrees
            // apart. It is destroyed afterward.
            var tmpCompass = new GameObject("TempCompass");
            var newGuidePosVec3 = new Vector3
            (
                    GetComponent<Renderer>().bounds.center.x + GetComponent<Renderer>().bounds.extents.x + agentWidth,
                    agentHeight / 2,
                    GetComponent<Renderer>().bounds.center.z + GetComponent<Renderer>().bounds.extents.z + agentWidth

            );
            tmpCompass.transform.position = newGuidePosVec3;

            for (i = 0; i < numberOfGuidePin; i++) {
                AddGuidePinToArray(i, tmpCompass.transform.position);
                tmpCompass.transform.RotateAround(GetComponent<Renderer>().bounds.center, Vector3.up, radian);
            }

            DestroyImmediate(tmpCompass);
            return;
        }
        
    }
    
    /// <summary>
    /// Tests each pin against the next one in ring order, with the last pin paired with the first.
    /// It logs a warning per blocked pair and prints the total only when msgFlag is set. Empty
    /// array slots are skipped.
    /// </summary>
    public void CheckAllPinCanSeeEachOther(bool msgFlag) {
        int i;
        int warningCount = 0;
        for (i = 0; i < guidePinArray.Length; i++) {
            int nextIdx = GetNextIdxByDir(1, i);
            if (guidePinArray[i] && guidePinArray[nextIdx] 
                && (!CanISeeIt(guidePinArray[i].transform.position, guidePinArray[nextIdx].transform.position))) {
                Debug.LogWarning("In " + gameObject.name + ", " +
                                 guidePinArray[i].name +
                                 " can't see " +
                                 guidePinArray[nextIdx].name
                );
                warningCount++;
            }
        }
        if (msgFlag)
            Debug.Log("Pin Check Done... " + warningCount + " warning detected...");
        
    }
    
    public void AddGuidePinToArray(int idx, Vector3 pos) {
        guidePinArray[idx] = SpawnGuidePin(idx, pos);
    }
    
    /// <summary>
    /// Pins are named "GP #" plus their index and parented to this object, so ClearAllPin can find
    /// them later.
    /// </summary>
    public GameObject SpawnGuidePin(int idx, Vector3 pos) {
        var tmpGuidePin = new GameObject("GP #" + idx);
        tmpGuidePin.AddComponent(typeof(BypassGuidePinCtl));
        tmpGuidePin.transform.position = pos;
        tmpGuidePin.transform.parent = gameObject.transform;
        return tmpGuidePin;
    }


    /// <summary>
    /// Draws the sphere enclosing the renderer bounds when the object is selected.
    /// </summary>
    public void OnDrawGizmosSelected() {
        Vector3 meshCenter = GetComponent<Renderer>().bounds.center;
        float lookAheadRadius = GetComponent<Renderer>().bounds.extents.magnitude;
        Gizmos.color = Color.white;
        Gizmos.DrawWireSphere(meshCenter, lookAheadRadius);
    }
    
    /// <summary>
    /// Flattens the target to the start height. A clear path needs two rays to hit nothing: they
    /// start agentWidth/2 ahead of fromPos, are shifted agentWidth/2 to each side, and converge on
    /// toPos. With width 3 the shifts are 1.5 forward and 1.5 sideways. Either ray hitting returns
    /// false.
    /// </summary>
    public bool CanISeeIt(Vector3 fromPos, Vector3 toPos) {
        var rayHit = new RaycastHit();
        toPos.y = fromPos.y;    
        Vector3 betweenSightlineVec = toPos - fromPos;

        Transform tmpCompass = null;
        // If Start has not yet made the compass, a temporary one is built and destroyed before
        // every return.
        if (!compass) {
            GameObject tmpCompassHolder = null;
            tmpCompassHolder = new GameObject("tmpCompas");
            tmpCompassHolder.transform.parent = gameObject.transform;
            tmpCompassHolder.transform.position = Vector3.zero;
            tmpCompass = tmpCompassHolder.transform;
        }else
            tmpCompass = compass;

        tmpCompass.position = fromPos;
        tmpCompass.LookAt(toPos);
        
        Vector3 startingPosVec = fromPos + tmpCompass.TransformDirection(Vector3.forward) * agentWidth / 2;
        var newStartingPosVec = new Vector3();
        // Measured from the forward-shifted center, so both side rays share this length even
        // though they start slightly off the center line.
        float distance = Vector3.Distance(startingPosVec, toPos);

        newStartingPosVec = startingPosVec + tmpCompass.TransformDirection(Vector3.left) * agentWidth/2;
        if(Physics.Raycast(newStartingPosVec,
                        toPos - newStartingPosVec,
                        out rayHit,
                        distance)) 
		{            
            Debug.DrawRay(newStartingPosVec,
                       toPos - newStartingPosVec,
                        Color.red,
                        debugRayDuration);
      
            if (tmpCompass != compass)
                DestroyImmediate(tmpCompass.gameObject);
            return false;
        }else {
            Debug.DrawRay(newStartingPosVec,
                        toPos - newStartingPosVec,
                        Color.blue,
                        debugRayDuration);
                
            newStartingPosVec = startingPosVec + tmpCompass.TransformDirection(Vector3.right) * agentWidth/2;
            if (Physics.Raycast(newStartingPosVec,
                        toPos - newStartingPosVec,
                            out rayHit,
                            distance))
		    {                 
                 Debug.DrawRay(newStartingPosVec,
                               toPos - newStartingPosVec,
                                Color.red,
                                debugRayDuration);

                if (tmpCompass != compass)
                    DestroyImmediate(tmpCompass.gameObject);

                return false;
            }else {
		        Debug.DrawRay(newStartingPosVec,
                                toPos - newStartingPosVec,
                                Color.blue,
                                debugRayDuration);

                if (tmpCompass != compass)
                    DestroyImmediate(tmpCompass.gameObject);
                
                return true;
            }
        }        
    }


    /// <summary>
    /// Chooses the nearest pin to fromPos, skipping pins exactly at fromPos, and the nearest pin to
    /// toPos. It returns toPos when both are the same pin. Otherwise it walks the ring from the end
    /// pin and returns the first pin visible from fromPos. Failing that, it returns the start pin
    /// when it differs from the end pin, or toPos.
    /// </summary>
    public Vector3 GetBypassPoint(Vector3 fromPos, Vector3 toPos) {
        int i;
        float minDistance;
        
        
        int startingPinIdx;
        int endingPinIdx;
        int finalPinIdx;
        int tmpHolder;
       
        
        
        startingPinIdx = 0;
        minDistance = Vector3.Distance(fromPos, guidePinArray[startingPinIdx].transform.position);
        for (i = 0; i < guidePinArray.Length; i++) {
            if ((minDistance > Vector3.Distance(fromPos, guidePinArray[i].transform.position)) 
                && (Vector3.Distance(fromPos, guidePinArray[i].transform.position) != 0)) {
                startingPinIdx = i;
                minDistance = Vector3.Distance(fromPos, guidePinArray[startingPinIdx].transform.position);
            }
        }
        
        endingPinIdx = 0;
        minDistance = Vector3.Distance(toPos, guidePinArray[endingPinIdx].transform.position);
        for (i = 0; i < guidePinArray.Length; i++) {
            if (minDistance > Vector3.Distance(toPos, guidePinArray[i].transform.position)) {
                endingPinIdx = i;
                minDistance = Vector3.Distance(toPos, guidePinArray[endingPinIdx].transform.position);
            }
        }

        float cRotateSumWork = GetDistanceSumByDirection(1, startingPinIdx, endingPinIdx);
        float aRotateSumWork = GetDistanceSumByDirection(-1, startingPinIdx, endingPinIdx);

        int pathCalcIdxCtrWork = 0;

        if (cRotateSumWork == 0) {
            return toPos;
        }else {
            int cwOrAcw;
            
            // The walk runs opposite to the shorter route. With start 0, end 1 and the +1 route
            // shorter, the direction is -1, so pin 1 is tried and then pin 0, back toward the
            // agent.
            if (cRotateSumWork < aRotateSumWork)
                cwOrAcw = -1;
            else
                cwOrAcw = 1;

            tmpHolder = endingPinIdx;
            finalPinIdx = -1;
            
            while (true) {
                if (CanISeeIt(fromPos, guidePinArray[tmpHolder].transform.position)) {
                    finalPinIdx = tmpHolder;
                } else {
                    tmpHolder = GetNextIdxByDir(cwOrAcw, tmpHolder);
                }
                
                pathCalcIdxCtrWork++;
                // Caps the search at one more check than there are pins, so a fully blocked ring
                // still ends.
                if (pathCalcIdxCtrWork > guidePinArray.Length) {
                    break;
                }

                if (finalPinIdx != -1) {
                    break;
                }
            }
           
            return (finalPinIdx != -1) ? guidePinArray[finalPinIdx].transform.position
                                       : (startingPinIdx != endingPinIdx) ? guidePinArray[startingPinIdx].transform.position
                                                                          : toPos;

        }
        
    }
    
    /// <summary>
    /// Returns fromPos, the start pin, each pin passed along the shorter ring direction, the end
    /// pin and toPos. With four pins, start 3, end 1 and +1 shorter, this gives [from, p3, p0, p1,
    /// to]. When start and end match, only the two endpoints are returned.
    /// </summary>
    public Vector3[] GetBypassPath(Vector3 fromPos, Vector3 toPos) {
        int i;
        float minDistance;
        
        
        int startingPinIdx;
        int endingPinIdx;
        
        int tmpHolder;
       
        Vector3[] ret = null;
        Array newGuidePinArray = new Array();
        
        
        
        startingPinIdx = 0;
        minDistance = Vector3.Distance(fromPos, guidePinArray[startingPinIdx].transform.position);
        for (i = 0; i < guidePinArray.Length; i++) {
            if ((minDistance > Vector3.Distance(fromPos, guidePinArray[i].transform.position)) 
                && (Vector3.Distance(fromPos, guidePinArray[i].transform.position) != 0)) {
                startingPinIdx = i;
                minDistance = Vector3.Distance(fromPos, guidePinArray[startingPinIdx].transform.position);
            }
        }
        
        endingPinIdx = 0;
        minDistance = Vector3.Distance(toPos, guidePinArray[endingPinIdx].transform.position);
        for (i = 0; i < guidePinArray.Length; i++) {
            if (minDistance > Vector3.Distance(toPos, guidePinArray[i].transform.position)) {
                endingPinIdx = i;
                minDistance = Vector3.Distance(toPos, guidePinArray[endingPinIdx].transform.position);
            }
        }
        

        float cRotateSumWork = GetDistanceSumByDirection(1, startingPinIdx, endingPinIdx);
        float aRotateSumWork = GetDistanceSumByDirection(-1, startingPinIdx, endingPinIdx);


        if (cRotateSumWork == 0) {
            newGuidePinArray.Push(fromPos);
            newGuidePinArray.Push(toPos);

            ret = newGuidePinArray.ToBuiltin(typeof(Vector3)) as Vector3[];
		    return ret;
        }else {
            int cwOrAcw;
            
            if (cRotateSumWork < aRotateSumWork)
                cwOrAcw = 1;
            else
                cwOrAcw = -1;

            newGuidePinArray.Push(fromPos);
            newGuidePinArray.Push(guidePinArray[startingPinIdx].transform.position);
            
            tmpHolder = GetNextIdxByDir(cwOrAcw, startingPinIdx);
            while (tmpHolder != endingPinIdx) {
                newGuidePinArray.Push(guidePinArray[tmpHolder].transform.position);
                tmpHolder = GetNextIdxByDir(cwOrAcw, tmpHolder);
            }
            
            newGuidePinArray.Push(guidePinArray[endingPinIdx].transform.position);
            newGuidePinArray.Push(toPos);
            
            ret = newGuidePinArray.ToBuiltin(typeof(Vector3)) as Vector3[];
		    return ret;
        }

    }

    /// <summary>
    /// Direction 1 steps forward and -1 backward, wrapping at both ends. Any other direction
    /// returns idx unchanged.
    /// </summary>
    public int GetNextIdxByDir(int dir, int idx) {
        int ret = idx;
        if (dir == 1) {
            ret = idx + 1;
            if (ret >= guidePinArray.Length)
                ret = 0;

        } else if (dir == -1) {
            ret = idx - 1;
            if (ret < 0)
                ret = guidePinArray.Length - 1;

        }

        return ret;
    }

    /// <summary>
    /// Adds up the pin-to-pin lengths stepping from fromIdx in dir until toIdx is reached. From 3
    /// to 1 in +1 on four pins this sums edges 3→0 and 0→1.
    /// </summary>
    public float GetDistanceSumByDirection(int dir, int fromIdx, int toIdx) {
        if (fromIdx == toIdx)
            return 0;

        int currentIdx = fromIdx;
        float distanceSum = 0;
        int nextIdx;
        while (currentIdx != toIdx) {
            nextIdx = GetNextIdxByDir(dir, currentIdx);
            distanceSum += Vector3.Distance(guidePinArray[currentIdx].transform.position,
                                            guidePinArray[nextIdx].transform.position);
            currentIdx = nextIdx;
        }

        return distanceSum;
    }
}

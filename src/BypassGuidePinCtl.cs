/*
 * Draws a wire sphere for each guide pin in the editor. Under a BypassGuide parent the radius is
 * half agentWidth; otherwise a red sphere of radius 1 is drawn. Selected pins under a guide draw
 * cyan. Unselected ones draw yellow only when the parent's showGuidePin is set, while pins without
 * a guide parent always draw red.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BypassGuidePinCtl : MonoBehaviour 
{
    public void OnDrawGizmosSelected() {
        float radius;
        Color drawingColor;

        BypassGuide parentBypassGuide = null;
        if(transform.parent)
			parentBypassGuide = transform.parent.gameObject.GetComponent(typeof(BypassGuide)) as BypassGuide;
        if (parentBypassGuide) {
            radius = parentBypassGuide.agentWidth / 2;
            drawingColor = Color.cyan;
        }else {
            radius = 1;
            drawingColor = Color.red;
        }
        
        DrawInfo(radius, drawingColor);
    }

    public void OnDrawGizmos() {
        float radius;
        Color drawingColor;

        BypassGuide parentBypassGuide = null;

        if(transform.parent)
         	parentBypassGuide = transform.parent.gameObject.GetComponent(typeof(BypassGuide)) as BypassGuide;
        if (parentBypassGuide) {
            radius = parentBypassGuide.agentWidth / 2;
            drawingColor = Color.yellow;
        }else{
            radius = 1;
            drawingColor = Color.red;
        }

        if (parentBypassGuide) {
            if (parentBypassGuide.showGuidePin)
                DrawInfo(radius, drawingColor);
        }else
            DrawInfo(radius, drawingColor);
        
    }

    public void DrawInfo(float radius, Color col) {

        Gizmos.color = col;
        Gizmos.DrawWireSphere(transform.position, radius);
        
    }
}

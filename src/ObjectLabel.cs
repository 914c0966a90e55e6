using System;
using UnityEngine;

/// <summary>
/// Keeps a GUIText at its target's place on screen, in viewport coordinates.
/// </summary>
[Serializable]
public class ObjectLabel : MonoBehaviour
{
	public Transform target;

	public virtual void Update()
	{
		if (target && Camera.main)
		{
			transform.position = Camera.main.WorldToViewportPoint(target.position);
		}
	}
}

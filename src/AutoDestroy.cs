/*
 * Destroys its own game object once the particle system fetched in Awake reports that it has
 * stopped.
 */
using System;
using UnityEngine;

[Serializable]
public class AutoDestroy : MonoBehaviour
{
	public ParticleSystem tmpPtclObj;
	
	public AutoDestroy()
	{
	}
	
	public virtual void Awake()
	{
		tmpPtclObj = (ParticleSystem)gameObject.GetComponent(typeof(ParticleSystem));
	}
	
	public virtual void Update()
	{
		if (tmpPtclObj.isStopped)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
	}
	
	public virtual void Main()
	{
	}
}

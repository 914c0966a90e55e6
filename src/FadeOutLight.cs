/*
 * Fades the attached light's intensity linearly from its start value toward zero over 0.8 seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class FadeOutLight : MonoBehaviour
{
	public float startIntensity;
	
	public float count;
	
	public float duration;
	
	public FadeOutLight()
	{
	}
	
	public virtual void Start()
	{
		duration = 0.8f;
		count = 0;
		startIntensity = GetComponent<Light>().intensity;
	}
	
	public virtual void Update()
	{
		if (!(count / duration >= 1))
		{
			GetComponent<Light>().intensity = Mathf.Lerp(startIntensity, 0, count / duration);
			// Advancing after the lerp keeps full intensity on the first frame.
			count += Time.deltaTime;
		}
	}
	
	public virtual void Main()
	{
	}
}

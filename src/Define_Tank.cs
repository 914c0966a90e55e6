/*
 * Holds serializable tank data: shell stats, upgrade entries with eleven-slot name, cost and value
 * arrays, and per-part damage multipliers. CalcDamageByPart scales a hit's damage by the
 * multiplier for the struck part and region. Every multiplier starts at 1, so damage is unchanged
 * until a value is set.
 */
using UnityEngine;
using System;


	
[Serializable]
public class ShellInfo
{
	public string id;
	
	public string name;

	public float damage;

	public float range;

	public ShellInfo()
	{
	}
}



[Serializable]
public class UpgradeInfo
{
	public string title;
	
	public int arrayLength;

	public string[] name;

	public int[] cost;

	public string[] val;
	
	public float step;
	
	public int max;
	
	public string description;

	public UpgradeInfo()
	{
		arrayLength = 0;
		// The eleven slots are fixed here, while arrayLength starts at 0 and is kept apart from
		// them.
		name = new string[11];
		cost = new int[11];
		val = new string[11];
	}
}



[Serializable]
public class DamageByPartInfo
{
	public float body_front;

	public float body_left;

	public float body_right;

	public float body_rear;

	public float turret_front;

	public float turret_left;

	public float turret_right;

	public float turret_rear;

	public float track;

	public DamageByPartInfo()
	{
		body_front = 1;
		body_left = 1;
		body_right = 1;
		body_rear = 1;
		turret_front = 1;
		turret_left = 1;
		turret_right = 1;
		turret_rear = 1;
		track = 1;
	}
	
	/// <summary>
	/// Picks one multiplier from part and region; for example, damage 40 on the turret's left with
	/// turret_left 0.5 returns 20.
	/// </summary>
	public virtual float CalcDamageByPart(float damage, TK_HIT_PART hitPart, TK_HIT_REGION hitRegion)
	{
		var finalDamage = damage;
		if (hitPart == TK_HIT_PART.Body)
		{
			if (hitRegion == TK_HIT_REGION.Front)
			{
				finalDamage = damage * body_front;
			}
			else
			if (hitRegion == TK_HIT_REGION.Left)
			{
				finalDamage = damage * body_left;
			}
			else
			if (hitRegion == TK_HIT_REGION.Right)
			{
				finalDamage = damage * body_right;
			}
			else
			if (hitRegion == TK_HIT_REGION.Rear)
			{
				finalDamage = damage * body_rear;
			}
			else
			{
				// Regions other than the four sides leave damage unscaled.
				finalDamage = damage;
			}
		}
		if (hitPart == TK_HIT_PART.Turret)
		{
			if (hitRegion == TK_HIT_REGION.Front)
			{
				finalDamage = damage * turret_front;
			}
			else
			if (hitRegion == TK_HIT_REGION.Left)
			{
				finalDamage = damage * turret_left;
			}
			else
			if (hitRegion == TK_HIT_REGION.Right)
			{
				finalDamage = damage * turret_right;
			}
			else
			if (hitRegion == TK_HIT_REGION.Rear)
			{
				finalDamage = damage * turret_rear;
			}
			else
			{
				finalDamage = damage;
			}
		}
		// Both tracks share one multiplier and ignore the region.
		if (hitPart == TK_HIT_PART.LeftTrack || hitPart == TK_HIT_PART.RightTrack)
		{
			finalDamage = damage * track;
		}
		// Any other part returns the damage unchanged.
		return finalDamage;
	}
}

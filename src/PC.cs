/*
 * Player-character layer over Character that tracks experience and regenerates health and mana
 * over time. Initialize restores experience to experienceAtStart and zeroes both regeneration
 * timers before calling the base setup. Each Update method adds UnityEngine.Time.deltaTime to its
 * timer, so they are driven per frame. A timer only advances while its pool is not full, and each
 * completed interval restores a fraction of the maximum taken from GetFinalStats.
 */
using System;

[Serializable]
public class PC : Character
{
	public int experienceAtStart;
	private int experience;

	#region Regeneration
	/// <summary>
	/// This is the fraction of the final maximum restored per interval; with 0.1 and a healthMax of
	/// 200, each interval restores 20.
	/// </summary>
	public float healthRegenerationPercentFromMax;
	public float manaRegenerationPercentFromMax;
	/// <summary>
	/// Interval length in seconds between regeneration ticks.
	/// </summary>
	public float healthRegenerationTimeTransition;
	public float manaRegenerationTimeTransition;
	private float healthRegenerationTimeTransitionCurrent;
	private float manaRegenerationTimeTransitionCurrent;
	#endregion

	public PC ()
	{
			healthRegenerationPercentFromMax = 0.1f;
			manaRegenerationPercentFromMax = 0.1f;
			healthRegenerationTimeTransition = 1;
			manaRegenerationTimeTransition = 1;
			healthRegenerationTimeTransitionCurrent = 1;
			manaRegenerationTimeTransitionCurrent = 1;
	}

	#region Initialization
	/// <summary>
	/// Zeroes the timers that the constructor set to 1, so the first tick comes one full interval
	/// after initialization.
	/// </summary>
	public override void Initialize(Weapon weapon)
	{
		experience = experienceAtStart;
		healthRegenerationTimeTransitionCurrent = 0;
		manaRegenerationTimeTransitionCurrent = 0;
		base.Initialize(weapon);
	}

	#endregion

	#region Experience
	/// <summary>
	/// Also overwrites experienceAtStart, so a later Initialize keeps this value instead of
	/// reverting to the old start value.
	/// </summary>
	public virtual void SetExperience(int points)
	{
		experience = points;
		experienceAtStart = experience;
	}

	/// <summary>
	/// Has no bounds check, so negative points lower experience.
	/// </summary>
	public virtual void AddExperience(int points)
	{
		experience+=points;
	}

	public virtual int GetExperience()
	{
		return experience;
	}
	#endregion
	
	#region Regeneration
	public virtual void UpdateHealthRegeneration()
	{
		if( !HealthIsFull() )
		{

			// The timer only advances while health is below full, so any leftover fraction waits
			// unchanged while health is full.
			healthRegenerationTimeTransitionCurrent+= UnityEngine.Time.deltaTime;
			if( healthRegenerationTimeTransitionCurrent >= healthRegenerationTimeTransition )
			{
				// At most one heal is applied per call even if several intervals passed. With an
				// interval of 1 and a 2.5 s frame, there is one heal, and the loop leaves 0.5 on
				// the timer.
				AddOrSustractHP(healthRegenerationPercentFromMax*GetFinalStats().main.healthMax);
				while(healthRegenerationTimeTransitionCurrent >= healthRegenerationTimeTransition) healthRegenerationTimeTransitionCurrent-=healthRegenerationTimeTransition;
			}
		}
	}
	
	public virtual void UpdateManaRegeneration()
	{
		if( !ManaIsFull() )
		{
			manaRegenerationTimeTransitionCurrent+= UnityEngine.Time.deltaTime;
			if( manaRegenerationTimeTransitionCurrent >= manaRegenerationTimeTransition )
			{
				// Same single-tick rule as health, scaled by manaMax from the final stats.
				AddOrSustractMP(manaRegenerationPercentFromMax*GetFinalStats().main.manaMax);
				while(manaRegenerationTimeTransitionCurrent >= manaRegenerationTimeTransition) manaRegenerationTimeTransitionCurrent-=manaRegenerationTimeTransition;
			}
		}
	}
	#endregion

}

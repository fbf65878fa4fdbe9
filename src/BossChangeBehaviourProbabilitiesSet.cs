/*
 * Picks a behaviour name from an ordered list of weighted options.
 */
using System;
using UnityEngine;

[Serializable]
public class BossChangeBehaviourProbabilitiesSet
{
    public BossChangeBehaviourProbabilities[] behaviours;

	/// <summary>
	/// Each option except the last gets its own roll from 0 to 99, and the first success wins; the
	/// last option is the fallback. For [50, 30, x]: first 50%, second 15%, last 35%. A null or
	/// empty list returns the sentinel.
	/// </summary>
	public virtual string GetRandomBehaviour()
    {
        if (this.behaviours==null || this.behaviours.Length<1)
            return BossBehaviourComplements.BOSS_BEHAVIOUR_DO_NOT_CHANGE;
        
        
        int iRand;
        int bhlen = this.behaviours.Length-1;
		for (iRand=0; (iRand < bhlen); ++iRand)
        {
            if (UnityEngine.Random.Range(0, 100) < this.behaviours[iRand].percentChances)
                break;
        }
        return this.behaviours[iRand].changeToBehaviour;
    }
}

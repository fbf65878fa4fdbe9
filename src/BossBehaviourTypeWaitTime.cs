/*
 * Waits for a random time drawn on each activation and then chooses the next behaviour.
 */
using System;
using UnityEngine;

[Serializable]
public class BossBehaviourTypeWaitTime : BossBehaviourType
{
    public RangeFloat duration;
    
    private float durationCurrent;
    private float timeCurrent;

    public virtual void Activate ()
    {
        if (!(this.on))
            return;
        
        // A new duration is drawn on each activation.
        this.durationCurrent = this.duration.GetRandomVal();
        this.timeCurrent = 0;
    }
    
    public virtual string Update ()
    {
        if (!(this.on))
            return BossBehaviourComplements.BOSS_BEHAVIOUR_DO_NOT_CHANGE;
        
        if (this.timeCurrent < this.durationCurrent)
            this.timeCurrent += Time.deltaTime;
        
        // A duration of zero or less finishes on the first update.
        return this.timeCurrent < this.durationCurrent ? BossBehaviourComplements.BOSS_BEHAVIOUR_DO_NOT_CHANGE : this.GetRandomBehaviourToChangeWhenFinish();
    }
}

/*
 * Chases the closest good guy, aiming again every timeToUpdateTarget seconds. It finishes once
 * that opponent is within areaRange; with no checkable opponent it keeps going.
 */
using System;

[Serializable]
public class BossBehaviourTypeGotoClosestTarget : BossBehaviourTypeFromDistance
{
    public virtual void Activate ()
    {
        if (!(this.on))
            return;
        
        this.timeToUpdateTargetCurrent = 0;
        // Aims right away so the chase starts on the frame it is activated.
        this.UpdateTarget();
    }
    
    public virtual string Update ()
    {
        if (!(this.on))
            return BossBehaviourComplements.BOSS_BEHAVIOUR_DO_NOT_CHANGE;
        
        if (this.UpdateTime())
            this.UpdateTarget();
        
        return !this.bossOwner.CurrentOponentIsInArea(this.areaRange) ? BossBehaviourComplements.BOSS_BEHAVIOUR_DO_NOT_CHANGE : this.GetRandomBehaviourToChangeWhenFinish();
    }

    public virtual void UpdateTarget ()
    {
        this.bossOwner.UpdateCurrentOponent();
        this.bossOwner.SearchForCurrentOponent();
    }
}

/*
 * Groups five behaviour types under one name and one animation. Start gives the owner to each
 * type, and Activate stops movement, plays the animation and resets each type. Update polls the
 * types in a fixed order and returns the first request for a change.
 */
using System;

[Serializable]
public class BossBehaviourSet
{
    public string name="";
    public string animation="idle";
    public BossBehaviourTypeWaitTime waitTime;
    public BossBehaviourTypeGotoClosestTarget gotoClosestTarget;
    public BossBehaviourTypeEscapeFromClosestTarget escapeFromClosestTarget;
    public BossBehaviourTypeWander wander;
    public BossBehaviourTypeEffect castEffect;
    
    private BossBehaviour bossOwner;

    public virtual void Start (BossBehaviour newBossOwner)
    {
        this.bossOwner = newBossOwner;
        
        this.waitTime.Start(this.bossOwner);
        this.gotoClosestTarget.Start(this.bossOwner);
        this.escapeFromClosestTarget.Start(this.bossOwner);
        this.wander.Start(this.bossOwner);
        this.castEffect.Start(this.bossOwner);
    }
    
    /// <summary>
    /// Uses the owner stored by Start, so Start must have run first.
    /// </summary>
    public virtual void Activate (BossBehaviour newBossOwner)
    {
        this.bossOwner.StopGoto();
        this.bossOwner.PlayAnim(this.animation);
        
        this.waitTime.Activate();
        this.gotoClosestTarget.Activate();
        this.escapeFromClosestTarget.Activate();
        this.wander.Activate();
        this.castEffect.Activate();
    }
    
    /// <summary>
    /// Polls in the order wait, goto, escape, wander, cast, and returns the first result that is
    /// not the sentinel. Types later in the order are not ticked on that frame.
    /// </summary>
    public virtual string Update ()
    {
        System.String behaviour = null;
        
        behaviour = this.waitTime.Update();
        if (behaviour != BossBehaviourComplements.BOSS_BEHAVIOUR_DO_NOT_CHANGE)
            return behaviour;
        
        behaviour = this.gotoClosestTarget.Update();
        if (behaviour != BossBehaviourComplements.BOSS_BEHAVIOUR_DO_NOT_CHANGE)
            return behaviour;
        
        behaviour = this.escapeFromClosestTarget.Update();
        if (behaviour != BossBehaviourComplements.BOSS_BEHAVIOUR_DO_NOT_CHANGE)
            return behaviour;
        
        behaviour = this.wander.Update();
        if (behaviour != BossBehaviourComplements.BOSS_BEHAVIOUR_DO_NOT_CHANGE)
            return behaviour;
        
        behaviour = this.castEffect.Update();
        return behaviour != BossBehaviourComplements.BOSS_BEHAVIOUR_DO_NOT_CHANGE ? behaviour : BossBehaviourComplements.BOSS_BEHAVIOUR_DO_NOT_CHANGE;
    }
}

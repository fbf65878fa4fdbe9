/*
 * Casts a spell. Activate resets the timer and tells the spell it has started. Update counts up to
 * timeToDropEffect, sends the effect once, and finishes when the current animation stops.
 */
using System;
using UnityEngine;

[Serializable]
public class BossBehaviourTypeEffect : BossBehaviourType
{
    public Spell properties;
    
    private float effectTimeToSendCurrent;
    private bool effectHasBeenSend;

    public override void Start (BossBehaviour newBossOwner)
    {
        base.Start(newBossOwner);
        
        this.properties.Initialize(this.bossOwner.gameObject);
    }

    public virtual void Activate ()
    {
        // Runs even when the type is off, so the spell is still told that it started.
        this.effectTimeToSendCurrent = 0;
        this.effectHasBeenSend = false;
        this.properties.ReceiveMessageSpellStarts(this.bossOwner.gameObject);
    }
    
    public virtual string Update ()
    {
        if ((!(this.on)))
            return BossBehaviourComplements.BOSS_BEHAVIOUR_DO_NOT_CHANGE;
        
        if (!(this.effectHasBeenSend))
        {
            // The timer stops at the threshold, so a timeToDropEffect of zero or less sends the
            // effect on the first update.
            if ((this.effectTimeToSendCurrent < this.properties.timeToDropEffect))
                this.effectTimeToSendCurrent += Time.deltaTime;

            if ((this.effectTimeToSendCurrent >= this.properties.timeToDropEffect))
            {
                this.bossOwner.SendEffect(this.properties.effect);
                this.properties.ReceiveMessageEffectApplies(this.bossOwner.gameObject);
                this.effectHasBeenSend = true;
            }
        }
        
        // Finishing depends only on the animation, whether or not the effect has been sent.
        if (!(this.bossOwner.CurrentAnimIsPlaying()))
        {
            this.properties.ReceiveMessageAnimEnds(this.bossOwner.gameObject);
            return this.GetRandomBehaviourToChangeWhenFinish();
        } else { 
            return BossBehaviourComplements.BOSS_BEHAVIOUR_DO_NOT_CHANGE;
        }
    }
}

/*
 * Wanders on headings offset at random from the direction to the current opponent. It picks a new
 * heading after a random time and finishes after a random number of timer runs.
 */
using System;
using UnityEngine;

[Serializable]
public class BossBehaviourTypeWander : BossBehaviourType
{
    public RangeFloat timeToChangeAngle;
    public RangeFloat angleSizeChange;
    public RangeInt turningTimes;
    
    private float timeToChangeAngleCurrent;
    private float timeToChangeAngleTotalCurrent;
    private int turningTimesCurrent;
    private int turningTimesTotalCurrent;
    
    public override void Start(BossBehaviour newBossOwner) {
        base.Start (newBossOwner);
    }

    public virtual void Activate ()
    {
        if (!(this.on))
            return;
        
        this.turningTimesCurrent = 0;
        // Number of timer runs before the wander finishes.
        this.turningTimesTotalCurrent = this.turningTimes.GetRandomVal();
        this.Wander();
    }

    /// <summary>
    /// Range(0, 2) with ints returns 0 or 1, which flips the offset's sign half the time. An
    /// opponent at 170 degrees with an offset of 30 gives 200, which wraps to -160. A current
    /// opponent is required.
    /// </summary>
    public virtual void Wander ()
    {
        float wanderAngle = this.angleSizeChange.GetRandomVal();
        if (UnityEngine.Random.Range(0, 2) == 1)
            wanderAngle = -wanderAngle;
        
        wanderAngle = this.bossOwner.GetAngleInRanges(this.bossOwner.GetAngleWTFromCurrentOponent()+wanderAngle);
        this.bossOwner.SearchForWT(wanderAngle);
        
        this.timeToChangeAngleCurrent = 0;
        this.timeToChangeAngleTotalCurrent = this.timeToChangeAngle.GetRandomVal();
    }
    
    /// <summary>
    /// The counter grows each time a timer runs out. With a total of 3, Activate sets the first
    /// heading, counts 1 and 2 set new ones, and count 3 finishes. A total of 1 or less finishes
    /// when the first timer ends.
    /// </summary>
    public virtual string Update ()
    {
        if ((!(this.on)))
            return BossBehaviourComplements.BOSS_BEHAVIOUR_DO_NOT_CHANGE;
        
        if ((this.timeToChangeAngleCurrent < this.timeToChangeAngleTotalCurrent))
            this.timeToChangeAngleCurrent += Time.deltaTime;
        
        if ((this.timeToChangeAngleCurrent >= this.timeToChangeAngleTotalCurrent))
        {
            this.turningTimesCurrent++;
            if ((this.turningTimesCurrent >= this.turningTimesTotalCurrent))
                return this.GetRandomBehaviourToChangeWhenFinish();
            this.Wander();
        }

        return BossBehaviourComplements.BOSS_BEHAVIOUR_DO_NOT_CHANGE;
    }
}

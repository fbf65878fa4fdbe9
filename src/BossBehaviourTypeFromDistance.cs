/*
 * Provides the repeating timer and the range shared by the chase and escape behaviours.
 */
using System;
using UnityEngine;

[Serializable]
public class BossBehaviourTypeFromDistance : BossBehaviourType
{
    public float timeToUpdateTarget = (0.5f);
    public float areaRange = (2.5f);
    
    protected float timeToUpdateTargetCurrent = 0;

    /// <summary>
    /// Returns true once per period and then resets to zero, dropping any overshoot. With 0.5 at 60
    /// frames per second this is about every 30 frames. A period of zero or less returns true every
    /// frame.
    /// </summary>
    public virtual bool UpdateTime ()
    {
        if ((this.timeToUpdateTargetCurrent < this.timeToUpdateTarget))
            this.timeToUpdateTargetCurrent += Time.deltaTime;
        
        if ((this.timeToUpdateTargetCurrent >= this.timeToUpdateTarget))
        {
            if (this.timeToUpdateTargetCurrent != 0)
                this.timeToUpdateTargetCurrent = 0;
            return true;
        }
        else
            return false;
    }
}

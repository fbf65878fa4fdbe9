/*
 * Movement stats: a speed plus one active shock state. Each shock method replaces whatever shock
 * was active. Set copies both speed and shock. Add sums the speeds but takes the other shock only
 * when it is not NONE, so adding a neutral modifier keeps the current shock.
 */
using System;

[Serializable]
public class CharStatsMove {
    public float speed;

    private ShockOn shockOn;
    

    public virtual void Set(CharStatsMove m)
    {
        speed = m.speed;

        shockOn = m.GetShockOn();
    }

    public virtual void Add(CharStatsMove m)
    {
        speed += m.speed;
        if(m.GetShockOn() != ShockOn.NONE) shockOn = m.GetShockOn();  //allow shock override on stats  
    }
    
    public virtual void ResetShocks()
    {
        shockOn = ShockOn.NONE;
    }

    public virtual void Knockback()
    {
        ResetShocks();
        shockOn = ShockOn.KNOCKBACK;
    }
   
    public virtual void Knockdown()
    {
        ResetShocks();
        shockOn = ShockOn.KNOCKDOWN;
    }
    
    public virtual void Stun()
    {
        ResetShocks();
        shockOn = ShockOn.STUN;
    }
    
    public virtual void Freeze()
    {
        ResetShocks();
        shockOn = ShockOn.FREEZE;
    }
    
    public virtual void SpeedChange()
    {
        ResetShocks();
        shockOn = ShockOn.SPEED_CHANGE;
    }
    
     public virtual ShockOn GetShockOn()
    {
        return shockOn;
    }
}

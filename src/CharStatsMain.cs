/*
 * Health and mana with their maximums, held as floats. Set copies all four and Add sums them field
 * by field; Add does not clamp current values to the maximums.
 */
using System;

[Serializable]
public class CharStatsMain {
    public float health;
    public float mana;
    public float healthMax;
    public float manaMax;


    public virtual void Set(CharStatsMain m)
    {
        health = m.health;
        mana = m.mana;
        healthMax = m.healthMax;
        manaMax = m.manaMax;
    }

    public virtual void Add(CharStatsMain mPlus)
    {
        health += mPlus.health;
        mana += mPlus.mana;
        healthMax += mPlus.healthMax;
        manaMax += mPlus.manaMax;
    }
}

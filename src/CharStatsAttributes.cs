/*
 * Four integer attributes. Set copies all four from another instance, and Add sums another
 * instance's values into these, field by field.
 */
using System;

[Serializable]
public class CharStatsAttributes {
    public int strength;
    public int ranged;
    public int magic;
    public int defense;


    public virtual void Set(CharStatsAttributes a)
    {
        strength = a.strength;
        ranged = a.ranged;
        magic = a.magic;
        defense = a.defense;
    }

    public virtual void Add(CharStatsAttributes aPlus)
    {
        strength += aPlus.strength;
        ranged += aPlus.ranged;
        magic += aPlus.magic;
        defense += aPlus.defense;
    }
}

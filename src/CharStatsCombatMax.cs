/*
 * Five integer values: a base and one per element. Set overwrites them from another instance, and
 * Add accumulates another instance's values field by field, so repeated Add calls stack their
 * contributions.
 */
using System;
using UnityEngine;

[Serializable]
public class CharStatsCombatMax {
    public int @base;
    public int fire;
    public int ice;
    public int acid;
    public int lightning;


    public virtual void  Set ( CharStatsCombatMax cm  ){
        @base = cm.@base;
        fire = cm.fire;
        ice = cm.ice;
        acid = cm.acid;
        lightning = cm.lightning;
    }

    public virtual void Add ( CharStatsCombatMax cmPlus ){
        @base += cmPlus.@base;
        fire += cmPlus.fire;
        ice += cmPlus.ice;
        acid += cmPlus.acid;
        lightning += cmPlus.lightning;
    }
}

/*
 * Equipment item that only reports its type as a ring; everything else comes from Equipment.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public partial class Ring : Equipment
{
    public Ring()
    {
    }

    public override UssableTypes getType()
    {
        return UssableTypes.RING;
    }
}

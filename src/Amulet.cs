/*
 * Equipment subtype whose getType reports the amulet usable type.
 */
using System;

[Serializable]
public class Amulet : Equipment {
    public override UssableTypes getType()
    {
        return UssableTypes.AMMULET;
    }
}

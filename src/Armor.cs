/*
 * Equipment subtype whose getType reports the armor usable type.
 */
using System;

[Serializable]
public class Armor : Equipment {
    public override UssableTypes getType()
    {
        return UssableTypes.ARMOR;
    }
}

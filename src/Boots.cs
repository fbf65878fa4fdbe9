/*
 * Equipment subtype whose getType reports the boots usable type.
 */
using System;

[Serializable]
public class Boots : Equipment {
    public override UssableTypes getType()
    {
        return UssableTypes.BOOTS;
    }
}

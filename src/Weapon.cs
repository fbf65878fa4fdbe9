/*
 * Equipment that carries a weapon type and its own attack effect. After base initialization it
 * stores the generation data's weapon type. initializeEffect builds the effect field by field from
 * EffectData, and applyEffectModifiers then fills its modifier list, so the two must run in that
 * order. The weapon category is computed from the mesh id, and getWeaponTypeName turns it into a
 * display label.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public partial class Weapon : Equipment
{
    public WeaponType weaponType;
    public Effect effect;

    public Weapon()
    {
    }

    public override UssableTypes getType()
    {
        return UssableTypes.WEAPON;
    }

    public override bool initialize(ItemGenerationData gd, int qualityLevel, string qualityName, eStats mainAttribute, int playerLevel, float max)
    {
        base.initialize(gd, qualityLevel, qualityName, mainAttribute, playerLevel, max);
        weaponType = gd.weaponType;
        return false;
    }

    public virtual eWeaponTypes getWeaponType()
    {
        // E.g. mesh id 1234 gives (1234 - 1000) / 100 = 2 by integer division, which is then cast
        // to eWeaponTypes.
        return (eWeaponTypes)((this.meshID - 1000) / 100);
    }

    public virtual string getWeaponTypeName()
    {
        eWeaponTypes wpType;
        wpType = this.getWeaponType();

        switch (wpType)
        {
            case eWeaponTypes.BLADED_STAFF:
                return "Bladed Staff";
            case eWeaponTypes.BAT:
                return "Bat";
            case eWeaponTypes.SWORD:
                return "Sword";
            case eWeaponTypes.AXE:
                return "Axe";
            case eWeaponTypes.HAMMER:
                return "Hammer";
            case eWeaponTypes.PISTOL:
                return "Pistol";
            case eWeaponTypes.SHATTERGUN:
                return "Shattergun";
            case eWeaponTypes.SMG:
                return "SMG";
            case eWeaponTypes.BONE_STAFF:
                return "Bone Staff";
            case eWeaponTypes.WOOD_STAFF:
                return "Wood Staff";
            default:
                // Categories without a case, and mesh ids that map outside the listed values, give
                // an empty name.
                return System.String.Empty;
        }
    }

    protected override void initializeEffect(EffectData eff)
    {
        this.effect = new Effect();

        // The self and opponent flags are derived from the target type, which is also kept as it
        // is.
        this.effect.targetSelf = Item.IsEffectTargetSelf(eff.targetType);
        this.effect.targetOponent = Item.IsEffectTargetOponent(eff.targetType);
        this.effect.targetSpecificType = eff.targetType;

        this.effect.entsQuant = eff.entsQuant;
        this.effect.entsQuantChances = eff.entsQuantChances;

        this.effect.style = (EffectStyle)(eff.style);
        this.effect.arcSize = eff.arcSize;

        this.effect.collidedType = (CollidingType)(eff.collidedType);
        this.effect.collidedSpeed = eff.collidedSpeed;
        this.effect.collidedDuration = eff.collidedDuration;

        this.effect.localicedType = eff.localicedType;
        this.effect.localicedDuration = eff.localicedDuration;

        this.effect.areaRange = eff.areaRange;
        this.effect.areaUseCone = eff.areaUseCone;
    }

    protected override void applyEffectModifiers(UnityScript.Lang.Array mods)
    {
        // Without an earlier initializeEffect the error is logged and the weapon gets no
        // modifiers.
        if (this.effect == null)
        {
            Debug.LogError("Unable to apply effect modifiers. you must call initializeEffect before.");
        }
        else
        {
            int i = 0;
            // The array is sized to the input, and each entry is coerced to Modifier in input
            // order; an empty input gives an empty array.
            this.effect.modifiers = new Modifier[mods.length];
            foreach (System.Object mod in new UnityScript.Lang.Array((IEnumerable)mods))
            {
                this.effect.modifiers[i++] = ((Modifier)Boo.Lang.Runtime.RuntimeServices.Coerce(mod, typeof(Modifier)));
            }
        }
    }

    public override string compountName(string basicName, UssableTypes itemType)
    {
        return base.compountName(basicName, itemType);
    }
}

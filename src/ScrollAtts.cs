/*
 * Component on a scroll object that holds the spell it casts and passes an owner on to that
 * spell's visual setup.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public partial class ScrollAtts : MonoBehaviour
{
    public int originalOwnerEntitySubSubType = EntityTypes.PLAYER_SUBSUBTYPE_KNIGHT;
    public Spell spell;

    public virtual void Initialize(GameObject entityOwner)
    {
        this.spell.Initialize(entityOwner);
    }

    public virtual void Main()
    {
        // do nothing
    }
}

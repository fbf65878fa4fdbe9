/*
 * Consumable item that casts a spell through the player's controller. Its spell data is not
 * generated: it is looked up by spellID in the inventory's list of scroll objects, and
 * setReference copies that spell's images, title, value and quickbar flag onto the item. use casts
 * through PlayerController.CastScroll and takes one from the stack only when the cast succeeds,
 * removing the item once the count reaches zero. Cloning rebuilds the copy's spell link from its
 * spellID.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public partial class Scroll : Consumable
{
    /// <summary>
    /// Index into the inventory's scroll list, and also the ScrollType passed when casting.
    /// </summary>
    public int spellID = 0;
    public Spell spellReference = null;
    public PlayerController playerController = null;

    public Scroll()
    {
    }

    public override bool initialize(ItemGenerationData gd, int qualityLevel, string qualityName, eStats mainAttribute, int playerLevel, float max)
    {
        if (playerController == null)
        {
            playerController = ((PlayerController)PlayerController.getPlayer().GetComponent(typeof(PlayerController)));
        }
        // Derives the scroll index from the item id by a fixed offset; setReference then fills in
        // the displayed fields from that scroll's spell.
        this.setReference(gd.itemID - 47);
        return true;
    }

    public override UssableTypes getType()
    {
        return UssableTypes.SCROLL;
    }

    public override bool ussableFromQuickbar()
    {
        // Reads the spell's flag, so setReference must have run first.
        return this.spellReference.clickableInQuickbar;
    }

    public override void use()
    {
        if (this.playerController.CastScroll((ScrollType)(this.spellID)))
        {
            // Only a successful cast uses up a scroll; e.g. a stack of 2 drops to 1 and stays,
            // while a stack of 1 reaches 0 and is removed from the inventory.
            this.quantity--;
            if (this.quantity == 0)
            {
                PlayerInventory.getInventory().removeItem(this, RemoveItemFrom.EVERYWHERE);
            }
        }
    }

    public virtual void setReference(int id)
    {
        this.spellID = id;
        if (this.playerController == null)
        {
            this.playerController = ((PlayerController)PlayerController.getPlayer().GetComponent(typeof(PlayerController)));
        }
        // The Spell object is held by reference from the scroll object's ScrollAtts, so the
        // tooltip and quickbar flag read its current state.
        this.spellReference = ((ScrollAtts)this.playerController.components.inventory.scrolls[this.spellID].GetComponent(typeof(ScrollAtts))).spell;
        this.value = this.spellReference.value;
        this.guiImage = this.spellReference.guiImage;
        this.guiImageAlt = this.spellReference.guiImageAlt;
        this.title = this.spellReference.title;
        this.typeTitle = this.spellReference.typeTitle;
        this.allowInQuickbar = this.spellReference.allowInQuickbar;
        this.stackable = true;
        this.effect = this.spellReference.effect;
    }

    protected override void initializeEffect(EffectData eff)
    {
        // not needed
    }

    protected override void applyEffectModifiers(UnityScript.Lang.Array mods)
    {
        // not needed
    }

    public override Item Clone()
    {
        Scroll ret = new Scroll();
        this.CloneProperties(ret);
        return ret;
    }

    protected virtual void CloneProperties(Scroll itemToClone)
    {
        base.CloneProperties((Consumable)itemToClone);
        // Cast types since this classs derives from Consumable
        // Consumable derives from Item

        itemToClone.setReference(this.spellID);
        itemToClone.dropMeshID = this.dropMeshID;
    }

    public override string getToolTipText()
    {
        string txt = null;

        txt = "<C=1.0,1.0,1.0 A=20>Scroll\n";
        txt = System.String.Concat(txt, System.String.Concat("<C=0.12,0.7,1.0 A=00>", this.spellReference.title.ToUpper()));
        txt = System.String.Concat(txt, "\n");
        txt = System.String.Concat(txt, this.spellReference.getToolTipDescription());
        txt = System.String.Concat(txt, "\n");
        txt = System.String.Concat(txt, this.getToolTipPrice());

        return txt;
    }
}

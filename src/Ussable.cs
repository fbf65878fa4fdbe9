/*
 * Base for anything the player can hold or put in the quickbar, with display data, a link to its
 * UI element and a per-instance id. Each construction takes the next value of a shared counter, so
 * ids are unique within a run and a clone gets a new one. Subclasses override type, use and
 * tooltip.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public partial class Ussable
{
    public Texture2D guiImage;
    public Texture2D guiImageAlt;
    public string title;
    public string typeTitle;
    public bool allowInQuickbar;

    private UUssable uiReference;

    /// <summary>
    /// Shared counter starting at 0: the first instance gets 0, the next gets 1.
    /// </summary>
    [NonSerialized]
    private static int nextInstanceUID;

    private int instanceUID;

    public Ussable()
    {
        this.typeTitle = System.String.Empty;
        this.instanceUID = Ussable.nextInstanceUID++;
    }

    public virtual int GetInstanceUID() { return this.instanceUID; }

    public virtual void setUIReference(UUssable @ref)
    {
        this.uiReference = @ref;
    }

    public virtual UUssable getUI()
    {
        return this.uiReference;
    }

    /// <summary>
    /// Quickbar use is allowed by default; Scroll overrides this with its spell's flag.
    /// </summary>
    public virtual bool ussableFromQuickbar()
    {
        return true;
    }

    public virtual void use()
    {
    }

    public virtual string getToolTipText()
    {
        return string.Empty;
    }

    public virtual UssableTypes getType()
    {
        return UssableTypes.NULL;
    }

    /// <summary>
    /// Copies the display fields and the UI link; the instance id is not copied, so the copy keeps
    /// the one it got at construction.
    /// </summary>
    protected virtual void CloneProperties(Item itemToClone)
    {
        itemToClone.guiImage = this.guiImage;
        itemToClone.guiImageAlt = this.guiImageAlt;
        itemToClone.title = this.title;
        itemToClone.typeTitle = this.typeTitle;
        itemToClone.allowInQuickbar = this.allowInQuickbar;
        itemToClone.uiReference = this.uiReference;
    }

    public static string GetUssableTypeName(UssableTypes itemType)
    {
        string strItemType = string.Empty;
        switch (itemType)
        {
            case UssableTypes.WEAPON:
                // Weapons get no generic name here, and neither do types without a case, such as
                // QUEST_ITEM.
                strItemType = string.Empty;
                break;
            case UssableTypes.ARMOR:
                strItemType = "Armor";
                break;
            case UssableTypes.HELMET:
                strItemType = "Helmet";
                break;
            case UssableTypes.BOOTS:
                strItemType = "Boots";
                break;
            case UssableTypes.RING:
                strItemType = "Ring";
                break;
            case UssableTypes.AMMULET:
                strItemType = "Ammulet";
                break;
            case UssableTypes.POTION:
                strItemType = "Potion";
                break;
            case UssableTypes.SCROLL:
                strItemType = "Scroll";
                break;
            case UssableTypes.SPELL:
                strItemType = "Spell";
                break;
            default:
                break;
        }

        return strItemType;
    }
}

[Serializable]
public partial class UssableLink
{
    public Ussable ussableReference;
    public int cmd = -1;
}

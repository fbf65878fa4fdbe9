/*
 * A popup icon picker for a quickbar link. showOptions builds one button per choice and stores the
 * matching Ussable at the same index in currentUssables. The choices are the attack entry when the
 * link accepts the main action, otherwise quickbar-allowed bag items, followed by learned spells.
 * It chains the buttons with anchors into rows of numIconColumns. update sizes the grid around the
 * buttons and, on a left mouse press, gives the clicked button's Ussable to the link and tears the
 * picker down. initialize must run first, because it sets self and attackReference.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class QuickbarSelect : U9Grid
{
    /// <summary>
    /// Set by initialize and returned by getInstance.
    /// </summary>
    [NonSerialized]
    public static QuickbarSelect self;
    public Texture backTexture;
    public Texture attackIcon;
    public UUssableLink action1Link;
    public UUssableLink action2Link;
    /// <summary>
    /// Shared entry pushed as the choice behind the attack button; here only its guiImage is set,
    /// from attackIcon.
    /// </summary>
    [NonSerialized]
    public static Ussable attackReference;
    private Array backgrounds;
    /// <summary>
    /// Buttons currently shown, in creation order; index i always pairs with currentUssables[i], so
    /// both arrays are pushed and cleared together.
    /// </summary>
    private Array currentOptions;
    private Array currentUssables;
    /// <summary>
    /// The link that opened the picker; it receives the chosen reference in update.
    /// </summary>
    private UUssableLink ussableLink;
    public float iconWidth;
    public float iconHeight;
    /// <summary>
    /// Icons per row before wrapping to a new row in showOptions.
    /// </summary>
    public int numIconColumns;

    public QuickbarSelect()
    {
        this.backgrounds = new Array();
        this.currentOptions = new Array();
        this.currentUssables = new Array();
        this.iconWidth = 40f;
        this.iconHeight = 40f;
        this.numIconColumns = 8;
    }

    public override void initialize()
    {
        base.initialize();
        QuickbarSelect.self = this;
        QuickbarSelect.attackReference = new Ussable();
        QuickbarSelect.attackReference.guiImage = (Texture2D) this.attackIcon;
        // The picker starts hidden until showOptions activates it.
        this.gameObject.active = false;
    }

    public static QuickbarSelect getInstance()
    {
        return QuickbarSelect.self;
    }

    public override void update(Vector3 tPosition, Vector3 tScale)
    {
        base.update(tPosition, tScale);
        if (this.gameObject.active && this.currentOptions.length > 0)
        {
            this.anchor.anchorX = 0.5f;
            this.anchor.anchorY = 0.5f;
            this.setGridOffset(tScale.x * (-this.cornerWidth - this.iconWidth) / 2f, tScale.y * (-this.cornerHeight - this.iconHeight) / 2f);
            // With iconWidth 40 and numIconColumns 8, eleven options give min(11, 8) = 8 visible
            // columns. Height counts rows: (11 - 1) / 8 = 1 extra row, so 40 + 40 + cornerHeight.
            float visibleColumns = this.currentOptions.length <= this.numIconColumns ? (float) this.currentOptions.length : (float) this.numIconColumns;
            this.gridWidth = this.iconWidth * visibleColumns + this.cornerWidth;
            this.gridHeight = (float) Mathf.FloorToInt((float) ((this.currentOptions.length - 1) / this.numIconColumns)) * this.iconHeight + this.iconHeight + this.cornerHeight;
        }
        // Any left press ends the selection. The first button whose rect holds the mouse wins
        // through break, and the picker then closes whether or not a button was hit.
        if (UGUIObject.mouseLDown)
        {
            for (int index = 0; index < this.currentOptions.length; ++index)
            {
                // The button's rect is read through a runtime property lookup and tested with
                // Contains against the current mouse position.
                if (RuntimeServices.ToBool(RuntimeServices.Invoke(UnityRuntimeServices.GetProperty(this.currentOptions[index], "rectum"), "Contains", new object[1]
                {
                    (object) UGUIObject.mouse
                })))
                {
                    // Marks for the quest system that a quickbar choice has been made.
                    QuestSystem.firstQuickbar = true;
                    UUssableLink uussableLink = this.ussableLink;
                    object chosen = this.currentUssables[index];
                    if (!(chosen is Ussable))
                        chosen = RuntimeServices.Coerce(chosen, typeof(Ussable));
                    Ussable ussable = (Ussable) chosen;
                    uussableLink.setReference(ussable);
                    break;
                }
            }
            this.gameObject.active = false;
            this.hideOptions();
        }
    }

    public virtual void showOptions(UUssableLink ugui)
    {
        this.gameObject.active = true;
        // Old buttons are destroyed first, so calling again rebuilds instead of stacking.
        this.hideOptions();
        this.ussableLink = ugui;
        Item[] slots = PlayerInventory.getInventory().bagSlots;
        Spell[] spells = PlayerInventory.getInventory().spells;
        UButton component = null;
        USprite background = null;
        // Links accepting the main action offer only the attack button plus spells; bag items are
        // left out.
        if (ugui.acceptsMainAction)
        {
            component = (UButton) this.createObject("Attack", typeof (UButton));
            component.idle.texture = this.attackIcon;
            component.setEventHandler(this);
            component.center.y = 1f;
            component.anchor.anchoredTo = ugui;
            this.anchor.anchoredTo = component;
            this.currentOptions.Push(component);
            this.currentUssables.Push(QuickbarSelect.attackReference);
        }
        else
        {
            for (int slotIndex = 0; slotIndex < slots.Length; ++slotIndex)
            {
                Item item = slots[slotIndex];
                // Empty slots and items lacking a title or image are skipped, since the button
                // needs both.
                if (item == null || item.title == null || item.title.Length == 0 || item.guiImage == null)
                    continue;
                if (item.allowInQuickbar)
                {
                    component = (UButton) this.createObject(item.title, typeof (UButton));
                    component.idle.texture = item.guiImage;
                    component.setEventHandler(this);
                    component.center.x = 0.5f;
                    component.center.y = 0.5f;
                    component.anchor.anchorX = 0.5f;
                    component.anchor.anchorY = 0.5f;
                    // Each button sits one icon width to the right of what it is anchored to. The
                    // first is anchored to the link and the picker to the first, so the grid
                    // follows the link.
                    component.offset.x = this.iconWidth;
                    component.offset.y = 0.0f;
                    if (this.currentOptions.length == 0)
                    {
                        component.anchor.anchoredTo = ugui;
                        this.anchor.anchoredTo = component;
                    }
                    else
                    {
                        Anchor anchor = component.anchor;
                        object lastOption = this.currentOptions[this.currentOptions.length - 1];
                        if (!(lastOption is UGUIObject))
                            lastOption = RuntimeServices.Coerce(lastOption, typeof (UGUIObject));
                        UGUIObject uguiObject = (UGUIObject) lastOption;
                        anchor.anchoredTo = uguiObject;
                    }
                    this.backgrounds.Push(background);
                    this.currentOptions.Push(component);
                    this.currentUssables.Push(item);
                }
            }
        }
        // Learned spells are appended after the items or attack entry and chained the same way, so
        // they continue the same row sequence.
        for (int spellIndex = 0; spellIndex < spells.Length; ++spellIndex)
        {
            Spell spell = spells[spellIndex];
            if (spell.HasBeenLearned())
            {
                component = (UButton) this.createObject(spell.title, typeof (UButton));
                component.idle.texture = spell.guiImage;
                component.center.x = 0.5f;
                component.center.y = 0.5f;
                component.anchor.anchorX = 0.5f;
                component.anchor.anchorY = 0.5f;
                component.offset.x = this.iconWidth;
                component.offset.y = 0.0f;
                if (this.currentOptions.length == 0)
                {
                    component.anchor.anchoredTo = ugui;
                    this.anchor.anchoredTo = component;
                }
                else
                {
                    Anchor anchor = component.anchor;
                    object lastOption = this.currentOptions[this.currentOptions.length - 1];
                    if (!(lastOption is UGUIObject))
                        lastOption = RuntimeServices.Coerce(lastOption, typeof (UGUIObject));
                    UGUIObject uguiObject = (UGUIObject) lastOption;
                    anchor.anchoredTo = uguiObject;
                }
                component.setEventHandler(this);
                this.currentOptions.Push(component);
                this.currentUssables.Push(spell);
            }
        }
        // Each row's first button is re-anchored to the first button of the previous row and
        // shifted by iconHeight in y instead of iconWidth in x. With 8 columns, index 8 hangs off
        // index 0 and index 16 off index 8.
        for (int rowStart = this.numIconColumns; rowStart < this.currentOptions.length; rowStart += this.numIconColumns)
        {
            object previous = this.currentOptions[rowStart - this.numIconColumns];
            if (!(previous is UGUIObject))
                previous = RuntimeServices.Coerce(previous, typeof (UGUIObject));
            object optionObject = this.currentOptions[rowStart];
            if (!(optionObject is UButton))
                optionObject = RuntimeServices.Coerce(optionObject, typeof (UButton));
            UButton option = (UButton) optionObject;
            option.anchor.anchoredTo = (UGUIObject) previous;
            option.center.x = 0.5f;
            option.center.y = 0.5f;
            option.anchor.anchorX = 0.5f;
            option.anchor.anchorY = 0.5f;
            option.offset.x = 0.0f;
            option.offset.y = this.iconHeight;
        }
        // With no options the picker stays active but empty, and update's resize is skipped
        // because the count is zero.
        if (this.currentOptions.length == 0)
            return;
        object firstObject = this.currentOptions[0];
        if (!(firstObject is UButton))
            firstObject = RuntimeServices.Coerce(firstObject, typeof (UButton));
        UButton first = (UButton) firstObject;
        // Lifts the whole grid by its row count. With eleven options and 8 columns, 11 / 8 = 1, so
        // offset.y = -40 * 2 = -80.
        first.offset.y = -this.iconHeight * (float) (1 + Mathf.FloorToInt((float) (this.currentOptions.length / this.numIconColumns)));
        // For a link in the right half of the screen, the grid is shifted left by its visible
        // width so it opens toward the centre. For example, three options give -120.
        if (ugui.rectum.x > (float) (Screen.width / 2))
        {
            first.offset.x = -this.iconWidth * (float) (this.currentOptions.length <= this.numIconColumns ? this.currentOptions.length : this.numIconColumns);
        }
        if (component == null)
            return;
        component.setEventHandler(this);
    }

    /// <summary>
    /// Left empty; choices are detected by hit-testing in update rather than through click events.
    /// </summary>
    public virtual void OnClick(UGUIObject uobj)
    {
    }

    public virtual void hideOptions()
    {
        // Each button is destroyed through a runtime call to its destroy method. The three arrays
        // are then cleared so indexes realign on the next showOptions.
        for (int index = 0; index < this.currentOptions.length; ++index)
            UnityRuntimeServices.Invoke(this.currentOptions[index], "destroy", new object[0], typeof (MonoBehaviour));
        this.currentOptions.clear();
        this.currentUssables.clear();
        this.backgrounds.clear();
    }
}

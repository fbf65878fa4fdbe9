/*
 * Turns a generated item into a stackable quest item with zero value that cannot go in the
 * quickbar, and builds its title from the generation data.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public partial class QuestItem : Item
{
    public QuestItem()
    {
    }

    public override UssableTypes getType()
    {
        return UssableTypes.QUEST_ITEM;
    }

    public override bool initialize(ItemGenerationData gd, int qualityLevel, string qualityName, eStats mainAttribute, int playerLevel, float max)
    {
        base.initialize(gd, qualityLevel, qualityName, mainAttribute, playerLevel, max);
        // These are set after base.initialize, so they overwrite whatever the base setup assigned.
        allowInQuickbar = false;
        stackable = true;
        value = 0;
        typeTitle = "Quest Item";
        title = this.compountName(gd.name, (UssableTypes)(gd.itemType));
        return true;
    }
}

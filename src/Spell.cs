/*
 * A castable power with a mana cost, an effect, level progression and timed visuals. Level 0 means
 * not learned; each IncreaseLevel past the first adds the per-level mana cost and modifier
 * increments to the current values, so the spell carries its levelled stats itself. Three messages
 * (spell start, effect applies, animation end) are passed to the animation and particle managers,
 * and each may play a sound and shake the camera. Initialize must run before these messages so the
 * visuals have their attachment points. Two tooltip builders format the description and, below the
 * level cap, a preview of the next level.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public partial class Spell : Ussable
{
    /// <summary>
    /// Level of an unlearned spell; the first IncreaseLevel moves it to 1 without adding any
    /// per-level increments.
    /// </summary>
    [NonSerialized]
    private static int LELVEL_LOCKED = 0;

    public string description = "description here";
    public Effect effect;
    /// <summary>
    /// Per-level additions matched by position to effect.modifiers; the next-level preview indexes
    /// this array with the modifier index, so it needs at least as many entries.
    /// </summary>
    public ModifierBaseAtts[] effectModifiersAdditionalPerLevel;
    public float manaCost;
    public float manaCostAdditionalPerLevel;
    public bool useCurrentWeaponModifiers;
    public bool useCharacterAttributes;
    public bool gotoToTargetToCast;

    public bool clickableInQuickbar = true;
    public string anim;
    public float timeToDropEffect;
    public SpellVisualAnimationManager visualAnimations;
    public SpellVisualParticleSystemManager visualParticleSystems;
    public SoundLibrary soundAtStart;
    public SoundLibrary soundWhenEffectApply;
    public SoundLibrary soundWhenAnimEnds;
    public int value;
    public bool vibrateAtStart;
    public bool vibrateWhenEffectApply;
    public bool vibrateWhenAnimEnds;
    public int level;
    public int ownerLevelRestriction;

    public Spell()
    {
        this.level = Spell.LELVEL_LOCKED;
    }

    /// <summary>
    /// Level caps used by SpellIsInLevelRange for the two project variants.
    /// </summary>
    [NonSerialized]
    private static int LEVEL_MAX_VERSION_ZERO = 1;
    [NonSerialized]
    private static int LEVEL_MAX_VERSION_NORMAL = 10;

    /// <summary>
    /// Sets the visuals' attachment points on the owner and instantiates the particle systems, so
    /// it has to run before any of the three messages.
    /// </summary>
    public virtual void Initialize(GameObject entityOwner)
    {
        this.visualAnimations.Initialize(entityOwner);
        this.visualParticleSystems.Initialize(entityOwner);
    }

    public virtual void StopEmittingParticles()
    {
        this.visualParticleSystems.StopEmittingParticles();
    }

    public virtual void ReceiveMessageSpellStarts(GameObject entityOwner)
    {
        this.visualAnimations.ReceiveMessageSpellStarts(entityOwner);
        this.visualParticleSystems.ReceiveMessageSpellStarts(entityOwner);
        ((EntityMain)entityOwner.GetComponent(typeof(EntityMain))).PlaySoundAtObject(entityOwner, this.soundAtStart);

        if (this.vibrateAtStart) ((EntityMain)entityOwner.GetComponent(typeof(EntityMain))).ShakeCamera();
    }

    public virtual void ReceiveMessageEffectApplies(GameObject entityOwner)
    {
        this.visualAnimations.ReceiveMessageEffectApplies(entityOwner);
        this.visualParticleSystems.ReceiveMessageEffectApplies(entityOwner);
        ((EntityMain)entityOwner.GetComponent(typeof(EntityMain))).PlaySoundAtObject(entityOwner, this.soundWhenEffectApply);

        if (this.vibrateWhenEffectApply) ((EntityMain)entityOwner.GetComponent(typeof(EntityMain))).ShakeCamera();
    }

    public virtual void ReceiveMessageAnimEnds(GameObject entityOwner)
    {
        this.visualAnimations.ReceiveMessageAnimEnds(entityOwner);
        this.visualParticleSystems.ReceiveMessageAnimEnds(entityOwner);
        ((EntityMain)entityOwner.GetComponent(typeof(EntityMain))).PlaySoundAtObject(entityOwner, this.soundWhenAnimEnds);

        if (this.vibrateWhenAnimEnds) ((EntityMain)entityOwner.GetComponent(typeof(EntityMain))).ShakeCamera();
    }

    public virtual void setLevel(int what)
    {
        // Raises the level one step at a time so each step's increments apply; e.g. going from 0
        // to 3 runs three steps and adds the mana increment twice. A target at or below the
        // current level does nothing.
        for (int i = this.level; i < what; i++) this.IncreaseLevel();
    }

    public virtual void IncreaseLevel()
    {
        this.level++;
        // Level 1 uses the stored base values; increments start at level 2.
        if (this.level > 1)
        {
            this.manaCost += this.manaCostAdditionalPerLevel;
            this.effect.IncreaseModifiersBaseAtts(this.effectModifiersAdditionalPerLevel);
        }
    }

    public virtual int GetLevel()
    {
        return this.level;
    }

    public virtual bool IsAvailableToLearn(int ownerCurrentLevel)
    {
        return ownerCurrentLevel >= this.ownerLevelRestriction;
    }

    public virtual bool HasBeenLearned()
    {
        return !(this.level == Spell.LELVEL_LOCKED);
    }

    /// <summary>
    /// Returns true once the level reaches the project's cap (1 or 10), and always for any other
    /// project; e.g. under LevelUp a level 9 spell gives false and level 10 gives true. The tooltip
    /// shows the next-level preview only while this is false.
    /// </summary>
    public static bool SpellIsInLevelRange(int spellLevel)
    {
        bool ret;

        if (ProjectManager.instance.projectName == ProjectName.LevelUpZero)
        {
            if (spellLevel < LEVEL_MAX_VERSION_ZERO) ret = false; else ret = true;
        }
        else if (ProjectManager.instance.projectName == ProjectName.LevelUp)
        {
            if (spellLevel < LEVEL_MAX_VERSION_NORMAL) ret = false; else ret = true;
        }
        else
        {
            ret = true;
        }

        return ret;
    }

    public virtual bool EnoughManaToCast(float currentMana)
    {
        // Casting is allowed when mana exactly equals the cost.
        return !(currentMana < this.manaCost);
    }

    public virtual string getToolTipDescription()
    {
        string txt = null;

        // Text is localized through TextManager; the <A=..> and <C=..> tags are markup for the
        // tooltip renderer.
        txt = System.String.Concat("<A=00>", TextManager.Get().Text(this.description));

        if (this.useCurrentWeaponModifiers)
            txt = System.String.Concat(txt, System.String.Concat("\n\n<A=00>", TextManager.Get().Text("Uses Weapon Modifier")));
        else
            txt = System.String.Concat(txt, "\n<A=00>");

        if (this.useCharacterAttributes)
            txt = System.String.Concat(txt, System.String.Concat("\n<A=00>", TextManager.Get().Text("Uses Main Attribute Modifier")));

        if (this.effect.targetSelf)
            txt = System.String.Concat(txt, System.String.Concat("\n<A=00>", TextManager.Get().Text("Not stackable")));

        // Exactly one target counts as single; any other count, including 0, is shown as area.
        if (this.effect.entsQuant == 1)
            txt = System.String.Concat(txt, System.String.Concat("\n<A=00>", TextManager.Get().Text("Target: Single")));
        else
            txt = System.String.Concat(txt, System.String.Concat("\n<A=00>", TextManager.Get().Text("Target: Area")));

        // The cost is floored for display, so 12.7 shows as 12; a zero cost adds only a blank
        // line.
        if (this.manaCost > 0)
            txt = System.String.Concat(txt, System.String.Concat(System.String.Concat("\n\n<A=00>", TextManager.Get().Text("Mana cost: ")), Mathf.FloorToInt(this.manaCost)));
        else
            txt = System.String.Concat(txt, "\n");

        foreach (Modifier mod in this.effect.modifiers)
        {
            txt = System.String.Concat(txt, System.String.Concat("\n<A=00>", mod.GetToolTipString()));
        }

        return txt;
    }

    public override string getToolTipText()
    {
        string txt = null;

        Spell spell = this;

        GameObject pr = PlayerController.getPlayer();

        // Without a player object there is no level to compare against, so the tooltip is empty.
        if (!pr) return string.Empty;

        PlayerController player = ((PlayerController)pr.GetComponent(typeof(PlayerController)));

        txt = System.String.Concat(System.String.Concat("<C=1.0,1.0,1.0 A=20>", TextManager.Get().Text("Power")), "\n");

        if (spell.HasBeenLearned())
        {
            txt = System.String.Concat(txt, System.String.Concat(System.String.Concat(System.String.Concat(System.String.Concat("<C=0.12,0.7,1.0 A=00>", TextManager.Get().Text(spell.title.ToUpper())), "  "), TextManager.Get().Text("Lvl. ")), spell.level));
        }
        else
        {
            txt = System.String.Concat(txt, System.String.Concat("<C=1.0,0.0,0.0 A=00>", TextManager.Get().Text(spell.title.ToUpper())));

            // Unlearned spells get a red title; the '(Not learned)' hint appears only when the
            // player meets the level restriction, and otherwise the restriction line further down
            // is added instead.
            if (spell.IsAvailableToLearn(player.components.level))
            {
                txt = System.String.Concat(txt, System.String.Concat("\n<C=1.0,1.0,1.0 A=00>", TextManager.Get().Text("(Not learned)")));
            }
        }

        txt = System.String.Concat(txt, "\n");
        txt = System.String.Concat(txt, spell.getToolTipDescription());

        if (!spell.HasBeenLearned() && !spell.IsAvailableToLearn(player.components.level))
        {
            txt = System.String.Concat(txt, System.String.Concat(System.String.Concat("\n\n<C=1.0,0.0,0.0 A=00>", TextManager.Get().Text("Restriction level ")), spell.ownerLevelRestriction));
        }
        // Next-level preview: the mana cost and each modifier with one increment added, e.g. a
        // cost of 10 with 2.5 per level shows 12.
        if (spell.HasBeenLearned() && !Spell.SpellIsInLevelRange(spell.level))
        {
            txt = System.String.Concat(txt, "\n\n<A=00>-------------------------------------------------");

            txt = System.String.Concat(txt, System.String.Concat("\n<A=00>", TextManager.Get().Text("Next Level:")));
            txt = System.String.Concat(txt, System.String.Concat(System.String.Concat("\n\n<A=00>", TextManager.Get().Text("Mana cost: ")), Mathf.FloorToInt(spell.manaCost + spell.manaCostAdditionalPerLevel)));

            int modifierIndex = 0;
            Modifier result;
            foreach (Modifier mod in spell.effect.modifiers)
            {
                // A fresh Modifier for each line, so the preview only reads the spell's own
                // modifiers and leaves them unchanged.
                result = new Modifier();

                result.modifierType = mod.modifierType;
                result.points += (mod.points + spell.effectModifiersAdditionalPerLevel[modifierIndex].points);
                result.chances += (mod.chances + spell.effectModifiersAdditionalPerLevel[modifierIndex].chances);
                result.duration += (mod.duration + spell.effectModifiersAdditionalPerLevel[modifierIndex].duration);
                modifierIndex++;

                txt = System.String.Concat(txt, System.String.Concat("\n<A=00>", result.GetToolTipString()));
            }
        }

        return txt;
    }
}

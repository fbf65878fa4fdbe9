/*
 * Places and triggers a spell's visual pieces on its owner. During Initialize each visual picks an
 * attachment transform on the owner from its positionType; particle systems are instantiated under
 * that point and silenced, while animations are spawned there on demand. The two managers receive
 * the spell's three timing messages, start only the visuals whose startEmittingType matches the
 * message, and stop particle systems when the effect applies or the animation ends. Initialize
 * must come before any message, because both the attachment point and the particle instances are
 * set up there.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public partial class SpellVisual
{
    public SpellParticleSystemEmissionPos positionType;
    public SpellParticleSystemEmissionTimeStart startEmittingType;
    public SpellParticleSystemEmissionTimeStop endEmittingType;
    /// <summary>
    /// Attachment point on the owner chosen by positionType; it stays unset if positionType matches
    /// none of the four handled cases.
    /// </summary>
    protected Transform resourcesLocation;

    public SpellVisual()
    {
    }

    public virtual void Initialize(GameObject entityOwner)
    {
        SpellParticleSystemEmissionPos _enum = (positionType);
        // Each position maps to a named reference point on the owner's EntityMain.
        if (_enum == SpellParticleSystemEmissionPos.ATTACKS_PIVOT)
        {
            this.resourcesLocation = ((EntityMain)entityOwner.GetComponent(typeof(EntityMain))).GetCharacterReference(CharacterRefference.EFFECTS_START_LOCATION);
        }
        else if (_enum == SpellParticleSystemEmissionPos.CHARACTER_TOP)
        {
            this.resourcesLocation = ((EntityMain)entityOwner.GetComponent(typeof(EntityMain))).GetCharacterReference(CharacterRefference.TOP);
        }
        else if (_enum == SpellParticleSystemEmissionPos.CHARACTER_CENTER)
        {
            this.resourcesLocation = ((EntityMain)entityOwner.GetComponent(typeof(EntityMain))).GetCharacterReference(CharacterRefference.CENTER);
        }
        else if (_enum == SpellParticleSystemEmissionPos.CHARACTER_BOTTOM)
        {
            this.resourcesLocation = ((EntityMain)entityOwner.GetComponent(typeof(EntityMain))).GetCharacterReference(CharacterRefference.BOTTOM);
        }
    }
}

[Serializable]
public partial class SpellParticleSystem : SpellVisual
{
    public GameObject[] systemsPrefabs;
    /// <summary>
    /// Instances created from systemsPrefabs, in the same order and with the same length.
    /// </summary>
    private Transform[] systems;
    /// <summary>
    /// Whether each prefab had emission switched on; start and stop skip systems whose prefab did
    /// not.
    /// </summary>
    private bool[] systemsUsables;

    public SpellParticleSystem() : base()
    {
    }

    public override void Initialize(GameObject entityOwner)
    {
        base.Initialize(entityOwner);
        this.systems = new Transform[this.systemsPrefabs.Length];
        this.systemsUsables = new bool[this.systemsPrefabs.Length];

        GameObject systemObject = null;

        for (int i = 0; i < this.systems.Length; i++)
        {
            // Spawned at the owner's pose, then moved to the attachment point and parented to it
            // so it follows the owner.
            systemObject = (GameObject)UnityEngine.Object.Instantiate(this.systemsPrefabs[i], entityOwner.transform.position, entityOwner.transform.rotation);
            systemObject.transform.position = this.resourcesLocation.position;
            systemObject.transform.parent = this.resourcesLocation;

            this.systems[i] = systemObject.transform;
            // The prefab's emit flag is recorded before being cleared, so nothing emits until a
            // start message arrives.
            this.systemsUsables[i] = ((ParticleEmitter)this.systems[i].GetComponent(typeof(ParticleEmitter))).emit;
            ((ParticleEmitter)this.systems[i].GetComponent(typeof(ParticleEmitter))).emit = false;
        }
    }

    public virtual void StartEmittingParticles(GameObject entityOwner)
    {
        for (int i = 0; i < this.systems.Length; i++)
        {
            if (!this.systemsUsables[i])
            {
                continue;
            }

            // One-shot systems emit a single burst and keep emit off; the others emit continuously
            // until stopped. The burst size is drawn between minEmission and maxEmission + 1 and
            // truncated, e.g. 5 and 10 give 5 to 10 in nearly every draw.
            if (this.endEmittingType == SpellParticleSystemEmissionTimeStop.ONLY_ONE_SHOT)
            {
                ((ParticleEmitter)this.systems[i].GetComponent(typeof(ParticleEmitter))).Emit((int)UnityEngine.Random.Range(((ParticleEmitter)this.systems[i].GetComponent(typeof(ParticleEmitter))).minEmission, (((ParticleEmitter)this.systems[i].GetComponent(typeof(ParticleEmitter))).maxEmission + 1)));
                ((ParticleEmitter)this.systems[i].GetComponent(typeof(ParticleEmitter))).emit = false;
            }
            else
            {
                ((ParticleEmitter)this.systems[i].GetComponent(typeof(ParticleEmitter))).emit = true;
            }
        }
    }

    public virtual void StopEmittingParticles()
    {
        for (int i = 0; i < this.systems.Length; i++)
        {
            if (!this.systemsUsables[i])
            {
                continue;
            }

            ((ParticleEmitter)this.systems[i].GetComponent(typeof(ParticleEmitter))).emit = false;
        }
    }
}

[Serializable]
public partial class SpellAnimation : SpellVisual
{
    /// <summary>
    /// Prefab spawned at the attachment point each time the animation's start message arrives.
    /// </summary>
    public GameObject animationPrefab;

    public SpellAnimation() : base()
    {
    }

    public override void Initialize(GameObject entityOwner)
    {
        // Call base Initialize
        base.Initialize(entityOwner);
    }

    public virtual void StartAnimating(GameObject entityOwner)
    {
        // Spawns a new, unparented object at the attachment point on every call; this code keeps
        // no reference to it.
        UnityEngine.Object.Instantiate(this.animationPrefab, this.resourcesLocation.position, this.resourcesLocation.rotation);
    }
}

[Serializable]
public partial class SpellVisualAnimationManager
{
    public SpellAnimation[] animations;

    public virtual void Initialize(GameObject entityOwner)
    {
        foreach (SpellAnimation animation in this.animations)
        {
            animation.Initialize(entityOwner);
        }
    }

    public virtual void ReceiveMessageSpellStarts(GameObject entityOwner)
    {
        foreach (SpellAnimation animation in this.animations)
        {
            // Animations have no stop step; each message only spawns those whose start time
            // matches it.
            if (animation.startEmittingType == SpellParticleSystemEmissionTimeStart.AT_THE_BEGINNING)
            {
                animation.StartAnimating(entityOwner);
            }
        }
    }

    public virtual void ReceiveMessageEffectApplies(GameObject entityOwner)
    {
        foreach (SpellAnimation animation in this.animations)
        {
            if (animation.startEmittingType == SpellParticleSystemEmissionTimeStart.WHEN_APPLY_EFFECT)
            {
                animation.StartAnimating(entityOwner);
            }
        }
    }

    public virtual void ReceiveMessageAnimEnds(GameObject entityOwner)
    {
        foreach (SpellAnimation animation in this.animations)
        {
            if (animation.startEmittingType == SpellParticleSystemEmissionTimeStart.WHEN_ANIM_ENDS)
            {
                animation.StartAnimating(entityOwner);
            }
        }
    }
}

[Serializable]
public partial class SpellVisualParticleSystemManager
{
    public SpellParticleSystem[] particleSystems;

    public SpellVisualParticleSystemManager()
    {
    }

    public virtual void Initialize(GameObject entityOwner)
    {
        // Instantiates every particle system under its attachment point.
        foreach (SpellParticleSystem particleSystem in this.particleSystems)
        {
            particleSystem.Initialize(entityOwner);
        }
    }

    /// <summary>
    /// Turns off emission on every usable system, whatever its endEmittingType.
    /// </summary>
    public virtual void StopEmittingParticles()
    {
        foreach (SpellParticleSystem particleSystem in this.particleSystems)
        {
            particleSystem.StopEmittingParticles();
        }
    }

    public virtual void ReceiveMessageSpellStarts(GameObject entityOwner)
    {
        foreach (SpellParticleSystem particleSystem in this.particleSystems)
        {
            if (particleSystem.startEmittingType == SpellParticleSystemEmissionTimeStart.AT_THE_BEGINNING)
            {
                particleSystem.StartEmittingParticles(entityOwner);
            }
        }
    }

    public virtual void ReceiveMessageEffectApplies(GameObject entityOwner)
    {
        foreach (SpellParticleSystem particleSystem in this.particleSystems)
        {
            if (particleSystem.startEmittingType == SpellParticleSystemEmissionTimeStart.WHEN_APPLY_EFFECT)
            {
                particleSystem.StartEmittingParticles(entityOwner);
            }
            // Checked after the start test, so a system set to both start and stop here is
            // switched on and off in the same call.
            if (particleSystem.endEmittingType == SpellParticleSystemEmissionTimeStop.WHEN_APPLY_EFFECT)
            {
                particleSystem.StopEmittingParticles();
            }
        }
    }

    public virtual void ReceiveMessageAnimEnds(GameObject entityOwner)
    {
        foreach (SpellParticleSystem particleSystem in this.particleSystems)
        {
            if (particleSystem.startEmittingType == SpellParticleSystemEmissionTimeStart.WHEN_ANIM_ENDS)
            {
                particleSystem.StartEmittingParticles(entityOwner);
            }
            // At animation end every system is stopped whatever its endEmittingType, including one
            // just started above; a one-shot burst has already been emitted by then.
            particleSystem.StopEmittingParticles();
        }
    }
}

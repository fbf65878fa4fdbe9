/*
 * Scales an inspector radius by the entity's world scale at start. While active, each LateUpdate
 * checks whether the player is within that radius (or, for the good-guys type, also a companion)
 * and, if so, asks EntityMain to wake enemies around this position. triggerType starts at 0, the
 * NONE code, so nothing fires until SetTriggerType chooses a type.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class EntityTriggerSubType
{
    /// <summary>
    /// A subtype and sub-subtype pair; enemiesToAvoidOnWakeup passes a list of these to EntityMain
    /// when enemies are woken.
    /// </summary>
    public int subType;
    public int subSubType;
}

[Serializable]
[RequireComponent(typeof(EntityMain))]
public class EntityTriggerAreaCheck : MonoBehaviour
{
    [global::System.NonSerialized]
    public static int TRIGGER_AREA_TYPE_NONE;
    [global::System.NonSerialized]
    public static int TRIGGER_AREA_TYPE_WAIT_FOR_PLAYER = 1;
    [global::System.NonSerialized]
    public static int TRIGGER_AREA_TYPE_WAIT_FOR_GOOD_GUYS = 2;

    public float radius;
    public bool selfWakeUp = true;
    public EntityTriggerSubType[] enemiesToAvoidOnWakeup;

    EntityMain entityMain;

    float radiusDouble;

    Transform trigger;
    int triggerType;
    bool triggerIsActive;

    public virtual void Start()
    {
        entityMain = (EntityMain)this.GetComponent(typeof(EntityMain));

        Vector3 scale = transform.lossyScale;

        var worldScale = scale;
        // Takes the larger of the x and z world scales and ignores y; radius 2 with scale (3, 1,
        // 1.5) becomes 6, and radiusDouble becomes 12.
        if (worldScale.x <= worldScale.z)
            radius *= worldScale.z;
        else
            radius *= worldScale.x;

        radiusDouble = radius * 2;

        Activate();
    }

    public virtual void LateUpdate()
    {
        if (!triggerIsActive)
            return;

        int TRIGGER_AREA_TYPE = triggerType;

        if (TRIGGER_AREA_TYPE == TRIGGER_AREA_TYPE_WAIT_FOR_PLAYER)
        {
            if (entityMain.PlayerIsInArea(radius))
            {
                // Checks stop only once triggerIsActive is cleared through WakeUpTrigger or
                // Desactivate.
                entityMain.WakeUpEnemiesInArea(transform.position, radius, selfWakeUp, enemiesToAvoidOnWakeup);
            }
        }
        else if (TRIGGER_AREA_TYPE == TRIGGER_AREA_TYPE_WAIT_FOR_GOOD_GUYS)
        {
            // This type also fires for any companion in 3D range.
            if (entityMain.PlayerIsInArea(radius) || entityMain.ACompanionIsInRange3D(radius))
            {
                entityMain.WakeUpEnemiesInArea(transform.position, radius, selfWakeUp, enemiesToAvoidOnWakeup);
            }
        }
    }

    public virtual void SetTriggerType(int tType)
    {
        triggerType = tType;
    }

    public virtual int GetTriggerType()
    {
        return triggerType;
    }

    public virtual void WakeUpTrigger()
    {
        Desactivate();
    }

    public virtual void Activate()
    {
        triggerIsActive = true;
    }

    public virtual void Desactivate()
    {
        triggerIsActive = false;
    }

    public virtual bool IsOn()
    {
        return triggerIsActive;
    }

    public virtual bool IsOff()
    {
        return !IsOn();
    }

    public virtual float GetRadius()
    {
        return radius;
    }

    public virtual float GetRadiusDouble()
    {
        return radiusDouble;
    }

    public virtual void Main()
    {
    }
}

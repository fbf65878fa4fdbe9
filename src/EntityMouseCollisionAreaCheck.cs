/*
 * Reads the world scale of the entity's mouse collision area child once at start and exposes that
 * area's position, plus a diameter and radius taken from the largest scale axis. The getters rely
 * on Start having run first.
 */
using System;
using UnityEngine;

[Serializable]
public class EntityMouseCollisionAreaCheck : MonoBehaviour
{
    private Transform collisionArea;
    private float radiusDouble;
    private float radius;

    public  virtual void Start()
    {
        collisionArea = transform.Find("EntityCommonAtts/Areas/MouseCollisionArea").transform;
        Vector3 scale = collisionArea.lossyScale;

        var worldScale = scale;
        // The largest axis wins, so a lossy scale of (2, 3, 1) gives radiusDouble 3 and radius
        // 1.5.
        if (worldScale.x >= worldScale.y && worldScale.x >= worldScale.z)
            radiusDouble = worldScale.x;
        else if (worldScale.y >= worldScale.z)
            radiusDouble = worldScale.y;
        else
            radiusDouble = worldScale.z;
        radius = radiusDouble * 0.5f;
    }

    public virtual Vector3 GetWorldPos()
    {
        return collisionArea.position;
    }

    public virtual float GetRadiusDouble()
    {
        return radiusDouble;
    }

    public virtual float GetRadius()
    {
        return radius;
    }

    public  virtual void Main()
    {
    }
}

/*
 * Caches the EntityMain on the same object and clears done at start; the fix fields are only
 * stored here, since Update and Main are empty.
 */
using System;
using UnityEngine;

[Serializable]
public class EntityPositionFix : MonoBehaviour
{
    public bool needFix;
    public bool fixCABEZA = false;
    public float fixRAD = (float) 0.069;
    public bool done;

    private EntityMain entityMain;

    public  virtual void Start()
    {
        entityMain = (EntityMain)transform.GetComponent(typeof(EntityMain));
        done = false;
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}

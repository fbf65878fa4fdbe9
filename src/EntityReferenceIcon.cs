/*
 * Destroys its own game object on Awake, which removes it from the running scene.
 */
using System;
using UnityEngine;

[Serializable]
public class EntityReferenceIcon : MonoBehaviour
{
    public virtual void Awake()
    {
        UnityEngine.Object.Destroy(gameObject);
    }

    public virtual void Main()
    {
    }
}

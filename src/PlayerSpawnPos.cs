/*
 * Exposes the PlayerSpawnPos that started last through a static accessor.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerSpawnPos : MonoBehaviour
{
    [NonSerialized]
    private static PlayerSpawnPos self;
    public virtual void Start() => self = this;

    /// <summary>
    /// Null until some PlayerSpawnPos has run Start.
    /// </summary>
    public static PlayerSpawnPos getInstance() => self;
}

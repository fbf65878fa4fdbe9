/*
 * Serializable holder for an array of GameObject prefab references.
 */
using System;
using UnityEngine;

[Serializable]
public class SexGO : System.Object
{
    public GameObject[] prefab;
}

/*
 * Serializable pairing of a GameObject with an integer id, both set by the constructor.
 */
using System;
using UnityEngine;

[Serializable]
public class PrefabGO {
	public GameObject go;
	public int id;
	
	public PrefabGO(GameObject go,int id) {
		this.go = go;
		this.id = id;
	}
}

/*
 * Each frame, drifts the texture offset of the renderer's first material along a slow cosine and
 * sine path, up to 0.05 horizontally and 0.2 vertically.
 */
using System;
using UnityEngine;

[Serializable]
public class BackPlane : MonoBehaviour {
	public Material material;
	public float angle1;
	public float angle2;
	
	// Function Start
	public virtual void Start () {
		material = ((MeshRenderer)GetComponent(typeof(MeshRenderer))).materials[0];
	}
	
	// Function Update
	public virtual void Update () {
		angle1 += 0.0044f;
		angle2 += 0.0023f;
		material.mainTextureOffset = new Vector2( 5e-2f * Mathf.Cos(angle1), 2e-1f * Mathf.Sin(angle2) );
	}
	
}//class

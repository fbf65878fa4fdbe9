/*
 * Points the camera found by GetComponentInChildren at one shared 256 by 512 render texture with a
 * 24-bit depth buffer. Only the first Awake creates the texture, and getRenderTexture exposes it
 * statically.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerPreview : MonoBehaviour {
	[NonSerialized]
	static RenderTexture renderTexture;
	[NonSerialized]
	static PlayerPreview self;


	public static RenderTexture getRenderTexture()
	{
		return renderTexture;
	}

	// Use this for initialization
	public virtual void Awake (){
	    if(!renderTexture) renderTexture = new RenderTexture(256,512,24);
		((Camera)gameObject.GetComponentInChildren(typeof(Camera))).targetTexture = renderTexture;
	}
}

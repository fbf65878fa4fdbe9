/*
 * Downloads one asset from a path relative to the manager's host URL and, once the base class
 * reports completion, turns the response into a texture, mesh, prefab object or audio clip
 * according to its type. Callers poll the inherited UpdateDownloadProgress, then check IsDone and
 * GetError.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class WebAsset : WebBased
{
	private string name;
	
	private AssetType type;
	
	private string errorMsg;
	
	private Texture2D tex;
	
	private Mesh mesh;
	
	private GameObject obj;
	
	private AudioClip clip;
	
	private bool done;
	
	public virtual bool IsTexture()
	{
		return type == AssetType.ASSETTYPE_TEXTURE;
	}
	
	public virtual bool IsMesh()
	{
		return type == AssetType.ASSETTYPE_MESH;
	}
	
	public virtual bool IsObject()
	{
		return type == AssetType.ASSETTYPE_OBJECT;
	}
	
	public virtual bool IsAudioClip()
	{
		return type == AssetType.ASSETTYPE_AUDIO;
	}
	
	public virtual string GetName()
	{
		return name;
	}
	
	public virtual Texture2D GetTexture()
	{
		return tex;
	}
	
	public virtual Mesh GetMesh()
	{
		return mesh;
	}
	
	public virtual object GetObject()
	{
		return obj;
	}
	
	public virtual AudioClip GetAudioClip()
	{
		return clip;
	}
	
	public override void StartDownloading(string url, AssetType _type)
	{
		name = url;
		type = _type;
		// done returns to false for each new request; success and error both set it true, so only
		// GetError tells them apart.
		done = false;
		base.StartDownloading(WebAssetsManager.Get().hostUrl + url, type);
		if (type == AssetType.ASSETTYPE_AUDIO)
		{
			// The clip is taken from the request as soon as it starts, not in OnLoaded.
			clip = GetResource().GetAudioClip(false);
		}
	}
	
	public override void OnLoaded()
	{
		if (type == AssetType.ASSETTYPE_OBJECT)
		{
			obj = (GameObject)GetResource().assetBundle.mainAsset;
		}
		if (type == AssetType.ASSETTYPE_MESH)
		{
			// The mesh is read from a temporary instance of the bundle's main object, which is
			// destroyed right after; a missing MeshFilter leaves mesh null.
			GameObject go = (GameObject)UnityEngine.Object.Instantiate(GetResource().assetBundle.mainAsset, Vector3.zero, Quaternion.identity);
			MeshFilter filter = go.GetComponent(typeof(MeshFilter)) as MeshFilter;
			mesh = (filter != null) ? filter.mesh : null;
			UnityEngine.Object.Destroy(go);
		}
		if (type == AssetType.ASSETTYPE_TEXTURE)
		{
			// 2×2 is only a starting size; LoadImageIntoTexture resizes the texture to the
			// downloaded image before it is compressed.
			tex = new Texture2D(2, 2);
			GetResource().LoadImageIntoTexture(tex);
			tex.Compress(true);
		}
		done = true;
	}
	
	public override void OnError(string _errorMsg)
	{
		errorMsg = _errorMsg;
		done = true;
	}
	
	public virtual bool IsDone()
	{
		return done;
	}
	
	public virtual string GetError()
	{
		return errorMsg;
	}
}

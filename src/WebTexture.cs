/*
 * Texture download resource. On load, it sets the texture on linkedMaterial, which WebMaterial
 * assigns, under the property named by textureType.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;


[Serializable]
public class WebTexture : WebResource
	{
	public Material linkedMaterial;
	public String textureType;

	public WebTexture() : base( AssetType.ASSETTYPE_TEXTURE ) { }
	

	public override void StartDownloading()
		{
		base.StartDownloading();
		}

	public override void OnLoaded()
		{
		Texture resource = GetResource().GetTexture();
		linkedMaterial.SetTexture( textureType, resource );
		}
	}

/*
 * Asset kinds that WebResource subclasses and WebScene pass when requesting downloads.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;


[Serializable]
public enum AssetType
	{
	ASSETTYPE_NONE,
	ASSETTYPE_TEXTURE,
	ASSETTYPE_MESH,
	ASSETTYPE_OBJECT,
	ASSETTYPE_SCENE,
	ASSETTYPE_AUDIO
	}

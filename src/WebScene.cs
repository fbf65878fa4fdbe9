/*
 * Scene bundle download. Load clears done and requests hostUrl plus url through its WebBased base.
 * OnLoaded keeps the asset bundle, and both a load and an error set done so that waiters can stop.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;


[Serializable]
public class WebScene : WebBased
	{
	public String url;
	private bool done;
	private AssetBundle sceneBundle;

	public WebScene() { }

	public virtual void Load()
		{
		done = false;
		this.StartDownloading( RuntimeServices.op_Addition( WebAssetsManager.Get().hostUrl, url ), AssetType.ASSETTYPE_SCENE );
		}

	public override void OnLoaded()
		{
		sceneBundle = GetResource().assetBundle;
		done = true;
		}

	public override void OnError(string errorMsg)
		{
		done = true;
		}

	public virtual bool IsDone()
		{
		return done;
		}

	public virtual AssetBundle GetScene()
		{
		return sceneBundle;
		}
	}

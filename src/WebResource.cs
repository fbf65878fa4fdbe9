/*
 * Base for streamed resources. StartDownloading asks the shared WebAssetsManager for the WebAsset
 * at url, so resources with the same url share one download; UpdateDownloadProgress then polls it.
 * On completion, it calls OnError if the asset reports an error, and otherwise marks itself
 * downloaded and calls OnLoaded; either callback runs once.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;


[Serializable]
public class WebResource
	{
	public String url;
	private AssetType type;
	private WebAsset asset;
	public bool alreadyDownloaded = false;
	private bool downloading = false;

	public WebResource( AssetType _type)
		{
		url = String.Empty;
		type = _type;
		alreadyDownloaded = false;
		downloading = false;
		asset = null;
		}

	public virtual void StartDownloading()
		{
		// With an empty url no request is made, downloading stays false, and
		// UpdateDownloadProgress reports true.
		if ( url == String.Empty )
			{
			return;
			}
		// Requires WebAssetsManager.Get() to have been filled by Set or CreateSingleton.
		asset = WebAssetsManager.Get().GetWebAsset( url, type );
		downloading = true;
		alreadyDownloaded = false;
		}

	/// <summary>
	/// Returns true when idle, already finished, or on the call that completes; returns false while
	/// the asset is still pending.
	/// </summary>
	public virtual bool UpdateDownloadProgress()
		{
		if ( !alreadyDownloaded && downloading )
			{
			if ( asset.IsDone() )
				{
				if ( !String.IsNullOrEmpty( asset.GetError() ) )
					{
					downloading = false;
					OnError();
					return true;
					}
				else
					{
					alreadyDownloaded = true;
					OnLoaded();
					return true;
					}
				}
			return false;
			}
		return true;
		}
	
	public virtual WebAsset GetResource()
		{
		return asset;
		}

	public virtual bool IsDownloading()
		{
		return !alreadyDownloaded && downloading;
		}

	public virtual float GetProgress()
		{
		if ( asset == null )
			{
			return 0;
			}
		return asset.GetProgress();
		}

	public virtual bool IsReady()
		{
		return alreadyDownloaded;
		}

	public virtual void OnLoaded() { }

	public virtual void OnError() { }
	}

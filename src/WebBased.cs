/*
 * Wraps one WWW request that its owner polls: StartDownloading begins it, UpdateDownloadProgress
 * returns true once it is over and calls OnLoaded or OnError a single time, and GetProgress
 * reports 0 to 1. Subclasses override the two hooks and read the response through GetResource.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class WebBased
{
	private WWW wwwStream;
	
	private bool alreadyDownloaded;
	
	private bool downloading;
	
	public WebBased()
	{
		alreadyDownloaded = false;
		downloading = false;
	}
	
	public virtual void StartDownloading(string fullUrl, AssetType _type)
	{
		if (alreadyDownloaded)
		{
			alreadyDownloaded = false;
		}
		// An empty URL starts nothing, and UpdateDownloadProgress then returns true at once
		// without calling either hook.
		downloading = fullUrl != string.Empty;
		if (downloading)
		{
			wwwStream = new WWW(fullUrl);
		}
	}
	
	public virtual bool UpdateDownloadProgress()
	{
		bool result;
		if (alreadyDownloaded || !downloading)
		{
			result = true;
		}
		else
		{
			bool finished = false;
			if (wwwStream.isDone)
			{
				// Clearing downloading makes later polls return true without calling OnError
				// again.
				if (!string.IsNullOrEmpty(wwwStream.error))
				{
					finished = true;
					downloading = false;
					Debug.LogError("www.url: " + wwwStream.url + "\nstreamer.error:" + wwwStream.error + string.Empty);
					OnError(wwwStream.error);
				}
				else
				{
					finished = true;
					alreadyDownloaded = true;
					OnLoaded();
				}
			}
			result = finished;
		}
		return result;
	}
	
	public virtual bool IsDownloading()
	{
		bool result = !alreadyDownloaded;
		if (result)
		{
			result = downloading;
		}
		return result;
	}
	
	public virtual float GetProgress()
	{
		// Gives 1 after success, the request's own progress while it runs, and 0 when idle or
		// after an error.
		return !alreadyDownloaded ? downloading ? wwwStream.progress : 0 : 1;
	}
	
	public virtual void OnError(string errorMsg)
	{
		
	}
	
	public virtual void OnLoaded()
	{
		
	}
	
	public virtual WWW GetResource()
	{
		return wwwStream;
	}
	
	public virtual void Unload()
	{
		if (wwwStream != null)
		{
			wwwStream = null;
		}
	}
}

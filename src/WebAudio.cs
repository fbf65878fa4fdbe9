/*
 * Audio download resource that starts only when url is set and it has not already finished. It
 * counts as ready only once the base download is done and the clip reports isReadyToPlay.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;


[Serializable]
public class WebAudio : WebResource
	{
	public bool ready = false;

	public WebAudio() : base( AssetType.ASSETTYPE_AUDIO )
		{
		}

	public override void StartDownloading()
		{
		if ( url != String.Empty && !alreadyDownloaded )
			{
			base.StartDownloading();
			}
		}

	public override bool IsReady()
		{
		Debug.Log( "MusicDownloadProgress: " + this.GetProgress() );
		Debug.Log( "MusicIsReadyToPlay: " + this.GetResource().GetAudioClip().isReadyToPlay );
		return ( base.IsReady() )
				&& ( this.GetResource().GetAudioClip().isReadyToPlay );
		}

	public override bool UpdateDownloadProgress()
		{
		// Readiness is computed before the base update, so ready reflects the state from before
		// this call's completion check.
		ready = IsReady();
		return base.UpdateDownloadProgress();
		}

	public virtual AudioClip GetClip()
		{
		return GetResource().GetAudioClip();
		}

	public override void OnLoaded()
		{
		Debug.Log( "WebAudio::OnLOADED" );
		}
	}

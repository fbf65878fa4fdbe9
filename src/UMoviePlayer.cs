/*
 * Streams a localized video and plays it full screen with its audio. Start waits for the
 * launcher's paths, loads the movie through WWW and starts playback. Update ends it once it stops
 * playing or the skip button sets didSkip, hiding ChildGUI, freeing the stream and setting isDone.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class UMoviePlayer : MonoBehaviour
{
	public FirstLaunch launcher;
	
	public string videoFileName = "LevelUp_intro.ogg";
	public MovieTexture movie;
	public bool isDone;
	public bool isLaunched;
    public UGUI ChildGUI;
	public WWW www;
	public bool didSkip;

    public virtual IEnumerator Start ()
	{
		while(!launcher.pathsLoaded)
			yield return null;
		
		// The URL joins the asset host, video/, videoFileName, the selected language's code and
		// .ogg.
		string url = WebAssetsManager.Get().hostUrl + "video/" + this.videoFileName + TextManager.Get().langs[TextManager.Get().selected_language] + ".ogg";
		
        Debug.Log("full url: " + url);
		
		www = new WWW(url);
		movie = this.www.movie;

		// With no movie, isDone is set at once and nothing plays.
		if(movie == null) 
		{
			isDone = true; 
			yield break;
		}		  
		
		while (!movie.isReadyToPlay)
			yield return null;
        Debug.Log("???");
		this.guiTexture.texture = movie;
		// With a zero scale the GUITexture's size comes from pixelInset alone, which spans the
		// whole screen around the viewport centre.
		this.transform.localScale = new Vector3(0,0,0);
		this.transform.position = new Vector3(0.5f, 0.5f, 0);
		Rect inset = this.guiTexture.pixelInset;
		inset.xMin = -Screen.width / 2;
		inset.xMax = Screen.width / 2;
		inset.yMin = -Screen.height / 2;
		inset.yMax = Screen.height / 2;
		this.guiTexture.pixelInset = inset;
		
		this.audio.clip = movie.audioClip;
		movie.Play();
		this.audio.Play();
		
		isLaunched = true;
	}
	
	public virtual void Update ()
	{
		// This stays true after the first stop; the null checks keep later frames from stopping or
		// disposing again.
		if(didSkip || (isLaunched && movie && movie.isReadyToPlay && !movie.isPlaying))
		{
			isDone = true;
			
			ChildGUI.gameObject.SetActive(false);
			
			audio.Stop();
			
			if(movie != null)
			{
				movie.Stop();
				movie = null;
			}
			
			if(this.www != null)
			{
				this.www.Dispose ();
				this.www = null;
			}
		}
	}
	
	public virtual void OnClick(UGUIObject obj)
	{
		if(obj.getName() == "btnSkipVideo")
			this.didSkip = true;
	}
}

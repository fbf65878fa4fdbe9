/*
 * Loading screen for the next scene that is downloaded over the web. Start shows a tip and sets
 * done to false only when a next scene name exists. Update then hides the main UI and shows
 * download progress; on success it restores the UI and reports launching. A click asks
 * WebAssetsManager to switch scenes.
 */
using System;
using UnityEngine;

[Serializable]
public class SceneLoader : MonoBehaviour {

	public ULabel labelProgress;
	public ULabel labelProgressShadow;
	private bool done;
	private float progress;
	public USprite progressBar;

	public UGUI loaderGui;

	public USprite backgroundImageRef;
	public Texture backTextureList;

	public string[] tips;
	public ULabel tipLabel;

	// Function Start
	public virtual void Start () {

		done = true;
		// A tip is shown only when a background reference and at least one tip exist.
		if ( backgroundImageRef && tips.Length > 0 ) {
			backgroundImageRef.setTexture( backTextureList );
			int tipIndex = (int)(UnityEngine.Random.value*( tips.Length - 1 ));
			tipLabel.setText( TextManager.Get().Text(tips[tipIndex]) );
		}
		
		if ( WebAssetsManager.Get() != null ) {
			string sceneName = WebAssetsManager.Get().GetNextSceneName();
			if ( !String.IsNullOrEmpty(sceneName) ) {
				setProgressText( TextManager.Get().Text("Conecting to Server...") );
				done = false;
			}else{
				setProgressText( TextManager.Get().Text("No Scene defined to load.") );
			}
		}else{
			setProgressText ("err #47");
		}
	}

	// Function Update
	public virtual void Update () {
		if( loaderGui != null ){
			loaderGui.enabled = true;
			// Horizontal scale follows screen width against a 900-pixel reference, divided by the
			// root scale; a width of 1800 with rootScale.x 1 gives 2.
			float s = 1f/loaderGui.rootScale.x * ( Screen.width/900f );
			Vector3 scale = loaderGui.transform.localScale;
			scale.x = s;
			loaderGui.transform.localScale = scale;
		}

		if (done)
			return;

		if( UGUI.root != null) {
			UGUI.root.enabled = false;
		}

		if ( WebAssetsManager.Get().IsDownloading() ) {
			// Turns the fraction into a whole percent, for example 0.456 becomes 45.
			progress = UnityScript.Lang.UnityBuiltins.parseInt( WebAssetsManager.Get().GetDownloadProgress()*100 );
			setProgressText( TextManager.Get().Text("Loading...") + progress + "%" );
			progressBar.sprite.percentage = progress;
		}else{
			if ( WebAssetsManager.Get().IsDownloadOK() ) {
				done = true;
				if ( UGUI.root != null && UGUI.root != null ) {
					UGUI.root.enabled = true;
				}
				setProgressText( TextManager.Get().Text("Launching!") );
			}else{
				setProgressText( TextManager.Get().Text("Unable to reach the server or download error.") );
				// Both outcomes set done, so the download checks stop on later frames.
				done = true;
			}
		}
	}

	// Function setProgressText
	public virtual void setProgressText(String _text) {
		labelProgress.setText(_text);
		labelProgressShadow.setText(_text);
	}

	//OnClick
	public virtual void OnClick( UGUIObject obj ) {
		if ( UGUI.root != null && UGUI.root != null ) {
			UGUI.root.enabled = true;
		}
		setProgressText( TextManager.Get().Text("Launching!") );
		WebAssetsManager.Get().ChangeToNextScene();
	}

}//class

/*
 * A settings panel sprite that slides in from the side and lets the player cycle quality,
 * full-screen mode and resolution, set volumes and open help pages. initialize must run first: it
 * registers the static instance, fills the resolution texts and loads the current quality, mode
 * and volumes into the labels and sliders. The label texts also serve as state, since
 * FullScreenToggle, applySettings and the resolution button decide the mode by comparing
 * fullScreenLabel's text with fullScreenTexts. OnClick routes buttons by object name, and update
 * animates center.x between 0 and 1.
 */
using System;
using UnityEngine;

[Serializable]
public class SettingsManager : USprite
{
	public UGUIObject containerofall;
	public float animateSpeed;

	public string[] qualityTexts;
	public string[] fullScreenTexts;
	public string[] resolutionTexts;
	
	public ULabel qualityLabel;
	public ULabel fullScreenLabel;
	public ULabel resolutionLabel;
	
	public UButton qualityButton;
	public UButton fullScreenButton;
	public UButton resolutionButton;
	
	public int qualityOptionCounter;
	public int resolutionOptionCounter;
	
	public USlidder musicSlider;
	public USlidder soundSlider;
	
	public bool showSettings;
	
	#region Help Menu work
	
	public USprite helpMenu;
	public USprite helpBackstory;
	public USprite helpControls;
	public USprite helpMovie;
	public bool helpScreenInit;
	
	#endregion
	
	/// <summary>
	/// Set only in initialize, so GetInstance returns null until then; the panel initialized last
	/// is the one returned.
	/// </summary>
	[NonSerialized]
	private static SettingsManager self;
	
	public SettingsManager ()
	{
	
		this.animateSpeed = 12f;
	}
	
	public static SettingsManager GetInstance ()
	{
		return SettingsManager.self;
	}
	
	public override void  initialize ()
	{
		base.initialize();
		// The game starts windowed at 900x600, the same size every later windowed choice sets.
		Screen.SetResolution(900, 600, false);
		SettingsManager.self = this;

		// fullscreen logic
		this.fullScreenTexts[0] = TextManager.Get().Text(this.fullScreenTexts[0]);
		this.fullScreenTexts[1] = TextManager.Get().Text(this.fullScreenTexts[1]);
		
		Resolution[] resolutions = Screen.resolutions;
		// One slot longer than the resolution list, because the last slot holds the translated
		// Fullscreen text, which the resolution label shows whenever the game is windowed.
		// Example: three resolutions give indices 0 to 2 as WxH strings and index 3 as that text.
		this.resolutionTexts = new String[resolutions.Length + 1];
		int i = 0;
		while (i < resolutions.Length)
		{
			this.resolutionTexts[i] = (resolutions[i].width + "x" + resolutions[i].height);
			// Points the counter at the entry equal to the current resolution; with no match, it
			// keeps its earlier value.
			if (Screen.currentResolution.width == resolutions[i].width && Screen.currentResolution.height == resolutions[i].height)
			{
				this.resolutionLabel.setText(Screen.currentResolution.width + "x" + Screen.currentResolution.height);
				this.resolutionOptionCounter = i;
			}
			i++;
		}
		this.resolutionTexts[resolutions.Length] = TextManager.Get().Text("Fullscreen");

		// settings:
		// Quality
		// Fullscreen / Windowed
		// Resolutions
		// Music Volume
		// Sound Volume
		
		QualityLevel currentQuality = QualitySettings.currentLevel;
		// Turns the current level into an index from 0 to 5 that selects from qualityTexts and
		// matches the switch in applySettings.
		if (currentQuality == QualityLevel.Fastest)
			this.qualityOptionCounter = 0;
		else if (currentQuality == QualityLevel.Fast)
			this.qualityOptionCounter = 1;
		else if (currentQuality == QualityLevel.Simple)
			this.qualityOptionCounter = 2;
		else if (currentQuality == QualityLevel.Good)
			this.qualityOptionCounter = 3;
		else if (currentQuality == QualityLevel.Beautiful)
			this.qualityOptionCounter = 4;
		else if (currentQuality == QualityLevel.Fantastic)
			this.qualityOptionCounter = 5;
		this.qualityLabel.setText(this.qualityTexts[this.qualityOptionCounter]);
		
		// fullScreenTexts[0] stands for full screen and [1] for windowed; whichever one is on the
		// label is later read back as the chosen mode.
		if (Screen.fullScreen)
		{
			this.fullScreenLabel.setText(this.fullScreenTexts[0]);
		}
		else
		{
			this.fullScreenLabel.setText(this.fullScreenTexts[1]);
			this.resolutionLabel.setText(this.resolutionTexts[this.resolutionTexts.Length - 1]);
		}
		
		this.soundSlider.setValue(AudioManager.Get().globalSoundVolume);
		this.musicSlider.setValue(AudioManager.Get().globalMusicVolume);
		
	}
	
	public override bool  isActive ()
	{
		return this.showSettings;
	}
	
	public override void  hide ()
	{
		this.showSettings = false;
	}
	
	/// <summary>
	/// Copies both sliders into AudioManager and snaps any volume below 0.1 to zero, so a slider at
	/// 0.05 mutes that channel.
	/// </summary>
	public virtual void  OnChange ( UGUIObject ugui  )
	{
		if (this != null)
		{
			if (AudioManager.Get())
			{
				AudioManager.Get().globalSoundVolume = this.soundSlider.getValue();
				AudioManager.Get().globalMusicVolume = this.musicSlider.getValue();
				if (AudioManager.Get().globalSoundVolume < 0.1f)
				{
					AudioManager.Get().globalSoundVolume = 0;
				}
				if (AudioManager.Get().globalMusicVolume < 0.1f)
				{
					AudioManager.Get().globalMusicVolume = 0;
				}
			}
		}
	}
	
	public override void  OnKeyAction ( UGUIObject ugui  )
	{
		this.OnClick(ugui);
	}
	
	/// <summary>
	/// Sets the flag that update uses to slide the panel in, reloads both sliders from
	/// AudioManager, frees the right side through guiRefresher when one exists, and refreshes the
	/// mode labels.
	/// </summary>
	public virtual void  Show ()
	{
		this.showSettings = true;
		this.soundSlider.setValue(AudioManager.Get().globalSoundVolume);
		this.musicSlider.setValue(AudioManager.Get().globalMusicVolume);
		if (guiRefresher.getInstance())
		{
			guiRefresher.getInstance().hideRight(this);
		}
		this.parent.enabled = true;
		this.refreshFS();
	}
	
	/// <summary>
	/// Reads the screen mode again. In full screen, it rewrites the WxH entries without touching
	/// the array length or the last slot, and reselects the current resolution; when windowed, the
	/// label shows the last slot.
	/// </summary>
	public virtual void  refreshFS ()
	{
		if (Screen.fullScreen)
		{
			this.fullScreenLabel.setText(this.fullScreenTexts[0]);
			this.resolutionLabel.setText(this.resolutionTexts[this.resolutionOptionCounter]);
			
			Resolution[] resolutions = Screen.resolutions;
			int i = 0;
			while (i < resolutions.Length)
			{
				this.resolutionTexts[i] = (resolutions[i].width + "x" + resolutions[i].height);
				if (Screen.currentResolution.width == resolutions[i].width && Screen.currentResolution.height == resolutions[i].height)
				{
					this.resolutionLabel.setText(Screen.currentResolution.width + "x" + Screen.currentResolution.height);
					this.resolutionOptionCounter = i;
				}
				i++;
			}
		}
		else
		{
			this.fullScreenLabel.setText(this.fullScreenTexts[1]);
			this.resolutionLabel.setText(this.resolutionTexts[this.resolutionTexts.Length - 1]);
		}
	}
	
	/// <summary>
	/// Flips the mode label first, then reads the mode back from it and applies it at once: full
	/// screen uses the resolution at resolutionOptionCounter, and windowed always uses 900x600.
	/// </summary>
	public virtual void  FullScreenToggle ()
	{
		if (this.fullScreenLabel.getText() == this.fullScreenTexts[0])
		{
			this.fullScreenLabel.setText(this.fullScreenTexts[1]);
			this.resolutionLabel.setText(this.resolutionTexts[this.resolutionTexts.Length - 1]);
		}
		else
		{
			this.fullScreenLabel.setText(this.fullScreenTexts[0]);
			this.resolutionLabel.setText(this.resolutionTexts[this.resolutionOptionCounter]);
		}
		bool fullScreen;
		if (this.fullScreenLabel.getText() == this.fullScreenTexts[0])
		{
			fullScreen = true;
		}
		else
		{
			fullScreen = false;
		}
		Resolution[] resolutions = Screen.resolutions;
		if (fullScreen)
		{
			Screen.SetResolution(resolutions[this.resolutionOptionCounter].width, resolutions[this.resolutionOptionCounter].height, fullScreen);
		}
		else
		{
			Screen.SetResolution(900, 600, false);
		}
		MiniMap.forceRedraw();
	}
	
	public override void  OnClick ( UGUIObject ugui  ) {
		if (ugui.name == "ExitButton")
		{
			if(guiRefresher.getInstance())
			{
				guiRefresher.getInstance().exitGameContainer.enabled = true;
			}
		}
		if (ugui.name == "PauseButton" || ugui.name == "btnClose" || ugui.getName() == "btnShow")
		{
			// btnShow only opens the panel and does nothing when the panel is already open;
			// closing just clears showSettings, and update then slides the panel out.
			if (ugui.getName() == "btnShow" && this.showSettings)
			{
				return;
			}
			
			this.showSettings = (!this.showSettings);
			if (this.showSettings)
			{
				this.Show();
			}
		}
		// Cycles through qualityTexts and wraps to 0; only the label changes until Apply is
		// pressed.
		if (ugui.name == "QualityButton")
		{
			this.qualityOptionCounter++;
			if (this.qualityOptionCounter == this.qualityTexts.Length)
			{
				this.qualityOptionCounter = 0;
			}
			this.qualityLabel.setText(this.qualityTexts[this.qualityOptionCounter]);
		}
		if (ugui.name == "FullScreenButton")
		{
			this.FullScreenToggle();
		}
		// Ignored while windowed. The counter wraps before the last slot, so the Fullscreen text
		// is never picked: with four entries, it goes 0, 1, 2, 0.
		if (ugui.name == "ResolutionButton" && this.fullScreenLabel.getText() != this.fullScreenTexts[1])
		{
			this.resolutionOptionCounter++;
			if (this.resolutionOptionCounter >= this.resolutionTexts.Length - 1)
			{
				this.resolutionOptionCounter = 0;
			}
			this.resolutionLabel.setText(this.resolutionTexts[this.resolutionOptionCounter]);
		}
		if (ugui.name == "ApplyButton")
		{
			this.applySettings();
		}
		
		// helpButton swaps the main container for the help menu and sets ToonGUI.HELPISON, btnBack
		// reverses that, the three page buttons each open one page, and clicking a page returns to
		// the menu.
		if(ugui.getName() == "btnBack")
		{
			helpMenu.gameObject.active = false;
			ToonGUI.HELPISON = false;
			containerofall.gameObject.active = true;
		}
		
		if(ugui.getName() == "btnBackstory")
		{
			helpBackstory.gameObject.active = true;
			helpMenu.gameObject.active = false;
			
		}
		
		if(ugui.getName() == "btnControls")
		{
			helpControls.gameObject.active = true;
			helpMenu.gameObject.active = false;
			
			
		}
		
		if(ugui.getName() == "btnMovie")
		{
			helpMovie.gameObject.active = true;
			helpMenu.gameObject.active = false;
		}
		
		if(ugui.getName() == "backstory" || ugui.getName() == "controls" || ugui.getName() == "movie")
		{
			helpBackstory.gameObject.active = false;
			helpControls.gameObject.active = false;
			helpMovie.gameObject.active = false;
			
			helpMenu.gameObject.active = true;
		}
		

		if(ugui.getName() == "helpButton")
		{
			helpMenu.gameObject.active = true;
			ToonGUI.HELPISON = true;
			containerofall.gameObject.active = false;
		}
	}
	
	/// <summary>
	/// Reads the mode the same way as FullScreenToggle, then applies the chosen quality; a counter
	/// outside 0 to 5 leaves QualitySettings unchanged.
	/// </summary>
	public virtual void  applySettings ()
	{
		Resolution[] resolutions = Screen.resolutions;
		bool fullScreen;
		if (this.fullScreenLabel.getText() == this.fullScreenTexts[0])
		{
			fullScreen = true;
		}
		else
		{
			fullScreen = false;
		}
		if (fullScreen)
		{
			Screen.SetResolution(resolutions[this.resolutionOptionCounter].width, resolutions[this.resolutionOptionCounter].height, fullScreen);
		}
		else
		{
			Screen.SetResolution(900, 600, false);
		}
		MiniMap.forceRedrawCustom(60);
		switch (this.qualityOptionCounter)
		{
			case 0:
				QualitySettings.currentLevel = QualityLevel.Fastest;
				break;
			case 1:
				QualitySettings.currentLevel = QualityLevel.Fast;
				break;
			case 2:
				QualitySettings.currentLevel = QualityLevel.Simple;
				break;
			case 3:
				QualitySettings.currentLevel = QualityLevel.Good;
				break;
			case 4:
				QualitySettings.currentLevel = QualityLevel.Beautiful;
				break;
			case 5:
				QualitySettings.currentLevel = QualityLevel.Fantastic;
				break;
		}
	}
	
	public override void  update ( Vector3 tPosition, Vector3 tScale )
	{
		// Runs once, on the first update, to hide the help menu and its pages.
		if(!this.helpScreenInit)
		{
			this.helpScreenInit = true;
			helpMenu.gameObject.active = false;
			helpBackstory.gameObject.active = false;
			helpControls.gameObject.active = false;
			helpMovie.gameObject.active = false;
		}
		
		// Moves center.x toward 1 by (1 - x + 0.02) * animateSpeed * deltaTime, then clamps it.
		// Example: with x = 0, speed 12 and deltaTime 0.02, the step is 0.2448; the 0.02 stops
		// steps from shrinking to nothing near 1.
		if (this.showSettings && this.center.x < 1f)
		{
		this.center.x = this.center.x + (1f - this.center.x + 0.02f)*this.animateSpeed*Time.deltaTime;
			if (this.center.x > 1f)
			{
				this.center.x = 1f;
			}
		}
		else
		{
			if (!this.showSettings && this.center.x > 0)
			{
			// The factor reduces to (x + 0.02), so hiding mirrors showing: from x = 1, the same
			// frame moves the panel to 0.7552.
			this.center.x = this.center.x - (1f - (1f - this.center.x) + 0.02f)*this.animateSpeed*Time.deltaTime;
				if (this.center.x < 0)
				{
					this.center.x = 0;
				}
			}
		}
		if (guiRefresher.getInstance() && guiRefresher.getInstance().isRightSideAvailable(this))
		{
			// The clip is half of the panel's share of the screen width, scaled by how far the
			// panel has slid: a 300-wide panel on a 900-wide screen at x = 1 gives 0.1667.
			float rightCamRatio = this.rectum.width/Screen.width;
			float clipSlideRatio = (rightCamRatio*this.center.x)/2;
			guiRefresher.clipRightCamSide(clipSlideRatio);
		}
		if (this.center.x <= 0)
		{
			this.parent.enabled = false;
		}
		if (this.rectum.height <= 1)
		{
			this.rectum.height = this.getHeight();
		}
		base.update(tPosition, tScale);
	}
	
	public override void  render ( Color parentColor )
	{	
		base.render(parentColor);
	}

}

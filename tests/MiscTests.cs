// Settings, sound, languages, streamed assets, HUD tags, the ending, the guest page and the debug tools
// through the host's start and the game's own classes.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds its scene through TestSetup, either Village or Start, and then advances the
/// engine frame by frame, so every assertion depends on how many frames the step before it was
/// given.
/// </summary>
public class MiscTests
{
	/// <summary>
	/// Advances the engine directly, without the command runner; an n of zero or less runs no
	/// frame.
	/// </summary>
	static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }

	/// <summary>Drags a slider's handle by dx screen pixels.</summary>
	static void Drag(USlidder slider, float dx)
	{
		Rect r = slider.rectum;
		// GUI rects count y from the top, but mouse positions count from the bottom, so the
		// middle's y is flipped. For example, a rect at y 100 with height 20 on a 768-high screen
		// gives a mouse y of 768 - 110 = 658.
		Vector3 at = new Vector3(r.x + r.width / 2, Screen.height - (r.y + r.height / 2), 0);
		Input.SetMousePosition(at);
		// Each input change gets a frame of its own, so the slider sees hover, press, move and
		// release as four separate steps. The press starts at the middle of the slider's rect.
		Engine.Frame();
		Input.SetMouseButton(0, true);
		Engine.Frame();
		Input.SetMousePosition(at + new Vector3(dx, 0, 0));
		Engine.Frame();
		Input.SetMouseButton(0, false);
		Engine.Frame();
	}

	/// <summary>Clicks an IMGUI button drawn last frame by its text.</summary>
	static void ClickButton(string text)
	{
		// Last takes the newest matching record, so a button drawn more than once uses its latest
		// rect; Last throws if no such button was drawn. The y is flipped the same way as in Drag.
		Rect r = GUI.records.Last(g => g.kind == "Button" && g.text == text).rect;
		Program.Click(new Vector3(r.center.x, Screen.height - r.center.y, 0), 0);
	}

	[Fact]
	public void SettingsPanelSetsVolumesQualityScreenAndHelpPages()
	{
		TestSetup.Village();
		Program.Run(new[] { "clickgui PauseButton", "wait 30" });
		SettingsManager settings = SettingsManager.GetInstance();
		Assert.True(settings.isActive());

		// Music from 1 down to 0.05, which is silence; sound down to 0.6.
		Drag(settings.musicSlider, -95);
		Drag(settings.soundSlider, -40);
		Assert.Equal(0f, AudioManager.Get().globalMusicVolume);
		Assert.Equal(0.6f, AudioManager.Get().globalSoundVolume, 3);

		// Quality one up, full screen, the next resolution, applied.
		Program.Run(new[] { "clickgui QualityButton", "clickgui FullScreenButton", "wait 2", "clickgui ResolutionButton", "wait 2", "clickgui ApplyButton", "wait 2" });
		// The quality, full-screen and resolution changes take effect only after ApplyButton, and
		// the new size is expected to be the next entry after the starting window.
		Assert.Equal(QualityLevel.Beautiful, QualitySettings.currentLevel);
		Assert.True(Screen.fullScreen);
		Assert.Equal(1280, Screen.width);
		Assert.Equal(720, Screen.height);

		Program.Run(new[] { "clickgui helpButton", "wait 2", "clickgui btnBackstory", "wait 2" });
		Assert.True(settings.helpBackstory.gameObject.active);
		Assert.False(settings.helpMenu.gameObject.active);
		Program.Run(new[] { "clickgui backstory", "wait 2", "clickgui btnBack", "wait 2" });
		Assert.False(settings.helpBackstory.gameObject.active);
		Assert.False(settings.helpMenu.gameObject.active);
	}

	[Fact]
	public void VillageMusicPausesBetweenLoopsFadesAndPlaysItsAmbient()
	{
		TestSetup.Village();
		AudioManager audio = AudioManager.Get();
		Assert.True(audio.SomeMusicIsPlaying());
		// Single requires exactly one looping source among the manager's children, the ambient.
		// The music is then taken as the first non-looping source.
		AudioSource ambient = audio.GetComponentsInChildren<AudioSource>().Single(s => s.loop);
		Assert.True(ambient.isPlaying);
		Assert.Equal(audio.globalSoundVolume, ambient.volume);

		// The track plays to its end, then a silence of the loop delay, then the loop.
		int stopped = -1, restarted = -1;
		// This loop is bounded at 5000 frames and ends as soon as a restart is seen. The stopped >
		// 0 guard counts a restart only after a stop was observed during this loop.
		for (int i = 0; i < 5000 && restarted < 0; i++)
		{
			MusicLibrary before = audio.GetCurrentMusicPlaying();
			Engine.Frame();
			if (before == MusicLibrary.InGameVillage && audio.GetCurrentMusicPlaying() == MusicLibrary.None) stopped = Time.frameCount;
			if (before == MusicLibrary.None && stopped > 0 && audio.GetCurrentMusicPlaying() == MusicLibrary.InGameVillage) restarted = Time.frameCount;
		}
		Assert.True(audio.SomeMusicIsPlaying());
		Assert.Equal(MusicLibrary.InGameVillage, audio.GetCurrentMusicPlaying());
		// The frame gap is turned into seconds with the fixed step, so one frame is assumed to
		// advance by that step. For example, a delay of 3 with a step of 0.02 would need a gap of
		// 150 frames.
		Assert.Equal(audio.defaultMusicLoopDelay, (restarted - stopped) * Time.fixedDeltaTime, 1);

		// The quest events fade the music down to a quarter and back.
		AudioSource music = audio.GetComponents(typeof(AudioSource)).Cast<AudioSource>().First(s => !s.loop);
		// The second array element is passed to the event as its parameter; 30 frames are then
		// allowed for the fade.
		QuestSystem.getQuestSystem().onScriptEvent(new[] { QEvents.FADE_OFF_MUSIC, 500 }, 0);
		Frames(30);
		// The expected level is a product: with a global music volume of 0.5 and a percent of
		// 0.25, it is 0.125.
		Assert.Equal(audio.globalMusicVolume * audio.defaultMinVolumePercent, music.volume, 3);
		QuestSystem.getQuestSystem().onScriptEvent(new[] { QEvents.FADE_ON_MUSIC, 500 }, 0);
		Frames(30);
		Assert.Equal(audio.globalMusicVolume, music.volume, 3);

		// A sound effect plays on a source of its own, removed after the clip.
		AudioSource effect = audio.playSound(SoundLibrary.PickupGold, 0.5f);
		Assert.True(effect.isPlaying);
		// The requested volume is scaled by the global sound volume, so 0.5 with a global 0.5
		// gives 0.25.
		Assert.Equal(0.5f * audio.globalSoundVolume, effect.volume);
		Frames(60);
		// Unity's bool conversion on an object turns false once the component is destroyed, which
		// shows the source was removed.
		Assert.False(effect);
	}

	[Fact]
	public void TextsLoadFromTheAssetsInEnglishAndArabicAndArabicLabelsRunRightToLeft()
	{
		TestSetup.Start();
		Frames(10);
		TextManager texts = TextManager.Get();
		Assert.Equal(Languages.ENGLISH, texts.GetLanguage());
		Assert.Equal("Fullscreen", texts.Text("Fullscreen"));

		texts.selected_language = Languages.ARABIC;
		// ManualAwake reloads the texts in the newly selected language from the host; two frames
		// are allowed for the load.
		texts.ManualAwake(WebAssetsManager.Get().hostUrl);
		Frames(2);
		// The expected value is shaped by the same fixer the game uses, so the comparison is made
		// against the shaped form, not the raw string.
		string shaped = UnityArabicSupport.ArabicFixer.Fix("ملء الشاشة");
		Assert.Equal(shaped, texts.Text("Fullscreen"));

		GameObject go = new GameObject("ArabicLabel");
		go.transform.parent = FirstLaunch.Get().GuestLandingPage.transform;
		ULabel label = (ULabel)go.AddComponent(typeof(ULabel));
		label.fixArabic = true;
		label.alignment = TextAnchor.UpperLeft;
		label.text = "Fullscreen";
		// initialize replaces the key with its text, shapes it and mirrors the left alignment to
		// the right.
		label.initialize();
		Assert.Equal(shaped, label.text);
		Assert.Equal(TextAnchor.UpperRight, label.alignment);
	}

	[Fact]
	public void StreamedTextureMeshObjectAndMusicAreFetchedAndApplied()
	{
		PlayerController pc = TestSetup.Village();
		WebBasedCharacter web = pc.GetComponentsInChildren<WebBasedCharacter>(true).Single();
		Assert.True(web.mesh.IsReady());
		// Same asserts object identity: the mesh in the renderer must be the very one the resource
		// holds.
		Assert.Same(web.mesh.GetResource().GetMesh(), web.mesh.linkedSkinnedMeshRenderer.sharedMesh);
		WebTexture texture = web.materials[0].textures[0];
		Assert.Same(texture.GetResource().GetTexture(), texture.linkedMaterial.GetTexture(texture.textureType));
		// Unity appends "(Clone)" to instantiated names, which is how the spawned object is found
		// under its parent.
		Assert.NotNull(web.gObj.linkedObject.transform.Find(((GameObject)web.gObj.GetResource().GetObject()).name + "(Clone)"));
		WebAudio track = AudioManager.Get().musicList[(int)MusicLibrary.InGameVillage];
		Assert.True(track.GetClip().samples > 0);
	}

	[Fact]
	public void LeftAltTagsTheItemsOnTheGround()
	{
		PlayerController pc = TestSetup.Village();
		GameObject item = DropSystemScript.getDropSystem().getItem(1, 1, pc.components.mainAttributesType);
		item.transform.position = pc.transform.position + new Vector3(1, 0, 0);
		item.active = true;
		// Two frames let the item settle and be drawn once without a tag.
		Frames(2);
		Assert.DoesNotContain(GUI.records, r => r.text == "Rusty Bladed Staff");
		Program.Run(new[] { "keydown leftalt" });
		Assert.Contains(GUI.records, r => r.kind == "Label" && r.text == "Rusty Bladed Staff");
		Program.Run(new[] { "keyup leftalt" });
		Assert.DoesNotContain(GUI.records, r => r.text == "Rusty Bladed Staff");
	}

	[Fact]
	public void TheLastQuestEventPlaysTheEndingAndCreditsThenCharacterSelect()
	{
		TestSetup.Village();
		QuestSystem.getQuestSystem().onScriptEvent(new[] { QEvents.GENDER_NEUTRAL_EVENT }, 0);
		EndingManager ending = EndingManager.Get();
		Assert.True(ending.IsActive());
		Assert.False(UGUI.root.gameObject.active);
		Assert.True(ending.cameraEndingTransition.active);

		// Two seconds of camera transition, then the cinematic, whose keys start the credits at 4 s.
		Frames(120);
		Assert.True(ending.cameraEnding.active);
		Frames(200);
		Assert.False(ending.oldProps.active);
		Assert.Equal(CreditsText.GetText(CreditsPart.LeftColumn), ending.creditsLeftColumnMesh.text);
		Assert.Equal(MusicLibrary.InGameBoss, AudioManager.Get().GetCurrentMusicPlaying());

		// The credits scroll up to their end, then the character select loads again.
		Frames(750);
		Assert.Equal("VillageToonSelect", Application.loadedLevelName);
		Assert.NotNull(ToonGUI.getInstance());
	}

	[Fact]
	public void AGuestWhoDoesNotAnswerIsSignedInByTheFakeLogin()
	{
		TestSetup.Start(null, true);
		Program.Run(new[] { "wait 75" });
		Assert.True(FirstLaunch.Get().GuestLandingPage.gameObject.active);
		// LoginChecker retries its login every five seconds while the player is a guest.
		Program.Run(new[] { "wait 250" });
		Assert.False(Persistenciator.IsGuestPlayer());
		Program.Run(new[] { "wait 150" });
		Assert.Equal("VillageToonSelect", Application.loadedLevelName);
	}

	[Fact]
	public void DebugPasswordMenuButtonsAndScriptDisabler()
	{
		TestSetup.Start();
		GameController.Get().debugMode = true;
		// A wrong key in the middle starts the password over.
		Program.Run(new[] { "wait 450", "key i", "key d", "key x", "key k", "key f", "key a" });
		Assert.False(DebugGuiScript.DEBUG);
		Program.Run(new[] { "key i", "key d", "key k", "key f", "key a" });
		Assert.True(DebugGuiScript.DEBUG);
		// The four backspaces clear the default name before "Hero" is typed, and the 300-frame
		// wait lets the village load.
		Program.Run(new[] { "clickgui btnWellcomeOk", "clickgui btnKnight", "clickgui newNameLabel", "type \b\b\b\bHero", "clickgui btnCreate", "wait 300" });
		PlayerController pc = (PlayerController)PlayerController.getPlayer().GetComponent(typeof(PlayerController));

		// Each button must have been drawn in the frame after the previous click, so the clicks
		// must stay in this order.
		ClickButton("DEBUG");
		ClickButton("Level Up!");
		ClickButton("More Gold!");
		Assert.Equal(2, pc.components.level);
		Assert.Equal(1000, pc.components.gold);

		// The first NPC found is checked to be enabled before the disabler runs, so the later
		// false comes from the button.
		NPCBehaviour npc = UnityEngine.Object.FindObjectsOfType(typeof(NPCBehaviour)).Cast<NPCBehaviour>().First();
		Assert.True(npc.enabled);
		ClickButton("Disable Scripts");
		Assert.False(npc.enabled);
	}
}

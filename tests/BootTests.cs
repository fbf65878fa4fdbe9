// Job 1 (boot) and job 2 (character creation) through the first scene and the character select.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BootTests
{
	static string Saves()
	{
		string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "boot-saves-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	[Fact]
	public void BootLoadsCharacterSelectWithItsMusic()
	{
		Program.Start(TestSetup.Root(), Saves());
		Program.Run(new[] { "wait 450" });
		Assert.Equal("VillageToonSelect", Application.loadedLevelName);
		Assert.NotNull(ToonGUI.getInstance());
		Assert.Equal(MusicLibrary.ToonSelect, AudioManager.Get().GetCurrentMusicPlaying());
		Assert.True(AudioManager.Get().SomeMusicIsPlaying());
	}

	[Fact]
	public void CreatingACharacterLoadsTheVillage()
	{
		Program.Start(TestSetup.Root(), Saves());
		bool built = false;
		Engine.LevelBuilders["Village"] = () => { built = true; Scenes.Village(false); };
		Program.Run(new[] { "wait 450", "clickgui btnWellcomeOk", "clickgui btnKnight", "clickgui girl",
			"clickgui newNameLabel", "type \b\b\b\bHero", "clickgui btnCreate", "wait 300" });
		Assert.True(built);
		Assert.Equal("Village", Application.loadedLevelName);
		PlayerController pc = (PlayerController)PlayerController.getPlayer().GetComponent(typeof(PlayerController));
		Assert.Equal("Hero", pc.characterName);
		Assert.Equal(PlayerClasses.KNIGHT, pc.classType);
	}

	[Fact]
	public void AGuestIsOfferedSignInOrGuestPlay()
	{
		Program.Start(TestSetup.Root(), Saves());
		Program.Run(new[] { "wait 70" });
		// The page answers that nobody is signed in.
		LoginChecker.getInstance().LaunchReady("guest");
		Program.Run(new[] { "wait 5" });
		Assert.True(FirstLaunch.Get().GuestLandingPage.gameObject.active);
		Program.Run(new[] { "clickgui btnGuest", "wait 150" });
		Assert.Equal("VillageToonSelect", Application.loadedLevelName);
		Assert.True(Persistenciator.IsGuestPlayer());
	}
}

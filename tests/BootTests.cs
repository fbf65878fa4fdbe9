// The boot and the character creation through the first scene and the character select.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void BootLoadsCharacterSelectWithItsMusic()
	{
		TestSetup.Start();
		Program.Run(new[] { "wait 450" });
		Assert.Equal("VillageToonSelect", Application.loadedLevelName);
		Assert.NotNull(ToonGUI.getInstance());
		Assert.Equal(MusicLibrary.ToonSelect, AudioManager.Get().GetCurrentMusicPlaying());
		Assert.True(AudioManager.Get().SomeMusicIsPlaying());
	}

	[Fact]
	public void CreatingACharacterLoadsTheVillage()
	{
		TestSetup.Start();
		bool built = false;
		// Wraps the Village builder so the test can see that it ran, while it still builds the
		// scene through Scenes.Village(false), so the player checked below exists.
		Engine.LevelBuilders["Village"] = () => { built = true; Scenes.Village(false); };
		// The four backspaces erase the name field's text before Hero is typed, so the check on
		// characterName below holds only if that text is at most four characters long.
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
		// The page says nobody is signed in: after the intro the landing page shows.
		TestSetup.Start(null, true);
		Program.Run(new[] { "wait 75" });
		Assert.True(FirstLaunch.Get().GuestLandingPage.gameObject.active);
		Program.Run(new[] { "clickgui btnGuest", "wait 150" });
		Assert.Equal("VillageToonSelect", Application.loadedLevelName);
		// The guest button is what makes the persistence side report guest play.
		Assert.True(Persistenciator.IsGuestPlayer());
	}
}

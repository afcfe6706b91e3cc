/*
 * Drives the Menu scene through Player, each test starting its own run with a command line and,
 * where given, saved prefs built by PrefsWith. Steps go through Do with wait, tap and back
 * commands. Checks read the printed output, a text picture of the scene from Look searched with
 * Line, and the prefs file read back through SavedPrefs. Passing p.Prefs to a new Player starts a
 * second run on the first run's saved settings, which is how saving is checked. Unlike GameTests,
 * none of these reach game objects directly.
 */
using System.Linq;
using Xunit;
using static Player;

/// <summary>The Menu's jobs, each played from a fresh start of the example program.</summary>
public class MenuTests
{
	[Fact]
	public void MenuShowsSavedScoresBackgroundBarsAndBanner()
	{
		// The wider 1280x720 screen is expected to put parteIzquierda at x -550. The saved totals
		// should show quoted in their text meshes.
		using var p = new Player("Menu --screen 1280x720", PrefsWith("PuntuacionTotal=1500", "PuntuacionRecord=700", "Background=bg2"));
		p.Do("wait 0.1");
		string look = p.Look();
		Assert.Contains("\"1500\"", Line(look, "txtPuntuacionTotal"));
		Assert.Contains("\"700\"", Line(look, "txtRecord"));
		Assert.Contains("texture bg2", Line(look, "background"));
		Assert.Contains("at (-550, 0, 1)", Line(look, "parteIzquierda"));
		Assert.Contains("[AdMob] banner shown", p.Output);
	}

	[Fact]
	public void SavedPrefsDecideSoundMusicPremiumAndBackground()
	{
		// Sound off, music off and Premium together should stop the music, and show no banner and
		// no check marks. BotonOptions should sit at (-360, -190, 0).
		using var p = new Player("Menu", PrefsWith("Sonido=0", "Musica=0", "Premium=1", "Background=bg4"));
		p.Do("wait 0.1");
		string look = p.Look();
		Assert.Contains("sound stops: musica", p.Output);
		Assert.DoesNotContain("banner shown", p.Output);
		Assert.Null(Line(look, "check"));
		Assert.Null(Line(look, "checkNotaMusical"));
		Assert.Contains("texture bg4", Line(look, "background"));
		Assert.Contains("at (-360, -190, 0)", Line(look, "BotonOptions"));
		// With sound off, a button tap must not print the click sound.
		Assert.DoesNotContain("sonidoClick", p.Do("tap Tag_BotonGameCenter"));
	}

	[Fact]
	public void PlayOpensTheGameAndRemovesTheBanner()
	{
		using var p = new Player("Menu");
		p.Do("wait 0.1");
		// Play removes the banner, and within 0.3 s the game scene's Pause object exists.
		string seen = p.Do("tap Tag_BotonPlay") + p.Do("wait 0.3");
		Assert.Contains("banner removed", seen);
		Assert.NotNull(Line(p.Look(), "Pause"));
	}

	[Fact]
	public void OptionsTogglesSoundAndMusicAndClosingSavesThem()
	{
		using var p = new Player("Menu");
		p.Do("wait 0.1");
		p.Do("tap Tag_BotonOptions");
		p.Do("wait 1");
		Assert.NotNull(Line(p.Look(), "check"));
		// Each tap on the music check flips it: off stops the music, on plays it. The third tap
		// leaves it off again.
		Assert.Contains("sound stops: musica", p.Do("tap Tag_CheckMusica"));
		Assert.Contains("sound: musica", p.Do("tap Tag_CheckMusica"));
		p.Do("tap Tag_CheckMusica");
		p.Do("tap Tag_CheckSonido");
		// The test treats a null Line as the object being absent: with both options off, no check
		// shows.
		Assert.Null(Line(p.Look(), "check"));
		p.Do("tap Tag_BotonCerrar");
		p.Do("wait 1");
		Assert.Null(Line(p.Look(), "CheckSonido"));
		// Closing options writes both settings as "0". The next run then starts with its music
		// stopped.
		Assert.Equal("0", p.SavedPrefs()["Sonido"]);
		Assert.Equal("0", p.SavedPrefs()["Musica"]);
		using var next = new Player("Menu", p.Prefs);
		Assert.Contains("sound stops: musica", next.Output);
	}

	[Fact]
	public void CustomizeUnlocksByTotalScoreAndSavesTheChoice()
	{
		using var p = new Player("Menu", PrefsWith("PuntuacionTotal=6000"));
		// A total of 6000 unlocks a background not yet seen, so the menu shows "!". Opening
		// Customize marks it seen, which is why the next run shows no "!".
		Assert.Contains("\"!\"", p.Do("wait 0.1") + p.Look());
		p.Do("tap botonCustomize");
		p.Do("wait 1");
		string look = p.Look();
		Assert.Null(Line(look, "signoExclamacion"));
		Assert.Null(Line(look, "bgDesbloq2"));
		Assert.NotNull(Line(look, "bgDesbloq3"));
		// Tapping bg5, which stays locked at 6000, must leave bg0 in place. Tapping bg2 selects it
		// and moves bgCheck onto it.
		p.Do("tap bg5");
		Assert.Contains("texture bg0", Line(p.Look(), "background"));
		p.Do("tap bg2");
		look = p.Look();
		Assert.Contains("texture bg2", Line(look, "background"));
		Assert.Contains("at (241, 104, -31.5)", Line(look, "bgCheck"));
		p.Do("tap Tag_BotonCerrar");
		Assert.Equal("bg2", p.SavedPrefs()["Background"]);
		// Only the first four Fondos entries are compared, exactly as they are saved.
		Assert.Equal("0-0-1,1000-0-1,5000-1-1,10000-0-0", string.Join(",", p.SavedPrefs()["Fondos"].Split(',').Take(4)));
		using var next = new Player("Menu", p.Prefs);
		Assert.DoesNotContain("\"!\"", next.Do("wait 0.1") + next.Look());
	}

	[Fact]
	public void ResetScoreAsksAndYesResetsTotalRecordAndBackgrounds()
	{
		using var p = new Player("Menu", PrefsWith("PuntuacionTotal=6000", "PuntuacionRecord=900", "Background=bg2"));
		p.Do("wait 0.1");
		p.Do("tap Tag_BotonOptions");
		p.Do("wait 1");
		p.Do("tap Tag_BotonResetScore");
		p.Do("wait 1");
		// Answering No must close the question and keep the saved total at 6000.
		p.Do("tap Tag_BotonNo");
		p.Do("wait 1");
		Assert.Null(Line(p.Look(), "BotonNo"));
		Assert.Equal("6000", p.SavedPrefs()["PuntuacionTotal"]);
		p.Do("tap Tag_BotonOptions");
		p.Do("wait 1");
		p.Do("tap Tag_BotonResetScore");
		p.Do("wait 1");
		p.Do("tap Tag_BotonYes");
		p.Do("wait 1");
		string look = p.Look();
		Assert.Contains("\"0\"", Line(look, "txtPuntuacionTotal"));
		Assert.Contains("\"0\"", Line(look, "txtRecord"));
		Assert.Contains("texture bg0", Line(look, "background"));
		var saved = p.SavedPrefs();
		Assert.Equal(("0", "0", "bg0"), (saved["PuntuacionTotal"], saved["PuntuacionRecord"], saved["Background"]));
		// Yes resets the total, the record and the background to bg0, and restarts the Fondos
		// list.
		Assert.StartsWith("0-1-1,1000-0-0,", saved["Fondos"]);
	}

	[Fact]
	public void CreditsOpenAndClose()
	{
		using var p = new Player("Menu");
		p.Do("wait 0.1");
		p.Do("tap Tag_BotonOptions");
		p.Do("wait 1");
		p.Do("tap Tag_BotonCredits");
		p.Do("wait 1");
		Assert.NotNull(Line(p.Look(), "BotonCerrarCredits"));
		p.Do("tap Tag_BotonCerrarCredits");
		p.Do("wait 1");
		string look = p.Look();
		Assert.Null(Line(look, "BotonCerrarCredits"));
		// Closing credits must also remove the black backdrop.
		Assert.Null(Line(look, "fondoNegro"));
	}

	[Fact]
	public void SocialMailWebAndTwitter()
	{
		using var p = new Player("Menu");
		p.Do("wait 0.1");
		p.Do("tap Tag_BotonSocial");
		p.Do("wait 1");
		Assert.Contains("e-mail composer to help@examplegames.example", p.Do("tap Tag_BotonMail"));
		Assert.Contains("web view: http://examplegames.example/", p.Do("tap Tag_BotonWWW"));
		// Twitter prints only the click sound and nothing else.
		Assert.Equal("sound: sonidoClick\n", p.Do("tap Tag_BotonTwitter"));
		p.Do("tap Tag_BotonCerrarSocial");
		p.Do("wait 1");
		Assert.Null(Line(p.Look(), "BotonMail"));
	}

	[Fact]
	public void LeaderboardSignsInFirstThenShows()
	{
		using var p = new Player("Menu");
		p.Do("wait 0.1");
		// The first tap only signs in. The leaderboard opens on the second.
		Assert.Contains("signed in", p.Do("tap Tag_BotonGameCenter"));
		Assert.Contains("leaderboard LEADERBOARD_ID", p.Do("tap Tag_BotonGameCenter"));
	}

	[Fact]
	public void TutorialButtonOpensTheTutorial()
	{
		using var p = new Player("Menu");
		p.Do("wait 0.1");
		p.Do("tap Tag_BotonOptions");
		p.Do("wait 1");
		Assert.Contains("banner removed", p.Do("tap Tag_BotonTutorial"));
		Assert.NotNull(Line(p.Look(), "mano"));
	}

	[Fact]
	public void BackKeyQuitsFromTheMenu()
	{
		using var p = new Player("Menu");
		// The back key on the menu quits, and the run must have exited.
		Assert.Contains("the game quits", p.Do("back"));
		Assert.True(p.Exited);
	}
}

/*
 * Plays the tutorial scene in its own process and steps through its five scripted moves, checking
 * score, deck size and the first star after each. A second test checks that back returns to the
 * menu.
 */
using Xunit;
using static Player;

public class TutorialTests
{
	[Fact]
	public void FiveScriptedStepsThenTheMenu()
	{
		using var p = new Player("Tutorial");
		p.Do("wait 6");
		Assert.Contains("BY MAKING CARDS COMBINATION.", Line(p.Look(), "textoTutorial"));
		string[] scores = { "000011", "000022", "000033", "000144", "000144" };
		string[] decks = { "29", "29", "27", "27", "27" };
		for (int step = 0; step < 5; step++)
		{
			p.Do("tap botonAdelante");
			p.Do("wait 20");
			string look = p.Look();
			Assert.Contains("\"" + scores[step] + "\"", Line(look, "txtPuntuacion"));
			Assert.Contains("\"" + decks[step] + "\"", Line(look, "txtTotalCartas"));
			// The first star shows only from the fourth step onward, once the score has reached
			// 144.
			Assert.Equal(step >= 3, Line(look, "estrella1") != null);
		}
		Assert.Contains("OR YOU ARE NOT ABLE TO MAKE ANY COMBINATION.", Line(p.Look(), "textoTutorial"));
		p.Do("tap botonAdelante");
		Assert.NotNull(Line(p.Look(), "BotonPlay"));
	}

	[Fact]
	public void BackLeavesTheTutorialAtAnyTime()
	{
		using var p = new Player("Tutorial");
		p.Do("wait 1");
		p.Do("back");
		Assert.NotNull(Line(p.Look(), "BotonPlay"));
	}
}

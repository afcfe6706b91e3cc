using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static InProcess;

/// <summary>The round's jobs and rules, played in the test process where the cards can be reached.</summary>
[Collection("engine")]
public class GameTests
{
	/// <summary>
	/// Each array lists the table slots of one pile. Clearing a whole pile pays a 100-point bonus
	/// on top of 11 per card: PileA's nine cards give 9 × 11 = 99, and the test expects 000199.
	/// </summary>
	static readonly int[] PileA = { 0, 2, 3, 6, 7, 8, 13, 14, 19 };
	static readonly int[] PileB = { 1, 4, 5, 9, 10, 11, 15, 16, 20 };
	static readonly int[] PileC = { 12, 17, 18, 21 };

	[Fact]
	public void StartScreenSetsThePlatformAndOpensTheMenu()
	{
		// "tap 2X" finds the start screen's button by its text. The expected "2x" platform and
		// level 2 are what the click must leave behind.
		Load("StartLevel");
		Run("tap 2X");
		Assert.Equal("2x", tk2dSystem.CurrentPlatform);
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void DealLaysOutTheTableTheReserveAndTheCountdown()
	{
		Load("Game");
		// Deal spends four seconds on the countdown, so at 1.5 s the countdown should still read
		// "3".
		Run("wait 1.5");
		Assert.Equal("3", Shown("txtCuentaAtras"));
		Run("wait 2.5");
		LoadLevel level = Level;
		var counts = level.carta.GroupBy(c => c.numero).ToDictionary(g => g.Key, g => g.Count());
		// There are eight cards each of 1 to 3 and four each of 4 to 10, so 24 + 28 = 52 cards in
		// all. That is the 22 table cards, plus 1 reserve, plus the 29 left in the deck, as
		// counted below.
		Assert.Equal(new[] { 8, 8, 8, 4, 4, 4, 4, 4, 4, 4 }, Enumerable.Range(1, 10).Select(n => counts[n]));
		Assert.Equal("A", level.carta[40].txtNumeroArriba.shownText);
		Assert.Equal(22, level.listaCartasMesa.Count);
		Assert.True(level.cartaComodin.comodin);
		Assert.Equal("29", Shown("txtCartasRestantes"));
		Assert.False(level.tiempoPausado);
		// At the start only slots 0, 1 and 12 can be picked. Every covered card is dimmed to a red
		// of 0.93.
		Assert.Equal(new[] { 0, 1, 12 }, level.listaCartasMesa.Where(c => c.esSeleccionable).Select(c => c.posicion).OrderBy(p => p));
		Assert.All(level.listaCartasMesa.Where(c => !c.esSeleccionable), c => Assert.Equal(0.93f, c.scriptSprite.color.r));
	}

	[Fact]
	public void PicksAddingUpToElevenClearAndUncoverTheCardsBeneath()
	{
		LoadLevel level = Deal();
		// Each test forces card values through numero so a pick's sum is known, here 5 + 6 = 11.
		Slot(0).numero = 5;
		Slot(1).numero = 6;
		Carta covered = Slot(2);
		// A covered card ignores the tap and never becomes selected.
		Pick(covered);
		Assert.False(covered.estaSeleccionada);
		// A short wait catches the selected card while its green is 0.9, before anything else
		// runs.
		Pick(Slot(0), 0.1f);
		Assert.Equal(0.9f, Slot(0).scriptSprite.color.g);
		Pick(Slot(1));
		// Scores show as six digits, so one pair worth 11 reads 000011.
		Assert.Equal("000011", Shown("txtPuntos"));
		Assert.True(level.libre[0] && level.libre[1]);
		// Freeing slots 0 and 1 uncovers 2, 3, 4 and 5. Slot 12 stays pickable.
		Assert.Equal(new[] { 2, 3, 4, 5, 12 }, level.listaCartasMesa.Where(c => c.esSeleccionable).Select(c => c.posicion).OrderBy(p => p));
	}

	[Fact]
	public void PicksOverElevenAreDroppedAndTheSumStartsAgain()
	{
		LoadLevel level = Deal();
		Slot(0).numero = 6;
		Slot(1).numero = 7;
		Pick(Slot(0), 0.1f);
		// Here 6 + 7 = 13 passes 11. The error sound plays, both picks drop, and their green goes
		// back to 1.
		string heard = Pick(Slot(1), 0.1f);
		Assert.Contains("sound: sndError", heard);
		Assert.All(new[] { Slot(0), Slot(1) }, c => Assert.False(c.estaSeleccionada));
		Assert.Equal(1f, Slot(0).scriptSprite.color.g);
		// The reserve card can complete a sum too: 6 + 5 = 11. Afterwards the reserve place must
		// be filled again, so cartaComodin is not null and libreComodin is false.
		level.cartaComodin.numero = 5;
		Pick(Slot(0));
		Pick(level.cartaComodin);
		Assert.Equal("000011", Shown("txtPuntos"));
		Assert.True(level.libre[0]);
		Assert.NotNull(level.cartaComodin);
		Assert.False(level.libreComodin);
	}

	[Fact]
	public void CoveredCardsUnlockOnlyWhenEverySlotAboveIsFree()
	{
		LoadLevel level = Deal();
		// Slot 6 lies under slots 0 and 2 only. Slot 7 also needs slot 3 cleared, and slot 13
		// stays locked.
		Clear(0, 2);
		Assert.True(Slot(6).esSeleccionable);
		Assert.False(Slot(7).esSeleccionable);
		Assert.Equal(0.93f, Slot(7).scriptSprite.color.r);
		Clear(3);
		Assert.True(Slot(7).esSeleccionable && Slot(8).esSeleccionable);
		Assert.Equal(1f, Slot(7).scriptSprite.color.r);
		Assert.False(Slot(13).esSeleccionable);
	}

	[Fact]
	public void DeckMovesTheReserveToTheHighestFreeSlotOrUnderTheDeck()
	{
		LoadLevel level = Deal();
		Carta reserve = level.cartaComodin;
		// With no free slot, tapping the deck sends the reserve to the end of listaBaraja and
		// draws a new reserve, so the count stays at 29.
		Tap(GameObject.Find("cartaReverso"));
		Run("wait 1");
		Assert.Same(reserve, level.listaBaraja.Last());
		Assert.NotSame(reserve, level.cartaComodin);
		Assert.Equal("29", Shown("txtCartasRestantes"));
		// With slots 0 and 1 free, the reserve goes to slot 1, the higher one, and one card leaves
		// the deck: 28.
		Clear(1, 0);
		reserve = level.cartaComodin;
		Tap(GameObject.Find("cartaReverso"));
		Run("wait 1");
		Assert.Equal(1, reserve.posicion);
		Assert.Contains(reserve, level.listaCartasMesa);
		Assert.Equal("28", Shown("txtCartasRestantes"));
		// This trims the deck to one card. Drawing that card should show 0 and move the deck's
		// back to x 4000.
		level.listaBaraja.RemoveRange(1, level.listaBaraja.Count - 1);
		Tap(GameObject.Find("cartaReverso"));
		Run("wait 1");
		Assert.Equal("0", Shown("txtCartasRestantes"));
		Assert.Equal(4000f, GameObject.Find("cartaReverso").transform.position.x);
	}

	[Fact]
	public void ClearingTheThreePilesPaysStarsAndWinsWithTheTimeBonus()
	{
		LoadLevel level = Deal();
		Clear(PileA);
		Assert.Equal("000199", Shown("txtPuntos"));
		Assert.True(GameObject.Find("estrella1") != null);
		Clear(PileC);
		Clear(PileB);
		int secondsLeft = level.tiempoRestante;
		Run("wait 4");
		// Worked total: 22 cards × 11 = 242, three pile bonuses = 300, 11 for each second left,
		// and 500 for winning. The level points are 242 + 300 = 542.
		Assert.Equal((242 + 300 + 11 * secondsLeft + 500).ToString(), Shown("txtCartelFinalWinPuntuacionTotal"));
		Assert.Equal("542", Shown("txtCartelFinalWinPuntosNivel"));
		Assert.Equal(0f, GameObject.Find("cartelFinalGanar").transform.position.y);
	}

	[Fact]
	public void RefilledStarSlotBlocksTheWinWithoutPayingAgain()
	{
		LoadLevel level = Deal();
		Clear(PileA);
		// A deck tap after PileA moves the reserve into slot 19, one of PileA's slots, so that
		// pile is open again.
		Tap(GameObject.Find("cartaReverso"));
		Run("wait 1");
		Assert.False(level.libre[19]);
		Clear(PileC);
		Clear(PileB);
		// All three bonuses are paid by now, yet "cartel" is not at y 0, so the round has not
		// ended.
		Assert.Equal("000542", Shown("txtPuntos"));
		Assert.NotEqual(0f, GameObject.Find("cartel").transform.position.y);
		Clear(19);
		// Clearing slot 19 adds only 11: 542 + 11 = 553, with no second pile bonus. Only then does
		// the win panel come.
		Assert.Equal("000553", Shown("txtPuntos"));
		Run("wait 1");
		Assert.Equal(0f, GameObject.Find("cartelFinalGanar").transform.position.y);
	}

	[Fact]
	public void EndGameShowsTheLosePanelWithNewRecordAndSubmitsTheScore()
	{
		Deal();
		// The record is set below the round's 11, so ending the round must show graficoNewRecord
		// and print the submitted score.
		Settings.puntuacionRecord = 5;
		Clear(0);
		string seen = Tap(GameObject.Find("BotonEndGame")) + Run("wait 2");
		Assert.Contains("score 11 submitted", seen);
		Assert.Equal("11", Shown("txtCartelFinalLosePuntuacionTotal"));
		Assert.NotNull(GameObject.Find("graficoNewRecord"));
		Assert.Equal(0f, GameObject.Find("cartelFinalPerder").transform.position.y);
	}

	[Fact]
	public void ClockRunningOutReachesTheLosePanel()
	{
		Deal();
		// The record is set above anything this round can reach, so no new-record graphic may
		// appear when time runs out.
		Settings.puntuacionRecord = 1000;
		Assert.Null(GameObject.Find("graficoNewRecord"));
		// Near the end of the clock, the five-second warning sound plays and an iTween is added to
		// "reloj". The alarm follows when the time reaches 0.
		string heard = Run("wait 93.5");
		Assert.Contains("sound: sndReloj05Segs", heard);
		Assert.NotNull(GameObject.Find("reloj").GetComponent<iTween>());
		heard = Run("wait 8");
		Assert.Contains("sound: sndAlarma", heard);
		Assert.Equal("0", Shown("txtTiempo"));
		Assert.Equal(0f, GameObject.Find("cartelFinalPerder").transform.position.y);
		Assert.Null(GameObject.Find("graficoNewRecord"));
	}

	[Fact]
	public void PauseStopsTheClockAndResumeGoesOnFromThere()
	{
		LoadLevel level = Deal();
		// The back key pauses the game. Ten seconds while paused must leave the shown time
		// unchanged.
		Run("wait 2", "back", "wait 1");
		string shown = Shown("txtTiempo");
		Assert.Equal(0f, GameObject.Find("cartelPausa").transform.position.y);
		Assert.True(level.tiempoPausado);
		Run("wait 10");
		Assert.Equal(shown, Shown("txtTiempo"));
		Run("tap Tag_BotonResume", "wait 2.1");
		Assert.False(level.tiempoPausado);
		// After resuming, 2.1 seconds of play may take the clock down by one or two seconds,
		// depending on where the second boundaries fall.
		Assert.InRange(int.Parse(Shown("txtTiempo")), int.Parse(shown) - 2, int.Parse(shown) - 1);
		Assert.Equal(4000f, GameObject.Find("cartel").transform.position.y);
	}

	[Fact]
	public void RestartFromPauseThrowsTheRoundAwayAndMenuFromTheEndSavesIt()
	{
		Deal();
		Settings.puntuacionTotal = 100;
		Settings.puntuacionRecord = 0;
		Clear(0);
		// Restarting from pause throws the round away: the total stays 100 and the score goes back
		// to 000000.
		Run("tap Tag_Pause", "wait 1", "tap Tag_BotonRestart", "wait 1");
		Assert.Equal(100, Settings.puntuacionTotal);
		Assert.Equal("000000", Shown("txtPuntos"));
		Run("wait 4");
		Clear(1);
		// Ending the next round and going to the menu from the lose panel adds its 11 to the total
		// (111) and saves both the total and the record.
		Run("tap Tag_BotonEndGame", "wait 2", "back", "tap Tag_BotonMenu", "wait 1");
		Assert.Equal(111, Settings.puntuacionTotal);
		Assert.Equal(111, PlayerPrefs.GetInt("PuntuacionTotal"));
		Assert.Equal(11, PlayerPrefs.GetInt("PuntuacionRecord"));
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void ExtraRoundStartsWithTheWonFinalScore()
	{
		LoadLevel level = Deal();
		// Clearing all 22 slots wins the round. The won score must carry into the extra round's
		// display while puntuacionPartida goes back to 0.
		Clear(PileA.Concat(PileB).Concat(PileC).ToArray());
		Run("wait 1");
		int won = Settings.puntuacionPartida;
		Run("tap Tag_BotonExtraRound", "wait 1");
		Assert.Equal(won.ToString("000000"), Shown("txtPuntos"));
		Assert.Equal(0, Settings.puntuacionPartida);
	}
}

// The game's five scenes, made in code: what the Unity editor would have saved for each.
using UnityEngine;
using static Build;

static class Scenes
{
	/// <summary>
	/// Panels are built this far above the screen, with their children placed relative to this
	/// height. Moving a panel down by PanelY shifts all its children onto the screen together.
	/// </summary>
	const float PanelY = 4000;

	/// <summary>
	/// The order of registration is the order of the build list, so StartLevel gets index 0. A
	/// level loaded by index picks from this order.
	/// </summary>
	public static void Register()
	{
		Engine.AddScene("StartLevel", StartLevel);
		Engine.AddScene("Logo", Logo);
		Engine.AddScene("Menu", Menu);
		Engine.AddScene("Game", Game);
		Engine.AddScene("Tutorial", Tutorial);
	}

	static void StartLevel()
	{
		// Common runs first because it clears Build's name map. Script then finds only objects
		// made in this scene, or parks new ones.
		Common();
		Script<StartLevel>(Make("StartLevel", 0, 0));
	}

	static void Logo()
	{
		Common();
		// An alpha of 0 makes the glow start invisible, so look skips it.
		Sprite("logoBrillo", 0, 0, 0, null, 0);
		Script<Logo>(Make("Logo", 0, 0));
	}

	/// <summary>A panel parked above the screen, where the code parks it.</summary>
	static GameObject Panel(string name, GameObject parent = null, float z = -30)
	{
		return Make(name, 0, PanelY, z, parent);
	}

	static void Menu()
	{
		Common();
		// This renderer has no texture, so look ignores the background until one is set.
		Make("background", 0, 0, 50).AddComponent<Renderer>();
		Sprite("parteIzquierda", -400, 0, 1);
		Sprite("parteDerecha", 400, 0, 1);
		Text("txtPuntuacionTotal", "", -150, 250);
		Text("txtRecord", "", 150, 250);
		Sprite("fondoNegro", 0, 0, -20, null, 0);
		Text("signoExclamacion", "!", 4000, 4000, -2);
		// With no name given, the button is named after its tag without "Tag_", so "Tag_BotonPlay"
		// gives "BotonPlay".
		Button("Tag_BotonPlay", 0, 0, 0, null);
		GameObject left = Make("botonesIzquierda", -300, -150);
		Button("Tag_BotonOptions", -360, -150, 0, left);
		Button("Tag_BotonCustomize", -240, -150, 0, left, "botonCustomize");
		GameObject right = Make("botonesDerecha", 300, -150);
		Button("Tag_BotonGameCenter", 240, -150, 0, right);
		Button("Tag_BotonSocial", 360, -150, 0, right);

		GameObject cartel = Panel("cartel");
		// Panel children sit at PanelY offsets, so a panel moved on screen brings them to their
		// real places.
		Button("Tag_BotonCerrar", 250, PanelY + 200, -31, cartel);
		GameObject options = Panel("cartelOpciones", cartel);
		// The tick sprite is a child of the checkbox button, so look prints it on the button's
		// line only if it carries text. Here it carries none.
		Sprite("check", -150, PanelY + 120, -32, Button("Tag_CheckSonido", -150, PanelY + 120, -31, options));
		Sprite("checkNotaMusical", 150, PanelY + 120, -32, Button("Tag_CheckMusica", 150, PanelY + 120, -31, options));
		Button("Tag_BotonResetScore", -150, PanelY + 20, -31, options);
		Button("Tag_BotonCredits", 150, PanelY + 20, -31, options);
		Button("Tag_BotonPremium", -150, PanelY - 80, -31, options);
		Button("Tag_BotonTutorial", 150, PanelY - 80, -31, options);
		GameObject customize = Panel("cartelCustomize", cartel);
		var thumbnails = new GameObject[9];
		var locks = new GameObject[9];
		for (int i = 0; i < 9; i++)
		{
			// These are three rows of three. For i = 4, x = -200 + 1 × 200 = 0 and y = PanelY +
			// 130 - 1 × 120 = PanelY + 10.
			float x = -200 + i % 3 * 200, y = PanelY + 130 - i / 3 * 120;
			// All nine thumbnails share one tag, but the names bg0 to bg8 tell them apart when
			// tapping.
			thumbnails[i] = Button("Tag_BgPeque", x, y, -31, customize, "bg" + i, 160, 100);
			thumbnails[i].AddComponent<Renderer>().material.mainTexture = (Texture)Resources.Load("bg" + i);
			locks[i] = Sprite("bgDesbloq" + i, x, y, -32, thumbnails[i]);
		}
		Sprite("bgCheck", 2000, 2000, -32, customize);

		GameObject sure = Panel("cartelAreYouSure");
		Text("txtAreYouSure", "ARE YOU SURE?", 0, PanelY + 60, -31, sure);
		Button("Tag_BotonYes", -100, PanelY - 50, -31, sure);
		Button("Tag_BotonNo", 100, PanelY - 50, -31, sure);
		Button("Tag_BotonCerrarCredits", 250, PanelY + 200, -31, Panel("cartelCredits"));
		GameObject social = Panel("cartelSocial");
		GameObject mailWww = Make("botonesMailWWW", 0, PanelY + 50, -31, social);
		Button("Tag_BotonMail", -100, PanelY + 50, -31, mailWww);
		Button("Tag_BotonWWW", 100, PanelY + 50, -31, mailWww);
		Button("Tag_BotonTwitter", 0, PanelY - 50, -31, social, "botonTwitter");
		Button("Tag_BotonCerrarSocial", 250, PanelY + 200, -31, social);
		GameObject premium = Panel("cartelPremium");
		Text("txtPrecioPremium", "", 0, PanelY + 50, -31, premium);
		Button("Tag_BotonComprar", -170, PanelY - 100, -31, premium);
		Button("Tag_BotonRestaurarCompra", 0, PanelY - 100, -31, premium);
		Button("Tag_BotonCancelarCompra", 170, PanelY - 100, -31, premium);
		GameObject bought = Panel("cartelCompraFinalizada");
		Text("txtMensajeCompraFinalizada", "", 0, PanelY + 50, -31, bought);
		Button("Tag_BotonCerrarCompraFinalizada", 0, PanelY - 100, -31, bought);

		// The global prefix is needed because the Menu method of this class hides the Menu type.
		// The arrays are set by hand, since Script wires only GameObject and Component fields.
		// Both assignments land before Awake, because LoadScene holds back Awake until the set-up
		// returns.
		global::Menu menu = Script<global::Menu>(Make("Menu", 0, 0));
		menu.bgGraficos = thumbnails;
		menu.bgDesbloq = locks;
	}

	/// <summary>The table's 22 slots, three piles whose lower rows cover the rows above.</summary>
	static readonly float[,] Slots =
	{
		{ -310, -160, 1 }, { -60, -160, 1 }, { -350, -70, 2 }, { -270, -70, 2 }, { -100, -70, 2 }, { -20, -70, 2 },
		{ -390, 20, 3 }, { -310, 20, 3 }, { -230, 20, 3 }, { -140, 20, 3 }, { -60, 20, 3 }, { 20, 20, 3 },
		{ 170, 20, 3 }, { -350, 110, 4 }, { -270, 110, 4 }, { -100, 110, 4 }, { -20, 110, 4 }, { 130, 110, 4 },
		{ 210, 110, 4 }, { -310, 200, 5 }, { -60, 200, 5 }, { 170, 200, 5 }
	};

	static GameObject CardTemplate(string name)
	{
		// Card templates are parked off screen. The two number texts are children, so they move
		// with the card.
		GameObject card = Button("Tag_Carta", Parked.x, Parked.y, 0, null, name, 70, 90);
		card.AddComponent<tk2dSprite>();
		Text("txtNumeroArriba", "", Parked.x - 20, Parked.y + 30, -1, card);
		Text("txtNumeroAbajo", "", Parked.x + 20, Parked.y - 30, -1, card);
		return card;
	}

	static void Game()
	{
		Common();
		Make("background", 0, 0, 50).AddComponent<Renderer>();
		Sprite("parteIzquierda", -380, 0, 1);
		Sprite("parteDerecha", 380, 0, 1);
		Make("padreCartas", 0, 0);
		var slots = new Transform[22];
		for (int i = 0; i < 22; i++)
			slots[i] = Make("posicion" + i, Slots[i, 0], Slots[i, 1], Slots[i, 2]).transform;
		Make("posicionComodin", 300, -160);
		Make("posicionReverso", 400, -160);
		// The deck button stands at the same x and y as posicionReverso.
		Button("Tag_Baraja", 400, -160, -20, null, "cartaReverso", 70, 90).AddComponent<tk2dSprite>();
		foreach (string suit in new[] { "graficoCartaCorazonRojo", "graficoCartaPicaNegro", "graficoCartaRomboRojo", "graficoCartaTrebolNegro" })
			CardTemplate(suit);
		Text("txtTiempo", "99", 400, 250);
		Text("txtPuntos", "000000", 250, 250);
		Text("txtCartasRestantes", "", 400, -230);
		Sprite("reloj", 340, 250);
		Button("Tag_Pause", 430, 150, 0, null);
		Button("Tag_BotonEndGame", 430, 80, 0, null);
		// The countdown box and its text are parked far off screen at z 2000.
		Text("txtCuentaAtras", "3", 2000, 2000, 2000, Make("cuadroCuentaAtras", 2000, 2000, 2000));
		for (int i = 1; i <= 3; i++)
			Sprite("estrella" + i, 250 + i * 50, 160).SetActive(false);
		Text("txt11Puntos", "+11", Parked.x, Parked.y);
		Text("txt100Puntos", "+100", Parked.x, Parked.y);
		Sprite("fondoNegro", 0, 0, -20, null, 0);

		// The pause and end panels sit at z -25 and their buttons at -26, in front of the black
		// fade at -20, since lower z is nearer the camera.
		GameObject cartel = Panel("cartel", null, -25);
		GameObject pause = Panel("cartelPausa", cartel, -25);
		Button("Tag_BotonResume", 0, PanelY + 80, -26, pause);
		Button("Tag_BotonRestart", 0, PanelY, -26, pause);
		Button("Tag_BotonMenu", 0, PanelY - 80, -26, pause);
		GameObject win = Panel("cartelFinalGanar", cartel, -25);
		Text("txtCartelFinalWinPuntosNivel", "", 0, PanelY + 140, -26, win);
		Text("txtCartelFinalWinTiempo", "", 0, PanelY + 100, -26, win);
		Text("txtCartelFinalWinPuntuacionTotal", "", 0, PanelY + 50, -26, win);
		Button("Tag_BotonExtraRound", 0, PanelY - 30, -26, win);
		// Three panels each hold a BotonRestart and a BotonMenu. Build's map keeps the first
		// object made under a name. A tap by name finds whichever one is on screen, because the
		// others stay parked.
		Button("Tag_BotonRestart", -150, PanelY - 120, -26, win);
		Button("Tag_BotonMenu", 150, PanelY - 120, -26, win);
		GameObject lose = Panel("cartelFinalPerder", cartel, -25);
		Sprite("graficoNewRecord", 0, PanelY + 120, -26, lose).SetActive(false);
		Text("txtCartelFinalLosePuntuacionTotal", "", 0, PanelY + 60, -26, lose);
		Button("Tag_BotonRestart", -150, PanelY - 120, -26, lose);
		Button("Tag_BotonMenu", 150, PanelY - 120, -26, lose);

		GameObject holder = Make("Game", 0, 0);
		// LoadLevel is added before GamePlay. A GamePlay field of type LoadLevel is therefore
		// wired to this holder's instance instead of a new parked object.
		Script<LoadLevel>(holder).posiciones = slots;
		Script<GamePlay>(holder);
	}

	static void Tutorial()
	{
		Common();
		// The tutorial text is a child of its box sprite.
		Text("textoTutorial", "", 0, 220, -41, Sprite("cuadroTexto", 0, 220, -40));
		Sprite("manoClick", 0, -150, -46, Sprite("mano", 0, -150, -45)).SetActive(false);
		GameObject forward = Sprite("botonAdelante", 4000, 4000, -43);
		// The forward button has a collider but no tag, so it is tapped by its name.
		forward.AddComponent<BoxCollider>().size = new Vector3(90, 90, 1);
		Text("pre11Puntos", "+11", Parked.x, Parked.y);
		Text("pre100Puntos", "+100", Parked.x, Parked.y);
		for (int i = 1; i <= 3; i++)
			Sprite("estrella" + i, 250 + i * 50, 160).SetActive(false);
		Make("posicionCartaComodin", 300, -160);
		Make("posicionCartaTablero", Slots[0, 0], Slots[0, 1]);
		Sprite("cartaReverso", 400, -160, -20);
		Sprite("cartaComodin", 300, -160, -5);
		// The cards carta01 to carta21 fill slots 1 to 21, and i.ToString("00") turns 1 into "01".
		// Slot 0 is marked by posicionCartaTablero.
		for (int i = 1; i <= 21; i++)
			Sprite("carta" + i.ToString("00"), Slots[i, 0], Slots[i, 1], Slots[i, 2]);
		Sprite("fondoNegro", 0, 0, -30, null, 0);
		Text("txtPuntuacion", "000000", 250, 250);
		Text("txtTotalCartas", "29", 400, -230);
		Script<global::Tutorial>(Make("Tutorial", 0, 0));
	}
}

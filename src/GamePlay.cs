/*
 * Runs one round of a card game where the player picks cards that add up to 11, on a table of 22
 * numbered slots plus a spare slot fed from a draw pile. Slot contents, free flags, the pile and
 * the spare card live on loadLevel. Scores and settings that must survive scene reloads live on
 * the GeneralVars component of a persistent object. Start plays a countdown that enables input,
 * and Update raycasts each click and routes it by the collider's tag. A picked set summing to
 * exactly 11 is removed and scored; freeing slots 19, 20 and 21 at once wins, while the end-game
 * button loses, and both outcomes slide in the panel that also holds the pause menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GamePlay : MonoBehaviour 
{	
	// Variable GameObject para poder guardar datos antes de cargar el siguiente nivel
	GameObject objDontDestroy;
	/// <summary>
	/// Read and written across scene loads by Start, HasGanado, RestartPartida and VolverAMenu; it
	/// is fetched in Awake so Start can already use it.
	/// </summary>
	GeneralVars generalVars;
	public LoadLevel loadLevel;
	// Variables conteo puntos carta totales de tipo Carta
	Carta cartaTocada; // CARTA QUE HEMOS PULSADO
	List<Carta> listaCartasCogidas = new List<Carta>(); // Lista cartas que cogemos que van a la vez a los 11 puntos
	public GameObject cartaReverso; // CARTAREVERSO BARAJA
	// variables para el raycast
	RaycastHit hit;
	Ray ray;
	/// <summary>
	/// Sum of numero over listaCartasCogidas; set back to 0 when the selection reaches 11, goes
	/// over 11 or is dropped.
	/// </summary>
	int totalSumaCartas; // SUMA CARTAS HASTA LLEGAR A 11
	// Variables para mostrar la baraja en grafico utilizando textmesh
	public tk2dTextMesh txtCartasRestantes;
	// Variable para la puntuacion
	int puntuacionTotal;
	public tk2dTextMesh txtPuntos;
	public tk2dTextMesh txt11Puntos;
	public tk2dTextMesh txt100Puntos;
	// Variables para la cuenta atras
	public GameObject cuadroCuentaAtras;
	public tk2dTextMesh txtCuentaAtras;
	// Variables para las estrellas
	public GameObject estrella1;
	public GameObject estrella2;
	public GameObject estrella3;
	/// <summary>
	/// True while the matching bottom slot is free; reset to false when a card refills it, so all
	/// three must be free in the same check to win.
	/// </summary>
	bool estrella1Puesta;
	bool estrella2Puesta;
	bool estrella3Puesta;
	// Variable para sacar una sola vez el premio
	bool monton1PremioDado;
	bool monton2PremioDado;
	bool monton3PremioDado;
	// Permitir click
	bool puedoPulsar;
	// Variable para poner el fx
	public GameObject FxEstrella;
	public GameObject FxEstrellasFinal;
	// fondo negro
	public tk2dSprite fondoNegro;
	// Variables para la pausa y el final
	public GameObject cartel;
	public GameObject cartelFinalGanar;
	public GameObject cartelFinalPerder;
	public GameObject cartelPausa;
	public tk2dTextMesh txtCartelFinalWinPuntosNivel;
	public tk2dTextMesh txtCartelFinalWinTiempo;
	public tk2dTextMesh txtCartelFinalWinPuntuacionTotal;
	public tk2dTextMesh txtCartelFinalLosePuntuacionTotal;
	/// <summary>
	/// Tells RestartPartida and VolverAMenu whether the shown panel is the pause menu (score
	/// discarded) or an end panel (score saved).
	/// </summary>
	bool pausaActiva;
	// Sonidos
	public AudioSource sndClick;
	public AudioSource sndBaraja;
	public AudioSource sndWin;
	public AudioSource sndLose;
	public AudioSource sndTime;
	public AudioSource sndError;
	public AudioSource sndTimeStart;
	public AudioSource sndContador;
	public AudioSource sndEstrella;
	public AudioSource sndAcierto;
	// Variables anuncios
	public GameObject background;
	bool iAdMostrado;
	/// <summary>
	/// Set when a banner is created so that only a banner actually shown gets destroyed.
	/// </summary>
	bool adMobMostrado;
	public GameObject graficoNewRecord;
	
	void Awake()
	{
		// Must run before Start, which reads generalVars straight away.
		objDontDestroy = GameObject.Find("ObjDontDestroy");
		generalVars = objDontDestroy.GetComponent<GeneralVars>();
	}
	
	// Use this for initialization
	void Start () 
	{	
		// The background texture is loaded from the resource path stored in generalVars.
		background.GetComponent<Renderer>().material.mainTexture = (Texture)Resources.Load(generalVars.backgroundGuardado);
		
		// Placeholder Carta built from -1, held until a real card is clicked.
		cartaTocada = new Carta(-1);
		// Runs before the countdown, whose end reads loadLevel.listaBaraja and listaCartasMesa.
		loadLevel.Empezar();
		StartCoroutine(CuentaAtras());
		
		// Points stored by a won round before EmpezarExtraRound reloaded the scene seed this
		// round's score; clearing them afterwards keeps them from being added twice.
		PonerPuntuacion(generalVars.puntuacionPartida);
		generalVars.puntuacionPartida = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// menu
		if(Input.GetKeyDown(KeyCode.Escape) && puedoPulsar)
		{
			if(generalVars.sonidoOn)
			{
				sndClick.Play();
			}
			PonerCartelPausa();
		}
		
		if(Input.GetMouseButtonDown(0))
		{
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			// Each tag is tested by a separate if, but a collider has only one tag, so at most one
			// branch runs per click.
			if(Physics.Raycast(ray, out hit, 10000.0f))
			{
				// Cards, deck, pause and end game respond only while puedoPulsar is true, so not
				// during the countdown or while a panel is shown.
				if(puedoPulsar)
				{
					if(hit.collider.tag == "Tag_Carta")
					{
						cartaTocada = ComprobarObjetoIgual(hit.collider.gameObject);
						CartaPulsada(cartaTocada);
					}
					if(hit.collider.tag == "Tag_Pause")
					{
						if(generalVars.sonidoOn)
						{
							sndClick.Play();
						}
						PonerCartelPausa();
					}
					if(hit.collider.tag == "Tag_Baraja")
					{
						if(generalVars.sonidoOn)
						{
							sndClick.Play();
						}
						// Dropping the current selection first keeps totalSumaCartas from carrying
						// a partial set across a change of the spare card.
						DesactivarTodasLasCartasCogidas();
						StartCoroutine(BarajaPulsada());
					}
					if(hit.collider.tag == "Tag_BotonEndGame")
					{
						if(generalVars.sonidoOn)
						{
							sndClick.Play();
						}
						StartCoroutine(HasPerdido());
					}
				}
				// The panel buttons sit outside the puedoPulsar check because they are pressed
				// while a panel has locked input.
				if(hit.collider.tag == "Tag_BotonMenu")
				{
					if(generalVars.sonidoOn)
					{
						sndClick.Play();
					}
					StartCoroutine(VolverAMenu());
				}
				
				if(hit.collider.tag == "Tag_BotonRestart")
				{
					if(generalVars.sonidoOn)
					{
						sndClick.Play();
					}
					StartCoroutine(RestartPartida());
				}
				if(hit.collider.tag == "Tag_BotonExtraRound")
				{
					if(generalVars.sonidoOn)
					{
						sndClick.Play();
					}
					StartCoroutine(EmpezarExtraRound());
				}
				if(hit.collider.tag == "Tag_BotonResume")
				{
					if(generalVars.sonidoOn)
					{
						sndClick.Play();
					}
					StartCoroutine(QuitarCartelPausa());
				}
			}
		}
	}
	
	/// <summary>
	/// Non-premium players get a bottom AdMob banner. Detaching the win and lose panels from cartel
	/// leaves them off screen while cartel, carrying the pause panel, slides to y 0;
	/// QuitarCartelPausa reattaches them. The timer stops and input locks.
	/// </summary>
	void PonerCartelPausa()
	{
		if(!generalVars.premiumOn)
		{
			Prime31.AdMob.createBanner("YOUR_ADMOB_BANNER_UNIT_ID", "YOUR_ADMOB_BANNER_UNIT_ID", Prime31.AdMobBanner.SmartBannerPortrait,Prime31.AdMobLocation.BottomCenter);
			adMobMostrado = true;
		}
		
		pausaActiva = true;
		puedoPulsar = false;
		loadLevel.PonerTiempoEnMarcha(false);
		StartCoroutine(PonerFondoNegro());
		cartelFinalGanar.transform.parent = null;
		cartelFinalPerder.transform.parent = null;
		iTween.MoveTo(cartel, iTween.Hash("y",0,"time",0.5f,"easetype",iTween.EaseType.easeInOutCubic));
	}
	
	/// <summary>
	/// Slides cartel down to y -4000, waits 0.6 s so the 0.5 s tween ends, then jumps it to y 4000
	/// so the next panel slides in from above. The end panels are reattached only after that jump;
	/// then input and the timer resume.
	/// </summary>
	IEnumerator QuitarCartelPausa()
	{	
		if(!generalVars.premiumOn)
		{
			if(adMobMostrado)
			{
				Prime31.AdMob.destroyBanner();
				adMobMostrado = false;
			}
		}
		
		StartCoroutine(QuitarFondoNegro());
		
		iTween.MoveTo(cartel, iTween.Hash("y",-4000,"time",0.5f,"easetype",iTween.EaseType.easeInOutCubic));
		yield return new WaitForSeconds(0.6f);
		cartel.transform.position = new Vector3(0.0f, 4000.0f, -25.0f);
		
		cartelFinalGanar.transform.parent = cartel.transform;
		cartelFinalPerder.transform.parent = cartel.transform;
		
		pausaActiva = false;
		puedoPulsar = true;
		loadLevel.PonerTiempoEnMarcha(true);
	}
	
	/// <summary>
	/// Reloads the same scene without clearing puntuacionPartida, so the win total HasGanado stored
	/// there is added by the next Start. The 0.4 s wait lets most of the 0.5 s slide play.
	/// </summary>
	IEnumerator EmpezarExtraRound()
	{
		if(!generalVars.premiumOn)
		{
			if(adMobMostrado)
			{
				Prime31.AdMob.destroyBanner();
				adMobMostrado = false;
			}
		}
		
		StartCoroutine(QuitarFondoNegro());
		iTween.MoveTo(cartel, iTween.Hash("y",-4000,"time",0.5f,"easetype",iTween.EaseType.easeInOutCubic));
		yield return new WaitForSeconds(0.4f);
		Application.LoadLevel(Application.loadedLevel);
	}
	
	IEnumerator RestartPartida()
	{
		if(!generalVars.premiumOn)
		{
			if(adMobMostrado)
			{
				Prime31.AdMob.destroyBanner();
				adMobMostrado = false;
			}
		}
		
		StartCoroutine(QuitarFondoNegro());
		iTween.MoveTo(cartel, iTween.Hash("y",-4000,"time",0.5f,"easetype",iTween.EaseType.easeInOutCubic));
		yield return new WaitForSeconds(0.4f);
		
		// From the pause menu the round is abandoned and nothing is saved. From an end panel the
		// round score joins the cumulative total and may replace the record, both written to
		// PlayerPrefs: total 2000, round 750, record 700 gives total 2750 and record 750.
		if(pausaActiva)
		{
			generalVars.puntuacionPartida = 0;
			Application.LoadLevel(Application.loadedLevel);
		}
		else
		{
			generalVars.puntuacionTotal += puntuacionTotal;
			PlayerPrefs.SetInt("PuntuacionTotal", generalVars.puntuacionTotal);
			if(puntuacionTotal > generalVars.puntuacionRecord)
			{		
				generalVars.puntuacionRecord = puntuacionTotal;
				PlayerPrefs.SetInt("PuntuacionRecord", puntuacionTotal);
			}
			// Cleared so the reloaded round starts from 0 points.
			generalVars.puntuacionPartida = 0;
			Application.LoadLevel(Application.loadedLevel);
		}
		
	}
	
	/// <summary>
	/// Same saving rules as RestartPartida, but loads the Menu scene.
	/// </summary>
	IEnumerator VolverAMenu()
	{
		if(!generalVars.premiumOn)
		{
			if(adMobMostrado)
			{
				Prime31.AdMob.destroyBanner();
				adMobMostrado = false;
			}
		}
		
		StartCoroutine(QuitarFondoNegro());
		iTween.MoveTo(cartel, iTween.Hash("y",-4000,"time",0.5f,"easetype",iTween.EaseType.easeInOutCubic));
		yield return new WaitForSeconds(0.4f);
		
		if(pausaActiva)
		{
			generalVars.puntuacionPartida = 0;
			Application.LoadLevel("Menu");
		}
		else
		{
			generalVars.puntuacionTotal += puntuacionTotal;
			PlayerPrefs.SetInt("PuntuacionTotal", generalVars.puntuacionTotal);
			if(puntuacionTotal > generalVars.puntuacionRecord)
			{		
				generalVars.puntuacionRecord = puntuacionTotal;
				PlayerPrefs.SetInt("PuntuacionRecord", puntuacionTotal);
			}
			generalVars.puntuacionPartida = 0;
			Application.LoadLevel("Menu");
		}
	}
	
	/// <summary>
	/// Shows the countdown box after 1 s, then every 0.9 s beeps and changes the text to 2 and 1,
	/// and after about 3.7 s in all moves the box off screen. Selectable cards, the pile count and
	/// the timer are set up before puedoPulsar turns on, so no click reaches an unprepared table.
	/// </summary>
	IEnumerator CuentaAtras()
	{
		yield return new WaitForSeconds(1.0f);
		cuadroCuentaAtras.transform.position = new Vector3(0.0f, 0.0f, -15.0f);
		if(generalVars.sonidoOn)
		{
			sndTime.Play();
		}
		yield return new WaitForSeconds(0.9f);
		txtCuentaAtras.text = "2";
		txtCuentaAtras.Commit();
		if(generalVars.sonidoOn)
		{
			sndTime.Play();
		}
		yield return new WaitForSeconds(0.9f);
		txtCuentaAtras.text = "1";
		txtCuentaAtras.Commit();
		if(generalVars.sonidoOn)
		{
			sndTime.Play();
		}
		yield return new WaitForSeconds(0.9f);
		if(generalVars.sonidoOn)
        {
            sndTimeStart.Play();
        }
		cuadroCuentaAtras.transform.position = new Vector3(2000.0f, 2000.0f, 2000.0f);
		ComprobarCartasClickables();
		txtCartasRestantes.text = loadLevel.listaBaraja.Count.ToString();
		txtCartasRestantes.Commit();
		loadLevel.PonerTiempoEnMarcha(true);
		puedoPulsar = true;
	}
	
	/// <summary>
	/// Linear search of the 52 entries in loadLevel.carta for the one whose graphic was hit; null
	/// if none matches.
	/// </summary>
	Carta ComprobarObjetoIgual(GameObject objeto)
	{
		for(int i = 0; i < 52; i++)
		{
			if(loadLevel.carta[i].grafico == objeto)
			{
				return loadLevel.carta[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Cards marked not selectable are ignored. A click toggles the card: selecting adds its
	/// numero, pulses its scale to 0.85 in a ping-pong loop and tints it; deselecting subtracts and
	/// rescales to 1. ComprobarEs11 runs after every toggle, so picking a 4 and then a 7 clears
	/// both.
	/// </summary>
	void CartaPulsada(Carta c)
	{
		if(c.esSeleccionable)
		{
			if(generalVars.sonidoOn)
			{
				sndClick.Play();
			}
			
			if(!c.estaSeleccionada)
			{
				c.estaSeleccionada = true;
				totalSumaCartas += c.numero;
				iTween.ScaleTo(c.grafico.gameObject, iTween.Hash("x",0.85f, "y",0.85f, "time",0.3f,"easetype",iTween.EaseType.easeInOutCubic,"looptype",iTween.LoopType.pingPong));
				c.scriptSprite.color = new Color(1,0.9f,0.9f);
				listaCartasCogidas.Add(c);
			}
			else
			{
				c.estaSeleccionada = false;
				totalSumaCartas -= c.numero;
				iTween.ScaleTo(c.grafico.gameObject, iTween.Hash("x",1.0f, "y",1.0f, "time",0.2f,"easetype",iTween.EaseType.easeInOutCubic));
				c.scriptSprite.color = new Color(1,1,1);
				listaCartasCogidas.Remove(c);
			}
			
			ComprobarEs11();
		}
	}
	
	/// <summary>
	/// Works on a clone, so the template text stays put. The clone rises 200 units over 1 s while
	/// its alpha falls from 1 to 0 by frame time, and is destroyed 0.2 s after it fades.
	/// </summary>
	IEnumerator MostrarPuntosEnPantalla(tk2dTextMesh grafico, Vector3 posicionPuntos)
	{
		tk2dTextMesh gra = Instantiate(grafico, posicionPuntos, Quaternion.identity) as tk2dTextMesh;
		iTween.MoveTo(gra.gameObject, iTween.Hash("y",gra.gameObject.transform.position.y + 200.0f,"time",1,"easetype",iTween.EaseType.easeOutCubic));
		float tiempo = 1.0f;
		while(tiempo > 0.0f)
		{
			gra.color = new Color(1,1,1,tiempo);
			tiempo -= Time.deltaTime;
			gra.Commit();
			yield return null;
		}
		yield return new WaitForSeconds(0.2f);
		Destroy(gra.gameObject);
	}
	
	/// <summary>
	/// Adds the points and zero-pads the total to six digits: 123 becomes "000123". A total of
	/// seven or more digits matches no case and is shown unpadded.
	/// </summary>
	void PonerPuntuacion(int cuantosPuntos)
	{
		puntuacionTotal += cuantosPuntos;
		string s = puntuacionTotal.ToString();
		switch(s.Length)
		{
		case 1:
			s = "00000" + puntuacionTotal.ToString();
		break;
		
		case 2:
			s = "0000" + puntuacionTotal.ToString();
		break;
		
		case 3:
			s = "000" + puntuacionTotal.ToString();
		break;
		
		case 4:
			s = "00" + puntuacionTotal.ToString();
		break;
		
		case 5:
			s = "0" + puntuacionTotal.ToString();
		break;
		
		case 6:
			s = puntuacionTotal.ToString();
		break;
		}
		txtPuntos.text = s;
		txtPuntos.Commit();
	}
	
	/// <summary>
	/// At exactly 11 every picked card is reset, made unselectable and sent away by QuitarCarta. A
	/// spare card frees the spare slot; a table card frees its slot and leaves listaCartasMesa. The
	/// pick list is cleared only after the loop, because the loop walks it.
	/// </summary>
	void ComprobarEs11()
	{
		if(totalSumaCartas == 11)
		{
			totalSumaCartas = 0;
			foreach(Carta card in listaCartasCogidas)
			{
				if(card.comodin)
				{
					loadLevel.libreComodin = true;
					card.scriptSprite.color = new Color(1,1,1);
					card.esSeleccionable = false;
					card.estaSeleccionada = false;
					iTween.ScaleTo(card.grafico.gameObject, iTween.Hash("x",1.0f, "y",1.0f, "time",0.2f,"easetype",iTween.EaseType.easeInOutCubic));
					QuitarCarta(card);
				}
				else
				{
					card.scriptSprite.color = new Color(1,1,1);
					card.esSeleccionable = false;
					card.estaSeleccionada = false;
					iTween.ScaleTo(card.grafico.gameObject, iTween.Hash("x",1.0f, "y",1.0f, "time",0.2f,"easetype",iTween.EaseType.easeInOutCubic));
					QuitarCarta(card);
					loadLevel.libre[card.posicion] = true;
					loadLevel.listaCartasMesa.Remove(card);
				}
			}
			StartCoroutine(MostrarPuntosEnPantalla(txt11Puntos, new Vector3(0.0f,0.0f,-15.0f)));
			if(generalVars.sonidoOn)
			{
				sndAcierto.Play();
			}
			PonerPuntuacion(11);
			// Each new set starts its fly-out depth again from -10.
			posicionZCartasRecogidas = -10.0f;
			listaCartasCogidas.Clear();
		}
		
		// Refills the spare slot from the pile whenever it is free and the pile has cards; this
		// runs on every call, not only after a set.
		if(loadLevel.libreComodin && loadLevel.listaBaraja.Count > 0)
		{
			if(generalVars.sonidoOn)
			{
				sndBaraja.Play();
			}
			StartCoroutine(PonerCartaBarajaEnComodin());
		}

		// Going over 11 drops the whole selection with an error sound; after a set of 11 the sum
		// is already 0, so this cannot fire then.
		if(totalSumaCartas > 11)
		{
			DesactivarTodasLasCartasCogidas();
			if(generalVars.sonidoOn)
			{
				sndError.Play();
			}
		}
		
		// Selectability is refreshed before the star check, so both see the slots freed above.
		ComprobarCartasClickables();
		ComprobarEstrellas();
	}
	
	/// <summary>
	/// Slots 19, 21 and 20 map to stars 1, 2 and 3. The first time each slot is free it scores 100,
	/// shows a popup at the slot, turns its star on and plays an effect. BarajaPulsada fills free
	/// slots from 21 downward, so a freed bottom slot can be refilled, which clears its flag here.
	/// </summary>
	void ComprobarEstrellas()
	{
		if(loadLevel.libre[19])
		{
			if(!estrella1Puesta)
			{
				estrella1Puesta = true;
			}
			if(!monton1PremioDado)
			{
				monton1PremioDado = true;
				StartCoroutine(MostrarPuntosEnPantalla(txt100Puntos, loadLevel.posiciones[19].transform.position));
				PonerPuntuacion(100);
				estrella1.SetActive(true);
				Instantiate(FxEstrella, new Vector3(estrella1.transform.position.x, estrella1.transform.position.y, -15.0f), Quaternion.identity);
				if(generalVars.sonidoOn)
				{
					sndEstrella.Play();
				}
			}
		}
		else
		{
			estrella1Puesta = false;
		}
		
		if(loadLevel.libre[21])
		{
			if(!estrella2Puesta)
			{
				estrella2Puesta = true;
			}
			if(!monton2PremioDado)
			{
				monton2PremioDado = true;
				StartCoroutine(MostrarPuntosEnPantalla(txt100Puntos, loadLevel.posiciones[21].transform.position));
				PonerPuntuacion(100);
				estrella2.SetActive(true);
				Instantiate(FxEstrella, new Vector3(estrella2.transform.position.x, estrella2.transform.position.y, -15.0f), Quaternion.identity);
				if(generalVars.sonidoOn)
				{
					sndEstrella.Play();
				}
			}
		}
		else
		{
			estrella2Puesta = false;
		}
		
		if(loadLevel.libre[20])
		{
			if(!estrella3Puesta)
			{
				estrella3Puesta = true;
			}
			if(!monton3PremioDado)
			{
				monton3PremioDado = true;
				StartCoroutine(MostrarPuntosEnPantalla(txt100Puntos, loadLevel.posiciones[20].transform.position));
				PonerPuntuacion(100);
				estrella3.SetActive(true);
				Instantiate(FxEstrella, new Vector3(estrella3.transform.position.x, estrella3.transform.position.y, -15.0f), Quaternion.identity);
				if(generalVars.sonidoOn)
				{
					sndEstrella.Play();
				}
			}
		}
		else
		{
			estrella3Puesta = false;
		}
		
		// HasGanado locks input at once, which stops further clicks from reaching this check.
		if(estrella1Puesta && estrella2Puesta && estrella3Puesta)
		{
			// HAS GANADO!!!
			StartCoroutine(HasGanado());
		}
	}
	
	/// <summary>
	/// Counts up in random steps of 50 to 149 (the int Random.Range excludes the upper bound) every
	/// 0.05 s, which may overshoot, then shows the exact total. For 1251 that is about 13 steps.
	/// For 0 the loop never runs and 0 is shown.
	/// </summary>
	IEnumerator AnimacionSumarPuntos(int cuantosPuntos)
	{
		int sumaPuntos = 0;
		while(sumaPuntos < cuantosPuntos)
		{
            sumaPuntos += Random.Range(50,150);
            txtCartelFinalWinPuntuacionTotal.text = sumaPuntos.ToString();
            txtCartelFinalWinPuntuacionTotal.Commit();
            if (generalVars.sonidoOn)
            {
                sndContador.Play();
            }
            yield return new WaitForSeconds(0.05f);
		}
		
		txtCartelFinalWinPuntuacionTotal.text = cuantosPuntos.ToString();
        txtCartelFinalWinPuntuacionTotal.Commit();
	}
	
	IEnumerator HasGanado()
	{
		puedoPulsar = false;
		loadLevel.PonerTiempoEnMarcha(false);
		yield return new WaitForSeconds(0.5f);
		
		if(!generalVars.premiumOn)
		{
			Prime31.AdMob.createBanner("YOUR_ADMOB_BANNER_UNIT_ID", "YOUR_ADMOB_BANNER_UNIT_ID", Prime31.AdMobBanner.SmartBannerPortrait,Prime31.AdMobLocation.BottomCenter);
			adMobMostrado = true;
		}
		
		// The spare card is slid off only if the spare slot is occupied.
		if(!loadLevel.libreComodin)
		{
			iTween.MoveTo(loadLevel.cartaComodin.grafico.gameObject, iTween.Hash("x",-1500,"y",0,"time",0.5f,"easetype",iTween.EaseType.easeOutCubic));
		}
		
		Instantiate(FxEstrellasFinal, estrella1.transform.position, Quaternion.identity);
		Instantiate(FxEstrellasFinal, estrella2.transform.position, Quaternion.identity);
		Instantiate(FxEstrellasFinal, estrella3.transform.position, Quaternion.identity);
		
		StartCoroutine(PonerFondoNegro());

		txtCartelFinalWinPuntosNivel.text = puntuacionTotal.ToString();
		txtCartelFinalWinPuntosNivel.Commit();
		txtCartelFinalWinTiempo.text = loadLevel.tiempoRestante.ToString();
		txtCartelFinalWinTiempo.Commit();
		// Level points plus 11 per unit of tiempoRestante plus 500: 311 points with 40 left gives
		// 311 + 440 + 500 = 1251.
		int puntosConseguidos = puntuacionTotal + (loadLevel.tiempoRestante*11) + 500;
		txtCartelFinalWinPuntuacionTotal.text = string.Empty;
		txtCartelFinalWinPuntuacionTotal.Commit();
		
		// Only the win panel stays attached to cartel, so it alone slides in.
		cartelFinalPerder.transform.parent = null;
		cartelPausa.transform.parent = null;
		iTween.MoveTo(cartel, iTween.Hash("y",0,"time",0.8f,"easetype",iTween.EaseType.easeInOutCubic));
		
		if(generalVars.sonidoOn)
		{
			sndWin.Play();
		}
		
		// Stored so Extra Round carries the total into the next Start; Restart and Menu clear it
		// instead.
		generalVars.puntuacionPartida = puntosConseguidos;
		
		yield return new WaitForSeconds(1.5f);
		
		// The count-up starts 1.5 s after the panel begins its 0.8 s slide, so it plays on a panel
		// already in place.
		StartCoroutine(AnimacionSumarPuntos(puntosConseguidos));
	}
	
	/// <summary>
	/// Locks input, stops the timer, slides every table card and the spare card off to the left and
	/// shows the lose panel with the score. It also shows a record badge and submits the score to
	/// the leaderboard. Nothing is saved here; pausaActiva stays false, so Restart or Menu saves
	/// the score.
	/// </summary>
	IEnumerator HasPerdido()
	{
		puedoPulsar = false;
		loadLevel.PonerTiempoEnMarcha(false);
		yield return new WaitForSeconds(0.5f);
		
		if(!generalVars.premiumOn)
		{
			Prime31.AdMob.createBanner("YOUR_ADMOB_BANNER_UNIT_ID", "YOUR_ADMOB_BANNER_UNIT_ID", Prime31.AdMobBanner.SmartBannerPortrait,Prime31.AdMobLocation.BottomCenter);
			adMobMostrado = true;
		}
		
		foreach(Carta c in loadLevel.listaCartasMesa)
		{
			iTween.MoveTo(c.grafico.gameObject, iTween.Hash("x",-1500,"y",0,"time",0.5f,"easetype",iTween.EaseType.easeOutCubic));
		}
		
		if(!loadLevel.libreComodin)
		{
			iTween.MoveTo(loadLevel.cartaComodin.grafico.gameObject, iTween.Hash("x",-1500,"y",0,"time",0.5f,"easetype",iTween.EaseType.easeOutCubic));
		}
		
		StartCoroutine(PonerFondoNegro());
		
		txtCartelFinalLosePuntuacionTotal.text = puntuacionTotal.ToString();
		txtCartelFinalLosePuntuacionTotal.Commit();
		if(puntuacionTotal > generalVars.puntuacionRecord)
		{
			graficoNewRecord.SetActive(true);
		}
		
        Prime31.PlayGameServices.submitScore("YOUR_LEADERBOARD_ID", puntuacionTotal, string.Empty);
		
		cartelFinalGanar.transform.parent = null;
		cartelPausa.transform.parent = null;
		iTween.MoveTo(cartel, iTween.Hash("y",0,"time",0.8f,"easetype",iTween.EaseType.easeInOutCubic));
		if(generalVars.sonidoOn)
		{
			sndLose.Play();
		}
	}
	
	/// <summary>
	/// Raises the overlay alpha from 0 to 0.8 over about 0.8 s; the final line pins it at exactly
	/// 0.8, since the last frame step can stop short.
	/// </summary>
	IEnumerator PonerFondoNegro()
	{
		float tiempo = 0.0f;
		while(tiempo < 0.8f)
		{
			fondoNegro.color = new Color(1.0f,1.0f,1.0f,tiempo);
			tiempo += Time.deltaTime;
			yield return null;
		}
		fondoNegro.color = new Color(1.0f,1.0f,1.0f,0.8f);
	}
	
	/// <summary>
	/// Reverse of PonerFondoNegro, ending at alpha 0.
	/// </summary>
	IEnumerator QuitarFondoNegro()
	{
		float tiempo = 0.8f;
		fondoNegro.color = new Color(1.0f,1.0f,1.0f,0.8f);
		while(tiempo > 0.0f)
		{
			fondoNegro.color = new Color(1.0f,1.0f,1.0f,tiempo);
            tiempo -= Time.deltaTime;
            yield return null;
		}
		fondoNegro.color = new Color(1.0f,1.0f,1.0f,0.0f);
	}
	
	/// <summary>
	/// Deselects and restores every picked card without removing it; the cards keep their
	/// esSeleccionable state.
	/// </summary>
	void DesactivarTodasLasCartasCogidas()
	{
		foreach(Carta card in listaCartasCogidas)
		{
			card.estaSeleccionada = false;
			iTween.ScaleTo(card.grafico.gameObject, iTween.Hash("x",1.0f, "y",1.0f, "time",0.2f,"easetype",iTween.EaseType.easeInOutCubic));
			card.scriptSprite.color = new Color(1,1,1);
		}
		totalSumaCartas = 0;
		listaCartasCogidas.Clear();
	}
	
	#region Funciones de la baraja
	IEnumerator BarajaPulsada()
	{
		// Waits one frame before touching the pile.
		yield return null;
		if(loadLevel.listaBaraja.Count > 0)
		{
			if(generalVars.sonidoOn)
			{
				sndBaraja.Play();
			}
			bool algunaLibre = false;
			
			// Scans from slot 21 down, so the bottom slots 21, 20 and 19 are refilled before any
			// other free slot. The spare card moves into the first free slot, joins
			// listaCartasMesa, and a new spare is dealt.
			int i = 21;
			while(i >= 0)
			{
				if(loadLevel.libre[i])
				{
					iTween.MoveTo(loadLevel.cartaComodin.grafico.gameObject, iTween.Hash("x",loadLevel.posiciones[i].position.x,"y",loadLevel.posiciones[i].position.y, "z", loadLevel.posiciones[i].position.z, "time",0.5f,"easetype",iTween.EaseType.easeOutCubic));
					loadLevel.cartaComodin.posicion = i;
					loadLevel.cartaComodin.comodin = false;
					loadLevel.libreComodin = true;
					loadLevel.libre[i] = false;
					loadLevel.listaCartasMesa.Add(loadLevel.cartaComodin);
					StartCoroutine(PonerCartaBarajaEnComodin());
					algunaLibre = true;
					break;
				}
				i-=1;
			}
			
			// With no free slot, the last pile card is placed on the pile position, and the spare
			// card is sent to that position at z -4 and added to the back of the pile before a new
			// spare is dealt from the front.
			if(!algunaLibre)
			{
				loadLevel.listaBaraja[loadLevel.listaBaraja.Count-1].grafico.gameObject.transform.position = loadLevel.posicionReverso.position;
				loadLevel.cartaComodin.grafico.transform.position = new Vector3(loadLevel.cartaComodin.grafico.transform.position.x, loadLevel.cartaComodin.grafico.transform.position.y, -4.0f);
				iTween.MoveTo(loadLevel.cartaComodin.grafico.gameObject, iTween.Hash("name","animacionReverso","x",loadLevel.posicionReverso.position.x,"y",loadLevel.posicionReverso.position.y,"z",-4,"time",0.5f,"easetype",iTween.EaseType.easeInOutCubic));
				loadLevel.cartaComodin.comodin = false;
				loadLevel.cartaComodin.esSeleccionable = false;
				loadLevel.listaBaraja.Add(loadLevel.cartaComodin);
				
				loadLevel.libreComodin = true;
				StartCoroutine(PonerCartaBarajaEnComodin());	
			}
		}
		
		// An empty pile hides the face-down pile graphic by moving it far off screen.
		if(loadLevel.listaBaraja.Count == 0)
		{
			cartaReverso.transform.position = new Vector3(4000.0f,4000.0f,0.0f);
		}
		
		ComprobarEstrellas();
		ComprobarCartasClickables();
	}
	
	/// <summary>
	/// Takes the front card of the pile: it moves from the pile position to the spare slot at z -5,
	/// gets posicion -1, is marked as spare and selectable, and the pile count display updates.
	/// Skipped when the spare slot is occupied or the pile is empty.
	/// </summary>
	IEnumerator PonerCartaBarajaEnComodin()
	{
		yield return null;
		if(loadLevel.libreComodin && loadLevel.listaBaraja.Count > 0)
		{
			loadLevel.listaBaraja[0].grafico.transform.position = new Vector3(loadLevel.posicionReverso.position.x, loadLevel.posicionReverso.position.y, -5.0f);
			iTween.MoveTo(loadLevel.listaBaraja[0].grafico.gameObject, iTween.Hash("name","animacionComodin","x",loadLevel.posicionComodin.position.x,"y",loadLevel.posicionComodin.position.y,"z",-5,"time",0.5f,"easetype",iTween.EaseType.easeOutCubic));
			loadLevel.listaBaraja[0].posicion = -1;
			loadLevel.listaBaraja[0].comodin = true;
			loadLevel.listaBaraja[0].esSeleccionable =  true;
			loadLevel.libreComodin = false;
			loadLevel.cartaComodin = loadLevel.listaBaraja[0];
			loadLevel.listaBaraja.RemoveAt(0);
			
			txtCartasRestantes.text = loadLevel.listaBaraja.Count.ToString();
			txtCartasRestantes.Commit();
		}
		
		if(loadLevel.listaBaraja.Count == 0)
		{
			cartaReverso.transform.position = new Vector3(4000.0f,4000.0f,0.0f);
		}
	}
	#endregion
	
	/// <summary>
	/// Depth for the next removed card; ComprobarEs11 resets it to -10 after each set.
	/// </summary>
	float posicionZCartasRecogidas = -10.0f;
	/// <summary>
	/// Two tweens: the card moves to the center over 0.5 s, then after a 0.6 s delay slides to x
	/// -1500. Each removed card's depth is 2 below the previous one's, so in one set the third card
	/// goes to -14.
	/// </summary>
	void QuitarCarta(Carta c)
	{
		iTween.MoveTo(c.grafico.gameObject, iTween.Hash("x",0,"y",0,"z", posicionZCartasRecogidas,"time",0.5f,"easetype",iTween.EaseType.easeOutCubic));
		iTween.MoveTo(c.grafico.gameObject, iTween.Hash("x",-1500,"time",0.5f,"delay",0.6f,"easetype",iTween.EaseType.easeOutCubic));
		posicionZCartasRecogidas -= 2.0f;
	}
	
	
	
	/// <summary>
	/// A table card is selectable only when the slots covering it are free, and its tint changes
	/// only when that state flips: open cards are white, blocked ones 0.93 grey. Slot 2 and 3 need
	/// 0, 4 and 5 need 1, 6 needs 2, 7 needs 2 and 3, 8 needs 3, 9 needs 4, 10 needs 4 and 5, 11
	/// needs 5, 17 and 18 need 12. The spare card is not in listaCartasMesa and is never changed
	/// here.
	/// </summary>
	void ComprobarCartasClickables()
	{
		float colorOscuro = 0.93f;
		float colorClaro = 1.0f;
		
		foreach(Carta c in loadLevel.listaCartasMesa)
		{	
			switch(c.posicion)
			{
			// Slots 0, 1 and 12 have no covering slots, so their cards are always made selectable.
			case 0: // Arriba Izquierda 1
				if(!c.esSeleccionable)
				{
					c.esSeleccionable = true;
					c.scriptSprite.color = new Color(colorClaro,colorClaro,colorClaro);
				}
			break;
			
			case 1: // Arriba Izquierda 2
				if(!c.esSeleccionable)	
				{
					c.esSeleccionable = true;
					c.scriptSprite.color = new Color(colorClaro,colorClaro,colorClaro);
				}
			break;
			
			case 2: // Arriba Izquierda 3
				if(loadLevel.libre[0])
				{
					if(!c.esSeleccionable)
					{
						c.esSeleccionable = true;
						c.scriptSprite.color = new Color(colorClaro,colorClaro,colorClaro);
					}
				}
				else
				{
					if(c.esSeleccionable)
					{
						c.scriptSprite.color = new Color(colorOscuro,colorOscuro,colorOscuro);
						c.esSeleccionable = false;
					}
				}
			break;
			
			case 3: // Arriba Izquierda 4
				if(loadLevel.libre[0])
				{
					if(!c.esSeleccionable)
					{
						c.esSeleccionable = true;
						c.scriptSprite.color = new Color(colorClaro,colorClaro,colorClaro);
					}
				}
				else
				{
					if(c.esSeleccionable)
					{
						c.scriptSprite.color = new Color(colorOscuro,colorOscuro,colorOscuro);
						c.esSeleccionable = false;
					}
				}
			break;
			
			case 4: // Arriba Izquierda 5
				if(loadLevel.libre[1])
				{
					if(!c.esSeleccionable)
					{
						c.esSeleccionable = true;
						c.scriptSprite.color = new Color(colorClaro,colorClaro,colorClaro);
					}
				}
				else
				{
					if(c.esSeleccionable)
					{
						c.scriptSprite.color = new Color(colorOscuro,colorOscuro,colorOscuro);
						c.esSeleccionable = false;
					}
				}
			break;
			
			case 5: // Arriba Izquierda 6
				if(loadLevel.libre[1])
				{
					if(!c.esSeleccionable)
					{
						c.esSeleccionable = true;
						c.scriptSprite.color = new Color(colorClaro,colorClaro,colorClaro);
					}
				}
				else
				{
					if(c.esSeleccionable)
					{
						c.scriptSprite.color = new Color(colorOscuro,colorOscuro,colorOscuro);
						c.esSeleccionable = false;
					}
				}
			break;
			
			case 6: // Arriba Plano Izquierda 6c
				if(loadLevel.libre[2])
				{
					if(!c.esSeleccionable)
					{
						c.esSeleccionable = true;
						c.scriptSprite.color = new Color(colorClaro,colorClaro,colorClaro);
					}
				}
				else
				{
					if(c.esSeleccionable)
					{
						c.scriptSprite.color = new Color(colorOscuro,colorOscuro,colorOscuro);
						c.esSeleccionable = false;
					}
				}
			break;
			
			case 7: // Arriba Plano Derecha 3c
				if(loadLevel.libre[2] && loadLevel.libre[3])
				{
					if(!c.esSeleccionable)
					{
						c.esSeleccionable = true;
						c.scriptSprite.color = new Color(colorClaro,colorClaro,colorClaro);
					}
				}
				else
				{
					if(c.esSeleccionable)
					{
						c.scriptSprite.color = new Color(colorOscuro,colorOscuro,colorOscuro);
						c.esSeleccionable = false;
					}
				}
			break;
			
			case 8: // Arriba Plano Derecha 5c
				if(loadLevel.libre[3])
				{
					if(!c.esSeleccionable)
					{
						c.esSeleccionable = true;
						c.scriptSprite.color = new Color(colorClaro,colorClaro,colorClaro);
					}
				}
				else
				{
					if(c.esSeleccionable)
					{
						c.scriptSprite.color = new Color(colorOscuro,colorOscuro,colorOscuro);
						c.esSeleccionable = false;
					}
				}
			break;
			
			case 9: // Centro Izquierda 5c
				if(loadLevel.libre[4])
				{
					if(!c.esSeleccionable)
					{
						c.esSeleccionable = true;
						c.scriptSprite.color = new Color(colorClaro,colorClaro,colorClaro);
					}
				}
				else
				{
					if(c.esSeleccionable)
					{
						c.scriptSprite.color = new Color(colorOscuro,colorOscuro,colorOscuro);
						c.esSeleccionable = false;
					}
				}
			break;
			
			case 10: // Centro Plano Izquierda 5c
				if(loadLevel.libre[4] && loadLevel.libre[5])
				{
					if(!c.esSeleccionable)
					{
						c.esSeleccionable = true;
						c.scriptSprite.color = new Color(colorClaro,colorClaro,colorClaro);
					}
				}
				else
				{
					if(c.esSeleccionable)
					{
						c.scriptSprite.color = new Color(colorOscuro,colorOscuro,colorOscuro);
						c.esSeleccionable = false;
					}
				}
			break;
			
			case 11: // Plano Centro Derecha 6c
				if(loadLevel.libre[5])
				{
					if(!c.esSeleccionable)
					{
						c.esSeleccionable = true;
						c.scriptSprite.color = new Color(colorClaro,colorClaro,colorClaro);
					}
				}
				else
				{
					if(c.esSeleccionable)
					{
						c.scriptSprite.color = new Color(colorOscuro,colorOscuro,colorOscuro);
						c.esSeleccionable = false;
					}
				}
			break;
			
			case 12: // Abajo Derecha 1c
				if(!c.esSeleccionable)
				{
					c.esSeleccionable = true;
					c.scriptSprite.color = new Color(colorClaro,colorClaro,colorClaro);
				}
			break;
			
			// Slots 13 to 16 each need two slots freed: 13 needs 6 and 7, 14 needs 7 and 8, 15
			// needs 9 and 10, 16 needs 10 and 11.
			case 13: // Abajo Derecha 2c
				if(loadLevel.libre[6] && loadLevel.libre[7])
				{
					if(!c.esSeleccionable)
					{
						c.esSeleccionable = true;
						c.scriptSprite.color = new Color(colorClaro,colorClaro,colorClaro);
					}
				}
				else
				{
					if(c.esSeleccionable)
					{
						c.scriptSprite.color = new Color(colorOscuro,colorOscuro,colorOscuro);
						c.esSeleccionable = false;
					}
				}
			break;
			
			case 14: // Abajo Derecha 3c
				if(loadLevel.libre[7] && loadLevel.libre[8])
				{
					if(!c.esSeleccionable)
					{
						c.esSeleccionable = true;
						c.scriptSprite.color = new Color(colorClaro,colorClaro,colorClaro);
					}
				}
				else
				{
					if(c.esSeleccionable)
					{
						c.scriptSprite.color = new Color(colorOscuro,colorOscuro,colorOscuro);
						c.esSeleccionable = false;
					}
				}
			break;
			
			case 15: // Abajo Derecha 4c
				if(loadLevel.libre[9] && loadLevel.libre[10])
				{
					if(!c.esSeleccionable)
					{
						c.esSeleccionable = true;
						c.scriptSprite.color = new Color(colorClaro,colorClaro,colorClaro);
					}
				}
				else
				{
					if(c.esSeleccionable)
					{
						c.scriptSprite.color = new Color(colorOscuro,colorOscuro,colorOscuro);
						c.esSeleccionable = false;
					}
				}
			break;
			
			case 16: // Abajo Derecha 5c
				if(loadLevel.libre[10] && loadLevel.libre[11])
				{
					if(!c.esSeleccionable)
					{
						c.esSeleccionable = true;
						c.scriptSprite.color = new Color(colorClaro,colorClaro,colorClaro);
					}
				}
				else
				{
					if(c.esSeleccionable)
					{
						c.scriptSprite.color = new Color(colorOscuro,colorOscuro,colorOscuro);
						c.esSeleccionable = false;
					}
				}
			break;
			
			case 17: // Abajo Derecha 6c
				if(loadLevel.libre[12])
				{
					if(!c.esSeleccionable)
					{
						c.esSeleccionable = true;
						c.scriptSprite.color = new Color(colorClaro,colorClaro,colorClaro);
					}
				}
				else
				{
					if(c.esSeleccionable)
					{
						c.scriptSprite.color = new Color(colorOscuro,colorOscuro,colorOscuro);
						c.esSeleccionable = false;
					}
				}
			break;
			
			case 18: // Medio Arriba
				if(loadLevel.libre[12])
				{
					if(!c.esSeleccionable)
					{
						c.esSeleccionable = true;
						c.scriptSprite.color = new Color(colorClaro,colorClaro,colorClaro);
					}
				}
				else
				{
					if(c.esSeleccionable)
					{
						c.scriptSprite.color = new Color(colorOscuro,colorOscuro,colorOscuro);
						c.esSeleccionable = false;
					}
				}
			break;
			
			// The three bottom slots that earn stars: 19 needs 13 and 14, 20 needs 15 and 16, 21
			// needs 17 and 18.
			case 19: // Centro Izquierda 2c
				if(loadLevel.libre[13] && loadLevel.libre[14])
				{
					if(!c.esSeleccionable)
					{
						c.esSeleccionable = true;
						c.scriptSprite.color = new Color(colorClaro,colorClaro,colorClaro);
					}
				}
				else
				{
					if(c.esSeleccionable)
					{
						c.scriptSprite.color = new Color(colorOscuro,colorOscuro,colorOscuro);
						c.esSeleccionable = false;
					}
				}
			break;
			
			case 20: // Centro Derecha 2c
				if(loadLevel.libre[15] && loadLevel.libre[16])
				{
					if(!c.esSeleccionable)
					{
						c.esSeleccionable = true;
						c.scriptSprite.color = new Color(colorClaro,colorClaro,colorClaro);
					}
				}
				else
				{
					if(c.esSeleccionable)
					{
						c.scriptSprite.color = new Color(colorOscuro,colorOscuro,colorOscuro);
						c.esSeleccionable = false;
					}
				}
			break;
			
			case 21: // Medio Abajo
				if(loadLevel.libre[17] && loadLevel.libre[18])
				{
					if(!c.esSeleccionable)
					{
						c.esSeleccionable = true;
						c.scriptSprite.color = new Color(colorClaro,colorClaro,colorClaro);
					}
				}
				else
				{
					if(c.esSeleccionable)
					{
						c.scriptSprite.color = new Color(colorOscuro,colorOscuro,colorOscuro);
						c.esSeleccionable = false;
					}
				}
			break;
			}
		}
	}	
}

using UnityEngine;
using System.Collections;

/// <summary>
/// Scripted tutorial driven by a phase counter; each tap while the forward button shows runs the
/// next phase coroutine, and phase 6 returns to the menu.
/// </summary>
public class Tutorial : MonoBehaviour {
	
	/// <summary>
	/// GAMEOBJECT CON EL SCRIPT GENERALVARS
	/// </summary>	
	private GameObject objDontDestroy; 

	/// <summary>
	/// ALMACENA EL SCRIPT GENERALVARS
	/// </summary>
	private GeneralVars generalVars; 

	//OBJETOS DE INTERFAZ USUARIO
	public tk2dTextMesh textoTutorial;
	public GameObject mano;
	public GameObject manoClick;
	public GameObject botonAdelante;
	public GameObject cuadroTexto;

	//GRAFICOS
	public tk2dTextMesh pre11Puntos;
	public tk2dTextMesh pre100Puntos;
	public GameObject FXExtrella;
	public GameObject FXEstrellasFinal;
	public GameObject estrella1;
	public GameObject estrella2;
	public GameObject estrella3;
	public Transform posicionCartaComodin;
	public Transform posicionCartaTablero;
	public GameObject cartaReverso;
	public GameObject cartaComodin;

	//CARTAS
	public tk2dSprite carta01;
	public tk2dSprite carta02;
	public tk2dSprite carta03;
	public tk2dSprite carta04;
	public tk2dSprite carta05;
	public tk2dSprite carta06;
	public GameObject carta07;
	public GameObject carta08;
	public GameObject carta09;
	public GameObject carta10;
	public GameObject carta11;
	public GameObject carta12;
	public GameObject carta13;
	public GameObject carta14;
	public tk2dSprite carta15;
	public GameObject carta16;
	public GameObject carta17;
	public GameObject carta18;
	public GameObject carta19;
	public tk2dSprite carta20;
	public tk2dSprite carta21;
	
	//GRAFICAS DE LA INTERFAZ
	public tk2dSprite fondoNegro;
	public tk2dTextMesh txtPuntuacion;
	public tk2dTextMesh txtTotalCartas;

	/// <summary>
	/// VARIABLE QUE CONTROLA EL ESTADO DEL TUTORIAL
	/// </summary>
	private int fase;
	
	/// <summary>
	/// DEFINE SI EL JUGADOR PUEDE AVANZAR
	/// </summary>
	private bool puedoPulsar;
	
	//FRASES EXPLICATIVAS PARA LA FASE 1
	private string fraseA01 = "THE AIM IS TO REMOVE ALL THE CARDS ON THE TABLE\nBY MAKING CARDS COMBINATION.";
	private string fraseA02 = "THE COMBINATIONS MUST BE A TOTAL SUM OF 11.";
	
	//FRASES EXPLICATIVAS PARA LA FASE 2
	private string fraseB01 = "YOU CAN USE ALL THE CARDS YOU NEED TO ADD UP TO 11.";
	
	//FRASES EXPLICATIVAS PARA LA FASE 3
	private string fraseC01 = "YOU CAN USE CARDS FROM THE DECK TO MAKE\nCOMBINATIONS.";
	
	//FRASES EXPLICATIVAS PARA LA FASE 4
	private string fraseD01 = "THE FIRST TIME YOU GET RID OF A PILE OF CARDS\nYOU WILL GET 100 POINTS.";
	
	//FRASES EXPLICATIVAS PARA LA FASE 5
	private string fraseE01 = "TO WIN YOU MUST WIPE OUT ALL THE CARDS ON THE\nTABLE. YOU LOSE THE GAME IF TIME IS OUT OR\nYOU ARE NOT ABLE TO MAKE ANY COMBINATION.";
	
	//VARIABLES PARA CALCULO DE POSICIONES
	private Vector3 posicionDentroBotonAdelante = new Vector3(429,185,-43);
	private Vector3 posicionFueraBotonAdelante = new Vector3(4000,4000,-43);
	private Vector3 posicionDentroAbajoBotonAdelante = new Vector3(429,-170,-43);

	// SECCION AUDIO
	public AudioSource sonidoClick;
	public AudioSource sonidoAcierto;
	public AudioSource sonidoEstrella;
	public AudioSource sonidoBaraja;
	public AudioSource sonidoWin;

	void Awake () 
	{
		// Requires an object named ObjDontDestroy carrying GeneralVars in the scene; without it
		// the sound checks throw in every phase.
		objDontDestroy = GameObject.Find("ObjDontDestroy");
		generalVars = objDontDestroy.GetComponent<GeneralVars>();
	}
	
	void Start () {
		StartCoroutine(EmpezarAnimacion());
	}			
	
	void Update () {
		//SI ESTAMOS EN ANDROID SI PULSA LA TECLA DE RETROCESO SE VUELVE A MENU
		if(Input.GetKeyDown(KeyCode.Escape)){
			Application.LoadLevel("Menu");
		}
		
		//SI PUEDO PULSAR Y PULSA AL RATON
		if(puedoPulsar && Input.GetMouseButton(0))
		{
			// Cleared first so a held mouse button, which GetMouseButton reports every frame,
			// cannot advance several phases at once; each phase coroutine sets it back to true
			// only when its animation ends.
			puedoPulsar = false;
			
			//QUITO LOS ESTILOS AL BOTON ADELANTE Y LO QUITO DE SU POSICION
			iTween.ScaleTo(botonAdelante, iTween.Hash("x", 1, "y", 1, "time", 0.3f, "easetype", iTween.EaseType.easeInOutCubic));
			botonAdelante.transform.position = posicionFueraBotonAdelante;
			
			//ANTES DE HACER LA FASE SE SUMA UN NUMERO ASI COMENZAMOS EN LA FASE 1
			fase++;
			//EN FUNCION DE LA FASE HAREMOS UNA ANIMACIÓN U OTRA
			switch(fase)
			{
			case 1: StartCoroutine(PrimeraAnimación());break;
			case 2: StartCoroutine(SegundaAnimacion());break;
			case 3: StartCoroutine(TerceraAnimacion());break;
			case 4: StartCoroutine(CuartaAnimacion());break;
			case 5: StartCoroutine(QuintaAnimacion());break;
			case 6: Application.LoadLevel("Menu");break;
			}
		}
	}
	
	//FUNCION DE INICIO PARA PONER LA ANIMACION DE EMPEZAR EN UN CORRUTINA
	IEnumerator EmpezarAnimacion()
	{
		//DAMOS UNA PEQUEÑA PAUSA ANTES DE EMPEZAR
		yield return new WaitForSeconds(0.5f);
		
		//ESCRIBIMOS EN EFECTO DE MAQUINA LA PRIMERA FRASE
		StartCoroutine(EscribirTextoPocoAPoco(fraseA01, 4.5f));
		
		// Waits slightly longer than the 4.5 seconds of typing so the button appears only after
		// the sentence is complete.
		yield return new WaitForSeconds(5.0f);
		
		//PONEMOS POR PRIMERA VEZ EL BOTON DE ADELANTE EN LA PANTALLA
		botonAdelante.transform.position = posicionDentroBotonAdelante;
		
		//Y LE HACEMOS UNA ANIMACION DE PINGPONG CONSTANTE PARA QUE LLAME LA ATENCIÓN
		iTween.ScaleTo(botonAdelante, iTween.Hash("x", 0.9f, "y", 0.9f, "time", 0.5f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInOutCubic));
		
		//PUEDE PULSAR AL RATON Y PASAR A LA SIGUIENTE FASE
		puedoPulsar = true;
	}
	
	//FUNCION DE LA PRIMERA ANIMACIÓN
	IEnumerator PrimeraAnimación()
	{
		yield return new WaitForSeconds(0.5f);
		
		StartCoroutine(EscribirTextoPocoAPoco(fraseA02, 3f));
		
		// Typing lasts 3 seconds; the extra half second lets the sentence rest before the hand
		// moves.
		yield return new WaitForSeconds(3.5f);
		
		//MOVEMOS LA MANO HACIA LA CARTA 1
		iTween.MoveTo(mano.gameObject, iTween.Hash("x", carta01.transform.position.x, "y",carta01.transform.position.y, "time", 1.0f, "easetype", iTween.EaseType.easeOutCubic));
		
		// Each wait is just over the hand's tween time, so the click fires after the hand reaches
		// the card.
		yield return new WaitForSeconds(1.1f);
		
		//ACTIVAMOS LA MANO CON CLICK PARA PODER COGER LA CARTA
		manoClick.SetActive(true);
		if (generalVars.sonidoOn) { sonidoClick.Play(); }
		// Starts a looping pulse on the card; it keeps running until CartaQuitada scales it back.
		CartaCogida(carta01);
		
		yield return new WaitForSeconds(0.3f);
		
		//VOLVEMOS A DESACTIVARLA PARA QUE VUELVA A SER LA MISMA MANO DE INICIO
		manoClick.SetActive(false);
		
		yield return new WaitForSeconds(0.3f);
		
		//MOVEMOS LA MANO HACIA LA CARTA 2
		iTween.MoveTo(mano.gameObject, iTween.Hash("x", carta02.transform.position.x, "y",carta02.transform.position.y, "time", 1.3f, "easetype", iTween.EaseType.easeOutCubic));
		
		yield return new WaitForSeconds(1.4f);
		
		//ACTIVAMOS LA MANO CON CLICK PARA PODER COGER LA CARTA
		manoClick.SetActive(true);
		if (generalVars.sonidoOn) { sonidoClick.Play(); }
		CartaCogida(carta02);

		yield return new WaitForSeconds(0.3f);
		
		//VOLVEMOS A DESACTIVARLA PARA QUE VUELVA A SER LA MISMA MANO DE INICIO
		manoClick.SetActive(false);
		
		yield return new WaitForSeconds(0.3f);
		
		//QUITAMOS EL GRANDOR QUE ESTABAN LAS CARTAS
		CartaQuitada(carta01);
		CartaQuitada(carta02);
		
		yield return new WaitForSeconds(0.2f);
		
		//MOVEMOS LAS CARTAS
		iTween.MoveTo(carta01.gameObject, iTween.Hash("x", 0, "y", 0, "z", -10,"time", 0.9f, "easetype", iTween.EaseType.easeInOutCubic));
		iTween.MoveTo(carta02.gameObject, iTween.Hash("x", 0, "y", 0, "z", -11,"time", 0.9f, "easetype", iTween.EaseType.easeInOutCubic));
		
		yield return new WaitForSeconds(1.0f);
		
		//AUMENTAMOS PUNTUACION EN PANTALLA
		if (generalVars.sonidoOn) { sonidoAcierto.Play(); }
		// The floating "+11" is spawned at z -20 so it shows in front of the stacked cards at z
		// -10 and below.
		StartCoroutine(MostrarPuntosEnPantalla(pre11Puntos, new Vector3(0,0,-20)));
		// Score text is hard-coded per phase as a running total of 11 per combination: 11, 22, 33,
		// then 44 and 144 with the star bonus.
		txtPuntuacion.text = "000011";
		txtPuntuacion.Commit();
		
		//MOVEMOS LAS CARTAS
		iTween.MoveTo(carta01.gameObject, iTween.Hash("x", -2000,"time", 0.8f, "easetype", iTween.EaseType.easeInOutCubic));
		iTween.MoveTo(carta02.gameObject, iTween.Hash("x", -2000,"time", 0.8f, "easetype", iTween.EaseType.easeInOutCubic));
		
		yield return new WaitForSeconds(0.6f);
		
		//LLEVAMOS LA MANO APARTE
		iTween.MoveTo(mano, iTween.Hash("x", 0, "y", -150, "time", 0.7f, "easetype", iTween.EaseType.easeInOutCubic));
		
		//PONEMOS EL BOTON DE ADELANTE EN LA PANTALLA
		botonAdelante.transform.position = posicionDentroBotonAdelante;
		
		//Y LE HACEMOS UNA ANIMACION DE PINGPONG CONSTANTE PARA QUE LLAME LA ATENCIÓN
		iTween.ScaleTo(botonAdelante, iTween.Hash("x", 0.9f, "y", 0.9f, "time", 0.5f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInOutCubic));
		
		//PUEDE PULSAR AL RATON Y PASAR A LA SIGUIENTE FASE
		puedoPulsar = true;
	}
	
	//FUNCION DE LA SEGUNDA ANIMACIÓN
	IEnumerator SegundaAnimacion()
	{
		yield return new WaitForSeconds(0.5f);
		
		StartCoroutine(EscribirTextoPocoAPoco(fraseB01, 3f));
		
		yield return new WaitForSeconds(3.5f);
		
		//MOVEMOS LA MANO HACIA LA CARTA 3
		iTween.MoveTo(mano, iTween.Hash("x", carta03.transform.position.x, "y",carta03.transform.position.y, "time", 1, "easetype", iTween.EaseType.easeOutCubic));
		
		yield return new WaitForSeconds(1.1f);
		
		//ACTIVAMOS LA MANO CON CLICK PARA PODER COGER LA CARTA
		manoClick.SetActive(true);
		if (generalVars.sonidoOn) { sonidoClick.Play(); }		
		CartaCogida(carta03);

		yield return new WaitForSeconds(0.3f);
		
		//VOLVEMOS A DESACTIVARLA PARA QUE VUELVA A SER LA MISMA MANO DE INICIO
		manoClick.SetActive(false);
		
		yield return new WaitForSeconds(0.3f);
		
		//MOVEMOS LA MANO HACIA LA CARTA 4
		iTween.MoveTo(mano.gameObject, iTween.Hash("x", carta04.transform.position.x, "y",carta04.transform.position.y, "time", 1.0f, "easetype", iTween.EaseType.easeOutCubic));
		
		yield return new WaitForSeconds(1.1f);
		
		//ACTIVAMOS LA MANO CON CLICK PARA PODER COGER LA CARTA
		manoClick.SetActive(true);
		if (generalVars.sonidoOn) { sonidoClick.Play(); }		
		CartaCogida(carta04);		

		yield return new WaitForSeconds(0.3f);
		
		//VOLVEMOS A DESACTIVARLA PARA QUE VUELVA A SER LA MISMA MANO DE INICIO
		manoClick.SetActive(false);

		yield return new WaitForSeconds(0.3f);
		
		//MOVEMOS LA MANO HACIA LA CARTA 5
		iTween.MoveTo(mano.gameObject, iTween.Hash("x", carta05.transform.position.x, "y",carta05.transform.position.y, "time", 1.0f, "easetype", iTween.EaseType.easeOutCubic));
		
		yield return new WaitForSeconds(1.1f);
				
		//ACTIVAMOS LA MANO CON CLICK PARA PODER COGER LA CARTA
		manoClick.SetActive(true);
		if (generalVars.sonidoOn) { sonidoClick.Play(); }		
		CartaCogida(carta05);		

		yield return new WaitForSeconds(0.3f);

		//VOLVEMOS A DESACTIVARLA PARA QUE VUELVA A SER LA MISMA MANO DE INICIO
		manoClick.SetActive(false);

		yield return new WaitForSeconds(0.3f);
		
		//QUITAMOS EL GRANDOR QUE ESTABAN LAS CARTAS
		CartaQuitada(carta03);
		CartaQuitada(carta04);
		CartaQuitada(carta05);
		
		yield return new WaitForSeconds(0.2f);
		
		//MOVEMOS LAS CARTAS
		iTween.MoveTo(carta03.gameObject, iTween.Hash("x", 0, "y", 0, "z", -10,"time", 0.9f, "easetype", iTween.EaseType.easeInOutCubic));
		iTween.MoveTo(carta04.gameObject, iTween.Hash("x", 0, "y", 0, "z", -11,"time", 0.9f, "easetype", iTween.EaseType.easeInOutCubic));
		iTween.MoveTo(carta05.gameObject, iTween.Hash("x", 0, "y", 0, "z", -12,"time", 0.9f, "easetype", iTween.EaseType.easeInOutCubic));
		
		yield return new WaitForSeconds(1.0f);
		
		//AUMENTAMOS PUNTUACION EN PANTALLA
		if (generalVars.sonidoOn) { sonidoAcierto.Play(); }
		StartCoroutine(MostrarPuntosEnPantalla(pre11Puntos, new Vector3(0,0,-20)));
		// Second combination adds another 11 to the previous 11.
		txtPuntuacion.text = "000022";
		txtPuntuacion.Commit();
		
		//MOVEMOS LAS CARTAS
		iTween.MoveTo(carta03.gameObject, iTween.Hash("x", -2000,"time", 0.8f, "easetype", iTween.EaseType.easeInOutCubic));
		iTween.MoveTo(carta04.gameObject, iTween.Hash("x", -2000,"time", 0.8f, "easetype", iTween.EaseType.easeInOutCubic));
		iTween.MoveTo(carta05.gameObject, iTween.Hash("x", -2000,"time", 0.8f, "easetype", iTween.EaseType.easeInOutCubic));
		
		yield return new WaitForSeconds(0.6f);
		
		//LLEVAMOS LA MANO APARTE
		iTween.MoveTo(mano, iTween.Hash("x", 0, "y", -150, "time", 0.7f, "easetype", iTween.EaseType.easeInOutCubic));
		
		//PONEMOS EL BOTON DE ADELANTE EN LA PANTALLA
		botonAdelante.transform.position = posicionDentroBotonAdelante;
		
		//Y LE HACEMOS UNA ANIMACION DE PINGPONG CONSTANTE PARA QUE LLAME LA ATENCIÓN
		iTween.ScaleTo(botonAdelante, iTween.Hash("x", 0.9f, "y", 0.9f, "time", 0.5f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInOutCubic));
		
		//PUEDE PULSAR AL RATON Y PASAR A LA SIGUIENTE FASE
		puedoPulsar = true;
	}
	
	//FUNCION DE LA TERCERA ANIMACIÓN
	IEnumerator TerceraAnimacion()
	{
		yield return new WaitForSeconds(0.5f);
		
		StartCoroutine(EscribirTextoPocoAPoco(fraseC01, 3.5f));
		
		yield return new WaitForSeconds(3.8f);
		
		//MOVEMOS LA MANO HACIA EL MAZO DE CARTAS
		iTween.MoveTo(mano, iTween.Hash("x", cartaReverso.transform.position.x, "y",cartaReverso.transform.position.y, "time", 1, "easetype", iTween.EaseType.easeOutCubic));
		
		yield return new WaitForSeconds(1.1f);
		
		//ACTIVAMOS LA MANO CON CLICK PARA PODER COGER LA CARTA
		manoClick.SetActive(true);
		if (generalVars.sonidoOn) { sonidoClick.Play(); }		

		//MOVEMOS LAS CARTAS
		carta03.transform.position = new Vector3(cartaReverso.transform.position.x, cartaReverso.transform.position.y, cartaReverso.transform.position.z - 2);
		iTween.MoveTo(carta03.gameObject, iTween.Hash("x", posicionCartaComodin.position.x, "y",posicionCartaComodin.position.y, "time", 0.5f, "easetype", iTween.EaseType.easeOutCubic));
		// The wild card slides to the table position at the same moment the new card takes its
		// place.
		iTween.MoveTo(cartaComodin.gameObject, iTween.Hash("x", posicionCartaTablero.position.x, "y",posicionCartaTablero.position.y, "time", 0.5f, "easetype", iTween.EaseType.easeOutCubic));
		if (generalVars.sonidoOn) { sonidoBaraja.Play(); }
		
		//ACTUALIZAMOS TOTAL DE CARTAS EN PANTALLA
		txtTotalCartas.text = "28";
		txtTotalCartas.Commit();
		
		yield return new WaitForSeconds(0.3f);
		
		//VOLVEMOS A DESACTIVARLA PARA QUE VUELVA A SER LA MISMA MANO DE INICIO
		manoClick.SetActive(false);
		
		yield return new WaitForSeconds(0.5f);
		
		//MOVEMOS LA MANO HACIA LA CARTA 6
		iTween.MoveTo(mano.gameObject, iTween.Hash("x", carta06.transform.position.x, "y",carta06.transform.position.y, "time", 1.0f, "easetype", iTween.EaseType.easeOutCubic));
		
		yield return new WaitForSeconds(1.1f);
		
		//ACTIVAMOS LA MANO CON CLICK PARA PODER COGER LA CARTA
		manoClick.SetActive(true); 
		if (generalVars.sonidoOn) { sonidoClick.Play(); }		
		CartaCogida(carta06);

		yield return new WaitForSeconds(0.3f);
		
		//VOLVEMOS A DESACTIVARLA PARA QUE VUELVA A SER LA MISMA MANO DE INICIO
		manoClick.SetActive(false);
		
		yield return new WaitForSeconds(0.3f);
		
		//MOVEMOS LA MANO HACIA LA CARTA 15
		iTween.MoveTo(mano.gameObject, iTween.Hash("x", carta15.transform.position.x, "y",carta15.transform.position.y, "time", 1.0f, "easetype", iTween.EaseType.easeOutCubic));
		
		yield return new WaitForSeconds(1.1f);
		
		//ACTIVAMOS LA MANO CON CLICK PARA PODER COGER LA CARTA
		manoClick.SetActive(true);
		if (generalVars.sonidoOn) { sonidoClick.Play(); }		
		CartaCogida(carta15);	

		yield return new WaitForSeconds(0.3f);
		
		//VOLVEMOS A DESACTIVARLA PARA QUE VUELVA A SER LA MISMA MANO DE INICIO
		manoClick.SetActive(false);
		
		yield return new WaitForSeconds(0.3f);
		
		//MOVEMOS LA MANO HACIA LA CARTA 03, LA COMODIN
		iTween.MoveTo(mano.gameObject, iTween.Hash("x", carta03.transform.position.x, "y",carta03.transform.position.y, "time", 1.0f, "easetype", iTween.EaseType.easeOutCubic));
		
		yield return new WaitForSeconds(1.1f);
		
		//ACTIVAMOS LA MANO CON CLICK PARA PODER COGER LA CARTA
		manoClick.SetActive(true);
		if (generalVars.sonidoOn) { sonidoClick.Play(); }		
		CartaCogida(carta03);

		yield return new WaitForSeconds(0.3f);
		
		//VOLVEMOS A DESACTIVARLA PARA QUE VUELVA A SER LA MISMA MANO DE INICIO
		manoClick.SetActive(false);
		
		yield return new WaitForSeconds(0.3f);
		
		//QUITAMOS EL GRANDOR QUE ESTABAN LAS CARTAS
		CartaQuitada(carta03);		
		CartaQuitada(carta06);
		CartaQuitada(carta15);
		
		yield return new WaitForSeconds(0.2f);
		
		//MOVEMOS LAS CARTAS
		iTween.MoveTo(carta03.gameObject, iTween.Hash("x", 0, "y", 0, "z", -10,"time", 0.9f, "easetype", iTween.EaseType.easeInOutCubic));
		iTween.MoveTo(carta06.gameObject, iTween.Hash("x", 0, "y", 0, "z", -11,"time", 0.9f, "easetype", iTween.EaseType.easeInOutCubic));
		iTween.MoveTo(carta15.gameObject, iTween.Hash("x", 0, "y", 0, "z", -12,"time", 0.9f, "easetype", iTween.EaseType.easeInOutCubic));
		
		//SACAMOS LA CARTA 1 DEL MAZO A LA POSICION DEL COMODIN
		carta01.transform.position = new Vector3(cartaReverso.transform.position.x, cartaReverso.transform.position.y, cartaReverso.transform.position.z - 1);
		iTween.MoveTo(carta01.gameObject, iTween.Hash("x", posicionCartaComodin.position.x, "y",posicionCartaComodin.position.y, "time", 0.5f, "easetype", iTween.EaseType.easeOutCubic));
		if (generalVars.sonidoOn) { sonidoBaraja.Play(); }
		
		//ACTUALIZAMOS TOTAL DE CARTAS EN PANTALLA
		txtTotalCartas.text = "27";
		txtTotalCartas.Commit();
		
		yield return new WaitForSeconds(1f);
		
		//AUMENTAMOS PUNTUACION EN PANTALLA
		if (generalVars.sonidoOn) { sonidoAcierto.Play(); }
		StartCoroutine(MostrarPuntosEnPantalla(pre11Puntos, new Vector3(0,0,-20)));
		txtPuntuacion.text = "000033";
		txtPuntuacion.Commit();
		
		//MOVEMOS LAS CARTAS
		iTween.MoveTo(carta03.gameObject, iTween.Hash("x", -2000,"time", 0.8f, "easetype", iTween.EaseType.easeInOutCubic));
		iTween.MoveTo(carta06.gameObject, iTween.Hash("x", -2000,"time", 0.8f, "easetype", iTween.EaseType.easeInOutCubic));
		iTween.MoveTo(carta15.gameObject, iTween.Hash("x", -2000,"time", 0.8f, "easetype", iTween.EaseType.easeInOutCubic));
		
		yield return new WaitForSeconds(0.6f);
		
		//LLEVAMOS LA MANO APARTE
		iTween.MoveTo(mano, iTween.Hash("x", 0, "y", -150, "time", 0.7f, "easetype", iTween.EaseType.easeInOutCubic));
		
		//PONEMOS EL BOTON DE ADELANTE EN LA PANTALLA
		botonAdelante.transform.position = posicionDentroBotonAdelante;
		
		//Y LE HACEMOS UNA ANIMACION DE PINGPONG CONSTANTE PARA QUE LLAME LA ATENCIÓN
		iTween.ScaleTo(botonAdelante, iTween.Hash("x", 0.9f, "y", 0.9f, "time", 0.5f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInOutCubic));
		
		//PUEDE PULSAR AL RATON Y PASAR A LA SIGUIENTE FASE
		puedoPulsar = true;
	}
	
	//FUNCION DE LA CUARTA ANIMACIÓN
	IEnumerator CuartaAnimacion()
	{
		yield return new WaitForSeconds(0.5f);
		
		// Fades to full black over about 0.67 seconds (1 / 1.5); the 0.8 second wait covers it, so
		// the board is rearranged unseen.
		StartCoroutine(PonerFondoNegro());
		
		yield return new WaitForSeconds(0.8f);
		
		//QUITAMOS BARAJA Y COMODIN
		carta06.transform.position = new Vector3(2000f,2000f,2000f);
		carta07.transform.position = new Vector3(2000f,2000f,2000f);
		carta08.transform.position = new Vector3(2000f,2000f,2000f);
		carta09.transform.position = new Vector3(2000f,2000f,2000f);
		carta10.transform.position = new Vector3(2000f,2000f,2000f);
		carta11.transform.position = new Vector3(2000f,2000f,2000f);
		carta12.transform.position = new Vector3(2000f,2000f,2000f);
		carta13.transform.position = new Vector3(2000f,2000f,2000f);
		carta14.transform.position = new Vector3(2000f,2000f,2000f);
		carta15.transform.position = new Vector3(2000f,2000f,2000f);
		carta16.transform.position = new Vector3(2000f,2000f,2000f);
		carta17.transform.position = new Vector3(2000f,2000f,2000f);
		carta18.transform.position = new Vector3(2000f,2000f,2000f);
		carta19.transform.position = new Vector3(2000f,2000f,2000f);
		
		//QUITAMOS EL CUADRO DE TEXTO
		cuadroTexto.transform.position = new Vector3(cuadroTexto.transform.position.x, -278.3f, cuadroTexto.transform.position.z);
		
		//QUITAMOS LA FRASE DEL CUADRO DE TEXTO
		textoTutorial.text = string.Empty;
		textoTutorial.Commit();

		// Fade-out also takes about 0.67 seconds; the 1.3 second wait leaves a pause before the
		// next sentence types.
		StartCoroutine(QuitarFondoNegro());
		
		yield return new WaitForSeconds(1.3f);
		
		StartCoroutine(EscribirTextoPocoAPoco(fraseD01, 3.5f));
		
		yield return new WaitForSeconds(3.5f);
		
		//MOVEMOS LA MANO HACIA LA CARTA 20
		iTween.MoveTo(mano, iTween.Hash("x", carta20.transform.position.x, "y",carta20.transform.position.y, "time", 1, "easetype", iTween.EaseType.easeOutCubic));
		
		yield return new WaitForSeconds(1.1f);
		
		//ACTIVAMOS LA MANO CON CLICK PARA PODER COGER LA CARTA
		manoClick.SetActive(true);
		if (generalVars.sonidoOn) { sonidoClick.Play(); }		
		CartaCogida(carta20);

		yield return new WaitForSeconds(0.3f);
		
		//VOLVEMOS A DESACTIVARLA PARA QUE VUELVA A SER LA MISMA MANO DE INICIO
		manoClick.SetActive(false);
		
		yield return new WaitForSeconds(0.3f);
		
		//MOVEMOS LA MANO HACIA LA CARTA 21
		iTween.MoveTo(mano.gameObject, iTween.Hash("x", carta21.transform.position.x, "y",carta21.transform.position.y, "time", 1.0f, "easetype", iTween.EaseType.easeOutCubic));
		
		yield return new WaitForSeconds(1.1f);
		
		//ACTIVAMOS LA MANO CON CLICK PARA PODER COGER LA CARTA
		manoClick.SetActive(true);
		if (generalVars.sonidoOn) { sonidoClick.Play(); }		
		CartaCogida(carta21);	

		yield return new WaitForSeconds(0.3f);
		
		//VOLVEMOS A DESACTIVARLA PARA QUE VUELVA A SER LA MISMA MANO DE INICIO
		manoClick.SetActive(false);

		yield return new WaitForSeconds(0.3f);
		
		//QUITAMOS EL GRANDOR QUE ESTABAN LAS CARTAS
		CartaQuitada(carta20);
		CartaQuitada(carta21);

		yield return new WaitForSeconds(0.2f);

		//MOVEMOS LAS CARTAS
		iTween.MoveTo(carta20.gameObject, iTween.Hash("x", 0, "y", 0, "z", -10,"time", 0.9f, "easetype", iTween.EaseType.easeInOutCubic));
		iTween.MoveTo(carta21.gameObject, iTween.Hash("x", 0, "y", 0, "z", -11,"time", 0.9f, "easetype", iTween.EaseType.easeInOutCubic));

		yield return new WaitForSeconds(1.0f);

		//EFECTOS AL AUMENTAR PUNTUACION EN PANTALLA
		if (generalVars.sonidoOn) { sonidoAcierto.Play(); }
		StartCoroutine(MostrarPuntosEnPantalla(pre11Puntos, new Vector3(0,0,-20)));
		txtPuntuacion.text = "000044";
		txtPuntuacion.Commit();
		
		//EFECTOS AL SUMAR LOS 100 PUNTOS DE ESTRELLA
		estrella1.SetActive(true);
		StartCoroutine(MostrarPuntosEnPantalla(pre100Puntos, estrella1.transform.position));
		Instantiate(FXExtrella ,estrella1.transform.position, Quaternion.identity);
		if (generalVars.sonidoOn) { sonidoEstrella.Play(); }
		
		//AUMENTAMOS PUNTUACION EN PANTALLA
		txtPuntuacion.text = "000144";
		txtPuntuacion.Commit();
		
		
		//MOVEMOS LAS CARTAS
		iTween.MoveTo(carta20.gameObject, iTween.Hash("x", -2000,"time", 0.8f, "easetype", iTween.EaseType.easeInOutCubic));
		iTween.MoveTo(carta21.gameObject, iTween.Hash("x", -2000,"time", 0.8f, "easetype", iTween.EaseType.easeInOutCubic));
		
		yield return new WaitForSeconds(0.6f);
		
		//LLEVAMOS LA MANO APARTE
		iTween.MoveTo(mano, iTween.Hash("x", 0, "y", -150, "time", 0.7f, "easetype", iTween.EaseType.easeInOutCubic));
		
		//PONEMOS EL BOTON DE ADELANTE EN LA PANTALLA
		botonAdelante.transform.position = posicionDentroAbajoBotonAdelante;
		
		//Y LE HACEMOS UNA ANIMACION DE PINGPONG CONSTANTE PARA QUE LLAME LA ATENCIÓN
		iTween.ScaleTo(botonAdelante, iTween.Hash("x", 0.9f, "y", 0.9f, "time", 0.5f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInOutCubic));
		
		//PUEDE PULSAR AL RATON Y PASAR A LA SIGUIENTE FASE
		puedoPulsar = true;
	}
	
	//FUNCION DE LA QUINTA ANIMACIÓN
	IEnumerator QuintaAnimacion()
	{
		yield return new WaitForSeconds(0.5f);
		
		StartCoroutine(EscribirTextoPocoAPoco(fraseE01, 7.0f));
		
		// Waits 0.5 seconds past the 7 second typing so the full sentence is shown before the
		// button returns.
		yield return new WaitForSeconds(7.5f);
		
		//PONEMOS EL BOTON DE ADELANTE EN LA PANTALLA
		botonAdelante.transform.position = posicionDentroAbajoBotonAdelante;
		
		//Y LE HACEMOS UNA ANIMACION DE PINGPONG CONSTANTE PARA QUE LLAME LA ATENCIÓN
		iTween.ScaleTo(botonAdelante, iTween.Hash("x", 0.9f, "y", 0.9f, "time", 0.5f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInOutCubic));
		
		//PUEDE PULSAR AL RATON Y PASAR A LA SIGUIENTE FASE
		puedoPulsar = true;
	}
	
	//TODAS LAS ANIMACIONES DE CARTA COGIDA PONEN LAS CARTAS EN EL TAMAÑO Y COLOR DE CARTA COGIDA
	private void CartaCogida(tk2dSprite carta)
	{
		iTween.ScaleTo(carta.gameObject, iTween.Hash("x",0.85f,"y",0.85f,"time",0.3f,"easetype", iTween.EaseType.easeInOutCubic, "looptype", iTween.LoopType.pingPong));
		carta.color = new Color(1, 0.9f,0.9f);
	}
	
	//TODAS LAS ANIMACIONES DE CARTA QUITADA DEVUELVEN LAS CARTAS A SU NORMALIDAD
	private void CartaQuitada(tk2dSprite carta)
	{
		iTween.ScaleTo(carta.gameObject, iTween.Hash("x",1,"y",1,"time",1,"easetype", iTween.EaseType.easeInOutCubic));
		carta.color = new Color(1,1,1);
	}

	//PONEMOS EL FONDO NEGRO PARA QUE DISTINGA
	IEnumerator PonerFondoNegro()
	{
		float tiempo = 0;
		while(tiempo < 1f)
		{
			fondoNegro.color = new Color(1,1,1,tiempo);
			// Alpha goes past 1 on the last frame, so the final line sets it to exactly 1.
			tiempo = tiempo + Time.deltaTime*1.5f;
			yield return null;
		}
		fondoNegro.color = new Color(1,1,1,1);
	}
	
	//QUITAMOS FONDO NEGRO PARA VOLVER A QUE SE VEAN LAS DEMÁS CARTAS
	IEnumerator QuitarFondoNegro()
	{
		// Starts fully opaque whatever the overlay's state, then lowers alpha at 1.5 per second.
		float tiempo = 1f;
		fondoNegro.color = new Color(1,1,1,1);
		while(tiempo > 0f)
		{
			fondoNegro.color = new Color(1,1,1,tiempo);
			tiempo = tiempo - Time.deltaTime*1.5f;
			yield return null;
		}
		// Last frame can leave alpha below 0, so it is set to exactly 0.
		fondoNegro.color = new Color(1,1,1,0f);
	}
	
	//ESCRIBE UNA FRASE EN EFECTO MAQUINA DE ESCRIBIR
	IEnumerator EscribirTextoPocoAPoco(string fraseAEscribir, float tiempo)
	{
		//DEFINE EL TIEMPO QUE TENDRA QUE ESPERAR ENTRE UNA Y OTRA
		float t =  tiempo/fraseAEscribir.Length;
		string frase = string.Empty;
		
		//ESCRIBIRA SEGÚN LA LONGITUD DE LA FRASE LETRA A LETRA
		for (int i = 0; i < fraseAEscribir.Length; i++)
		{
			frase = frase + fraseAEscribir[i];
			// The whole prefix is set each step because the text mesh only shows what was last
			// committed.
			textoTutorial.text = frase;
			textoTutorial.Commit();
			yield return new WaitForSeconds(t);
		}
	}
	
	//FUNCION DE DESAPARECER PUNTUACION
	IEnumerator MostrarPuntosEnPantalla(tk2dTextMesh grafico,Vector3 posicionPuntos)
	{
		// Works on a copy so the prefab template stays untouched and can be spawned again.
		tk2dTextMesh gra = (tk2dTextMesh)Instantiate(grafico, posicionPuntos, Quaternion.identity);
		iTween.MoveTo(gra.gameObject, iTween.Hash("y", gra.gameObject.transform.position.y + 200,"time", 1, "easetype", iTween.EaseType.easeOutCubic));
		float tiempo = 1;
		while (tiempo > 0)
		{
			gra.color = new Color(1,1,1,tiempo);
			tiempo = tiempo - Time.deltaTime;
			// Commit is needed after each colour change or the fade does not show on the text
			// mesh.
			gra.Commit();
			yield return null;
		}
		
		// Short pause after the fade so the copy is fully transparent and the move tween has ended
		// before destruction.
		yield return new WaitForSeconds(0.2f);
		Destroy(gra.gameObject);
	}
}

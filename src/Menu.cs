/*
 * Drives the main menu scene. Each left click is raycast into the scene, and the tag of the
 * collider it hits picks the action: loading the Game or Tutorial scene, or sliding the options,
 * customize, credits, social, premium and confirmation panels in and out with iTween. Start reads
 * settings, scores, the chosen background and the per-background unlock string from PlayerPrefs
 * and the shared GeneralVars component; they are written back only when the matching panel is
 * closed or confirmed. Billing events run from BillingSupportEvent into an inventory query and a
 * purchase handler, and either can turn premium on, which removes the AdMob banner. The closing
 * coroutines reset menuSacado so the main buttons respond again, and they reparent the options and
 * customize panels under cartel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Menu : MonoBehaviour 
{
	/// <summary>
	/// Found by name in Start. Its GeneralVars component holds the sound, music, score, premium and
	/// background state that this menu reads and changes.
	/// </summary>
	private GameObject objDontDestroy;
	private GeneralVars generalVars;
	/// <summary>
	/// Reused by every click in Update and only meaningful for that frame's raycast.
	/// </summary>
	private RaycastHit hit;
	private Ray ray;
	public tk2dTextMesh txtPuntuacionTotal;
	public tk2dTextMesh txtRecord;
	public AudioSource sonidoClick;
	public tk2dSprite fondoNegro;
	public GameObject cartel;
	public GameObject cartelOpciones;
	public GameObject cartelCustomize;
	public GameObject cartelCredits;
	public GameObject cartelAreYouSure;
	public GameObject cartelSocial;
	public GameObject cartelPremium;
	public GameObject cartelCompraFinalizada;
	public GameObject check;
	public GameObject checkNotaMusical;
	/// <summary>
	/// True while a panel is out. It blocks the Play, Options, Game Center, Customize and Social
	/// buttons so a second panel can't open on top. Each closing coroutine sets it back to false
	/// after its slide finishes.
	/// </summary>
	private bool menuSacado = false;
	/// <summary>
	/// Set when the sound or music checkbox is toggled, so the close handler writes the Sonido and
	/// Musica keys only when something changed.
	/// </summary>
	private bool algunCambioSonido = false;
	private bool algunCambioMusica = false;
	
	//Customize
	private int cuantosFondos = 9;
	/// <summary>
	/// One entry per background thumbnail, built by CargarFondos from the Fondos string. Index i
	/// pairs with bgGraficos[i] and bgDesbloq[i], so all three and the saved string need
	/// cuantosFondos (9) entries.
	/// </summary>
	private BgPeques[] bgPeque;
	public GameObject[] bgGraficos;
	/// <summary>
	/// Lock overlays, hidden for thumbnails whose price is covered by the total score.
	/// </summary>
	public GameObject[] bgDesbloq;
	public GameObject bgCheck;
	public	GameObject background;
	/// <summary>
	/// Makes the close handler save Background and Fondos only after a thumbnail was picked.
	/// </summary>
	private bool algunFondoCambiado = false;
	//FIN Customize
	
	private bool iAdMostrado = false;
	/// <summary>
	/// Records that a banner was created, so ComprobarPublicidadCargada knows whether to create it
	/// again; cleared whenever the banner is destroyed.
	/// </summary>
	private bool adMobMostrado = false;

	//Barra negra que aparece en pantalla
	public GameObject parteDerecha;
	public GameObject parteIzquierda;
	
	//Botones ---------------------
	public GameObject botonesIzquierda;
	public GameObject botonesDerecha;
	public GameObject botonesMailWWW;
	public GameObject botonTwitter;
	//Botones ---------------------	
	
	//Compra realizada
	public tk2dTextMesh txtMensajeCompraFinalizada;
	public tk2dTextMesh txtPrecioPremium;
	
	//Estrella
	public GameObject botonCustomize;
	public GameObject signoExclamacion;
	/// <summary>
	/// Set once CargarFondos finds an affordable background whose third field is still 0; opening
	/// Customize then stops the blinking and rewrites Fondos.
	/// </summary>
	private bool signoExclamacionActivado;

	/// <summary>
	/// AdMob failure handler; it only logs the reason between separator lines.
	/// </summary>
	void FalloAd( string fallo )
	{
	    Debug.Log( "******************************" );
	    Debug.Log( fallo );
	    Debug.Log( "******************************" );
	}
	/// <summary>
	/// The billing and AdMob events are static, so handlers are added here and removed in OnDisable
	/// to stop them calling into this component while it is disabled or gone.
	/// </summary>
	void OnEnable()
	{
		GoogleIABManager.billingSupportedEvent += BillingSupportEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.purchaseSucceededEvent += CompraFinalizadaConExitoAndroid;
		
		Prime31.AdMob.failedToReceiveAdEvent += FalloAd;
	}
	
	void OnDisable()
	{
		// Remove all event handlers
		GoogleIABManager.billingSupportedEvent -= BillingSupportEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.purchaseSucceededEvent -= CompraFinalizadaConExitoAndroid;	
		
		Prime31.AdMob.failedToReceiveAdEvent -= FalloAd;
	}
	// Use this for initialization
	void Start () 
	{
		// A GameObject named ObjDontDestroy with a GeneralVars component must exist when Start
		// runs; everything below reads from it.
		objDontDestroy = GameObject.Find("ObjDontDestroy");
		generalVars = objDontDestroy.GetComponent<GeneralVars>();
		// backgroundGuardado holds a Resources path such as bg3, the same form the thumbnail
		// handler writes.
		background.GetComponent<Renderer>().material.mainTexture = (Texture)Resources.Load(generalVars.backgroundGuardado);
		
		Prime31.PlayGameServices.enableDebugLog( true );
		// If silent sign-in succeeds, the Game Center button shows the leaderboard directly;
		// otherwise that button falls back to interactive authentication.
		Prime31.PlayGameServices.attemptSilentAuthentication();
		
		// Width over height. For example, 1280x800 gives 1.6, which ColocarObjetosPorRatio maps to
		// a 115 unit shift.
		float ratioScreen = (float)Screen.width / Screen.height;
		ColocarObjetosPorRatio(ratioScreen);
		
		// Missing keys read as 0, so a first run shows 0 for both scores. CargarFondos compares
		// prices to this total, so it must be loaded first.
		generalVars.puntuacionTotal = PlayerPrefs.GetInt("PuntuacionTotal",0);
		generalVars.puntuacionRecord = PlayerPrefs.GetInt("PuntuacionRecord",0);
		txtPuntuacionTotal.text = generalVars.puntuacionTotal.ToString();
		txtPuntuacionTotal.Commit();
		txtRecord.text = generalVars.puntuacionRecord.ToString();
		txtRecord.Commit();
		
		// The checkmarks start visible in the scene and are hidden to match saved off states;
		// music is also stopped here if it is off.
		if(!generalVars.sonidoOn)
			check.SetActive(false);
		if(!generalVars.musicaOn)
		{
			checkNotaMusical.SetActive(false);
			generalVars.PararMusica();
		}
		// Allocated before CargarFondos, which fills each slot.
		bgPeque = new BgPeques[cuantosFondos];
		CargarFondos();
		
		//ASI SALEN LOS BANNERS
		if(!generalVars.premiumOn)
		{
			// Only non-premium players get a smart banner at bottom centre; adMobMostrado tracks
			// it for later removal.
			Debug.Log("CREANDO BANER ++++++++++++++++++++++++++++++++++++++++");
			Prime31.AdMob.createBanner("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX","ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX", Prime31.AdMobBanner.SmartBanner, Prime31.AdMobLocation.BottomCenter);
			adMobMostrado = true;
		}

	}
	
	// Update is called once per frame
	void Update () 
	{
		// The Android back button also arrives as Escape, so it quits from the menu.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();            
		}
		
		if(Input.GetMouseButtonDown(0)) //Si pulsas sobre la pantalla del móvil, hemos pulsado sobre un objeto
		{
			
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);    
			// Clicks that hit nothing within 10000 units are ignored.
			if(Physics.Raycast(ray,out hit,10000f))   
			{
				// The opening buttons only respond while no panel is out.
				if(!menuSacado)
				{
					if (hit.collider.tag == "Tag_BotonPlay")
					{
						if(generalVars.sonidoOn)
							sonidoClick.Play();
						StartCoroutine(BotonPlayPulsado());		
					}
					if (hit.collider.tag == "Tag_BotonOptions")
					{
						if(generalVars.sonidoOn)
							sonidoClick.Play();
						menuSacado = true;
						StartCoroutine(PonerFondoNegro());
						// Options and Customize share the cartel panel. The one not wanted is
						// unparented so it stays put while cartel slides to y 0, and the closing
						// coroutines reparent it.
						cartelCustomize.transform.parent = null;
						iTween.MoveTo(cartel,iTween.Hash ("y",0,"time",0.5f,"easetype",iTween.EaseType.easeInOutCubic));
					}
					if (hit.collider.tag == "Tag_BotonGameCenter")
					{
						if(generalVars.sonidoOn)
							sonidoClick.Play();
						if(Prime31.PlayGameServices.isSignedIn())
						{
							Prime31.PlayGameServices.showLeaderboard("LEADERBOARD_ID");
						}
						else
						{
							Prime31.PlayGameServices.authenticate();
						}
					}
					if (hit.collider.tag == "Tag_BotonCustomize")
					{
						if(generalVars.sonidoOn)
							sonidoClick.Play();
						menuSacado = true;
						StartCoroutine(PonerFondoNegro());
						cartelOpciones.transform.parent = null;						
						iTween.MoveTo(cartel,iTween.Hash ("y",0,"time",0.5f,"easetype",iTween.EaseType.easeInOutCubic));
						
						// On the first open of Customize after new backgrounds became affordable:
						// stop the blink, park the sign off screen, and save Fondos with the third
						// field set to 1 for every affordable background, so CargarFondos won't
						// start the blink on later loads. For example, with a total of 1500 the
						// entry 1000-0-0 is saved as 1000-0-1.
						if(signoExclamacionActivado)
						{
							// This works because ParpadearSignoExclamacion is only ever started by
							// name, and stopping by name ends the running instance.
							StopCoroutine("ParpadearSignoExclamacion");
							signoExclamacion.transform.position = new Vector3(4000f,4000f,-2f);
							
							string guardarFondos = string.Empty;
							
							for(int i=0;i<cuantosFondos;i++)
							{
								guardarFondos += bgPeque[i].precio.ToString();
								guardarFondos += "-";
								if(bgPeque[i].seleccionada)
									guardarFondos += 1;
								else
									guardarFondos += 0;
								guardarFondos += "-";
								if(bgPeque[i].precio <= generalVars.puntuacionTotal)
									guardarFondos += 1;
								else
									guardarFondos += 0;
								if(i<(cuantosFondos-1))
								{
									guardarFondos += ",";	
								}	
							}
							PlayerPrefs.SetString("Fondos",guardarFondos);
						}
					}
					if (hit.collider.tag == "Tag_BotonSocial")
					{
						if(generalVars.sonidoOn)
							sonidoClick.Play();
						menuSacado = true;
						StartCoroutine(PonerFondoNegro());
						iTween.MoveTo(cartelSocial,iTween.Hash ("y",0,"time",0.5f,"easetype",iTween.EaseType.easeInOutCubic));
					}
				}
				// The tags from here on are handled even while a panel is out.
				if (hit.collider.tag == "Tag_BotonTutorial")
				{
					if(generalVars.sonidoOn)
						sonidoClick.Play();
					// The banner only exists when the player is not premium.
					if(!generalVars.premiumOn)
					{
						Prime31.AdMob.destroyBanner();
						adMobMostrado = false;				
					}
					Application.LoadLevel("Tutorial");
				}
				if (hit.collider.tag == "Tag_BotonResetScore")
				{
					if(generalVars.sonidoOn)
						sonidoClick.Play();
					StartCoroutine(BotonResetScorePulsado());
				}
				if (hit.collider.tag == "Tag_BotonYes")
				{
					if(generalVars.sonidoOn)
						sonidoClick.Play();
					StartCoroutine(BotonCerrarResetScorePulsado(true));
				}
				if (hit.collider.tag == "Tag_BotonNo")
				{
					if(generalVars.sonidoOn)
						sonidoClick.Play();
					StartCoroutine(BotonCerrarResetScorePulsado(false));
				}
				if (hit.collider.tag == "Tag_BotonCerrar")
				{
					if(generalVars.sonidoOn)
						sonidoClick.Play();
					// Persist only the settings and background choice that changed, then slide the
					// panel away.
					if(algunCambioSonido)
					{
						algunCambioSonido = false;
						if(generalVars.sonidoOn)
						{
							PlayerPrefs.SetInt("Sonido",1);
						}
						else
						{
							PlayerPrefs.SetInt("Sonido",0);
						}
					}
					if(algunCambioMusica)
					{
						algunCambioMusica = false;
						if(generalVars.musicaOn)
						{
							PlayerPrefs.SetInt("Musica",1);
						}
						else
						{
							PlayerPrefs.SetInt("Musica",0);
						}
					}
					
					if(algunFondoCambiado)
					{
						//Guardar el fondo elegido
						PlayerPrefs.SetString("Background",generalVars.backgroundGuardado);
						
						//Guardar los fondos pequeños
						string guardarFondos = string.Empty;
						
						// Same price-selected-flag encoding as the Customize handler, rebuilt from
						// the current bgPeque entries.
						for(int i=0;i<cuantosFondos;i++)
						{
							guardarFondos += bgPeque[i].precio.ToString();
							guardarFondos += "-";
							if(bgPeque[i].seleccionada)
								guardarFondos += 1;
							else
								guardarFondos += 0;
							guardarFondos += "-";
							if(bgPeque[i].precio <= generalVars.puntuacionTotal)
								guardarFondos += 1;
							else
								guardarFondos += 0;
							if(i<(cuantosFondos-1))
							{
								guardarFondos += ",";	
							}	
						}
						PlayerPrefs.SetString("Fondos",guardarFondos);
					}
					StartCoroutine(BotonCerrarPulsado());
				}
				if (hit.collider.tag == "Tag_BotonTutorial")
				{
					if(generalVars.sonidoOn)
						sonidoClick.Play();
				}
				if (hit.collider.tag == "Tag_CheckSonido")
				{
					// Turning sound off is silent. Turning it on plays the click without checking
					// the flag, since sonidoOn is still false at that point.
					if(generalVars.sonidoOn)
					{
						check.SetActive(false);
						generalVars.sonidoOn = false;
					}
					else
					{
						sonidoClick.Play();
						check.SetActive(true);
						generalVars.sonidoOn = true;
					}
					algunCambioSonido = true;
				}
				if (hit.collider.tag == "Tag_CheckMusica")
				{
					// GeneralVars starts or stops the music; the checkmark follows musicaOn.
					if(generalVars.musicaOn)
					{
						checkNotaMusical.SetActive(false);
						generalVars.musicaOn = false;
						generalVars.PararMusica();
					}
					else
					{
						if(generalVars.sonidoOn)
							sonidoClick.Play();
						checkNotaMusical.SetActive(true);
						generalVars.musicaOn = true;
						generalVars.ActivarMusica();
					}
					algunCambioMusica = true;
				}
				if (hit.collider.tag == "Tag_BotonCredits")
				{
					if(generalVars.sonidoOn)
						sonidoClick.Play();
					StartCoroutine(BotonCreditPulsado());
				}
				if (hit.collider.tag == "Tag_BotonCerrarCredits")
				{
					if(generalVars.sonidoOn)
						sonidoClick.Play();
					StartCoroutine(BotonCerrarCreditsPulsado());
				}
				if (hit.collider.tag == "Tag_BotonCerrarSocial")
				{
					if(generalVars.sonidoOn)
						sonidoClick.Play();
					StartCoroutine(BotonCerrarSocialPulsado());
				}
				if (hit.collider.tag == "Tag_BgPeque")
				{
					// Looks up the thumbnail entry for the clicked graphic; clicks on locked
					// backgrounds are ignored.
					BgPeques fondoPequeEncontrado = ComprobarFondoPequeIgual(hit.collider.gameObject);
					if(fondoPequeEncontrado.desbloqueado)
					{
						if(generalVars.sonidoOn)
							sonidoClick.Play();						
						// For example, thumbnail numero 4 loads Resources bg4 and stores bg4 to be
						// saved on close.
						background.GetComponent<Renderer>().material.mainTexture = (Texture)Resources.Load("bg" + fondoPequeEncontrado.numero.ToString());
						generalVars.backgroundGuardado = "bg" + fondoPequeEncontrado.numero.ToString();
						algunFondoCambiado = true;
						
						// Only one entry may be selected, because the saved string marks the
						// chosen one with a 1 in its middle field. fondoPequeEncontrado is the
						// array's own entry, so setting it updates bgPeque.
						for(int i=0;i<cuantosFondos;i++)
						{
							bgPeque[i].seleccionada = false;
						}
						fondoPequeEncontrado.seleccionada = true;
						// The checkmark sits 41 right, 26 down and 0.5 nearer the camera than the
						// thumbnail, the same offset used in CargarFondos and in the reset.
						bgCheck.transform.position = new Vector3(fondoPequeEncontrado.grafico.transform.position.x + 41f,fondoPequeEncontrado.grafico.transform.position.y - 26f,fondoPequeEncontrado.grafico.transform.position.z - 0.5f); 
					}
				}
				if (hit.collider.tag == "Tag_BotonTwitter")
				{
					if(generalVars.sonidoOn)
						sonidoClick.Play();
				}
				if (hit.collider.tag == "Tag_BotonMail")
				{
					if(generalVars.sonidoOn)
						sonidoClick.Play();
					Prime31.EtceteraAndroid.showEmailComposer("help@examplegames.example","Problems, suggestions, other issues","Hi ExampleGames, ",false);
				}
				if (hit.collider.tag == "Tag_BotonWWW")
				{
					if(generalVars.sonidoOn)
						sonidoClick.Play();
					Prime31.EtceteraAndroid.showWebView("http://examplegames.example/");
				}	
				if (hit.collider.tag == "Tag_BotonPremium")
				{
					if(generalVars.sonidoOn)
						sonidoClick.Play();
					StartCoroutine(BotonPremiumPulsado());
				}			
				if (hit.collider.tag == "Tag_BotonComprar")
				{
					if(generalVars.sonidoOn)
						sonidoClick.Play();
					// Purchases start only after BillingSupportEvent has reported billing support;
					// the result arrives through purchaseSucceededEvent.
					if(generalVars.poderComprarAndroid)
					{
						GoogleIAB.purchaseProduct("11premium");
					}
				}
				if (hit.collider.tag == "Tag_BotonRestaurarCompra")
				{
					if(generalVars.sonidoOn)
						sonidoClick.Play();
				}				
				if (hit.collider.tag == "Tag_BotonCancelarCompra")
				{
					if(generalVars.sonidoOn)
						sonidoClick.Play();
					StartCoroutine(BotonCancelarPremiumPulsado());
				}
				if (hit.collider.tag == "Tag_BotonCerrarCompraFinalizada")
				{
					if(generalVars.sonidoOn)
						sonidoClick.Play();
					StartCoroutine(QuitarCartelCompraFinalizada());
				}
			}
		}	
	}
	
	/// <summary>
	/// Billing is available: allow purchases and query the ownership and price of the premium
	/// product. The answer arrives in queryInventorySucceededEvent.
	/// </summary>
	void BillingSupportEvent()
	{
		generalVars.poderComprarAndroid = true;		
		string[] productosNoConsumibles = {"11premium"};
		GoogleIAB.queryInventory(productosNoConsumibles);
	}
	
	void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		// Owning the premium product turns premium on, saves it and removes the banner; the
		// premiumOn check keeps this from repeating.
		foreach (var purchase in purchases)
		{
			if(purchase.productId == "11premium" && !generalVars.premiumOn)
			{
				PlayerPrefs.SetInt("Premium",1);
				generalVars.premiumOn = true;
				Prime31.AdMob.destroyBanner();
				adMobMostrado = false;
			}
		}
		
		// Shows the store price of the premium product, or --- when the store returned no product
		// details.
		if(skus.Count > 0)
		{
			for(int i=0;i<skus.Count;i++)
			{
				switch(skus[i].productId)
				{
					case "11premium":
						txtPrecioPremium.text = skus[i].price;
						txtPrecioPremium.Commit();
						break;	
				}
			}
		}
		else
		{
			txtPrecioPremium.text = "---";
			txtPrecioPremium.Commit();
		}
	}
	
	/// <summary>
	/// Called on a successful purchase; unknown product ids are ignored. Premium is saved, the
	/// banner removed and the confirmation panel slid in.
	/// </summary>
	void CompraFinalizadaConExitoAndroid(GooglePurchase purchase)
	{
		switch(purchase.productId)
		{
			case "11premium":
			{
				PlayerPrefs.SetInt("Premium",1);
				generalVars.premiumOn = true;
				Prime31.AdMob.destroyBanner();
				adMobMostrado = false;
				txtMensajeCompraFinalizada.text = "YOU NOW HAVE THE\nPREMIUM VERSION";
				txtMensajeCompraFinalizada.Commit();
				StartCoroutine(SacarCartelCompraFinalizada());
				break;
			}
		}
	}
	
	/// <summary>
	/// The panel transitions share this timing: wait 0.1 s, run 0.5 s tweens, wait 0.55 s so they
	/// have finished, then park the outgoing panel at y 4000 so its next entry slides down from
	/// above.
	/// </summary>
	IEnumerator SacarCartelCompraFinalizada()
	{
		yield return new WaitForSeconds(0.1f);
		iTween.MoveTo(cartelPremium,iTween.Hash ("y",-4000,"time",0.5f,"easetype",iTween.EaseType.easeInOutCubic));
		iTween.MoveTo(cartelCompraFinalizada,iTween.Hash ("y",0,"time",0.5f,"easetype",iTween.EaseType.easeInOutCubic));
		yield return new WaitForSeconds(0.55f); 
		cartelPremium.transform.position = new Vector3(0f,4000f,-30f);		
	}
	
	/// <summary>
	/// Closes the confirmation, fades the dim layer and releases menuSacado.
	/// </summary>
	IEnumerator QuitarCartelCompraFinalizada()
	{
		yield return new WaitForSeconds(0.1f);
		StartCoroutine(QuitarFondoNegro());
		iTween.MoveTo(cartelCompraFinalizada,iTween.Hash ("y",-4000,"time",0.5f,"easetype",iTween.EaseType.easeInOutCubic));
		yield return new WaitForSeconds(0.55f); 
		cartelCompraFinalizada.transform.position = new Vector3(0f,4000f,-30f);	
		menuSacado = false;
	}
	
	/// <summary>
	/// Adjusts the layout for the screen shape; called once from Start.
	/// </summary>
	void ColocarObjetosPorRatio(float ratioScreen)
	{
		// With premium, and so no banner from Start, both button groups are moved down 40 units.
		if(generalVars.premiumOn) //en este if solo entra cuando has conseguido premium ya sea comprandolo o metiéndote el trampas
		{
			//Ponemos los botones mas arriba si estan los adMob ya que de lo contrario estarán pegados a la parte de abajo
			botonesIzquierda.transform.position = new Vector3(botonesIzquierda.transform.position.x,botonesIzquierda.transform.position.y - 40f,botonesIzquierda.transform.position.z);
			botonesDerecha.transform.position = new Vector3(botonesDerecha.transform.position.x,botonesDerecha.transform.position.y - 40f,botonesDerecha.transform.position.z);
		}
		// The black side bars are pushed outward on wider screens: by 60 units each near 3:2, 115
		// near 5:3 and 150 near 16:9. Ratios outside these ranges, such as 4:3 at 1.33, leave them
		// in place.
		if(ratioScreen>=1.4f && ratioScreen <= 1.599f) //1.5f
		{
			parteIzquierda.transform.position = new Vector3(parteIzquierda.transform.position.x - 60f,parteIzquierda.transform.position.y,parteIzquierda.transform.position.z);	
			parteDerecha.transform.position = new Vector3(parteDerecha.transform.position.x + 60f,parteDerecha.transform.position.y,parteDerecha.transform.position.z);				
		}
		if(ratioScreen>=1.6f && ratioScreen <= 1.699f) //1.666666f
		{
			parteIzquierda.transform.position = new Vector3(parteIzquierda.transform.position.x - 115f,parteIzquierda.transform.position.y,parteIzquierda.transform.position.z);	
			parteDerecha.transform.position = new Vector3(parteDerecha.transform.position.x + 115f,parteDerecha.transform.position.y,parteDerecha.transform.position.z);											
		}
		if(ratioScreen>=1.7f && ratioScreen <= 1.8f) //1.77777f
		{			
			parteIzquierda.transform.position = new Vector3(parteIzquierda.transform.position.x - 150f,parteIzquierda.transform.position.y,parteIzquierda.transform.position.z);	
			parteDerecha.transform.position = new Vector3(parteDerecha.transform.position.x + 150f,parteDerecha.transform.position.y,parteDerecha.transform.position.z);							
		}		
	}
	
	/// <summary>
	/// After 2 s, creates the banner again if adMobMostrado says one should be showing.
	/// </summary>
	IEnumerator ComprobarPublicidadCargada()
	{
		yield return new WaitForSeconds(2f);
		if(adMobMostrado)
		{
			Debug.Log("CREANDO BANER ++++++++++++++++++++++++++++++++++++++++");
			Prime31.AdMob.createBanner("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX","ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX", Prime31.AdMobBanner.SmartBanner, Prime31.AdMobLocation.BottomCenter);
		}
	}
	
	/// <summary>
	/// Parses the Fondos string into bgPeque, one comma-separated entry per background in the form
	/// price-selected-flag. The default makes background 0 free, selected and flagged, with prices
	/// rising from 1000 to 500000.
	/// </summary>
	void CargarFondos()
	{
		//Precio-Seleccionado-Comprado,..
		string strBgs = PlayerPrefs.GetString("Fondos","0-1-1,1000-0-0,5000-0-0,10000-0-0,25000-0-0,50000-0-0,100000-0-0,250000-0-0,500000-0-0");
		
		string[] trozos = strBgs.Split(new char[] { ',' });
		
		for(int i = 0;i < cuantosFondos;i++)
		{
			bgPeque[i] = new BgPeques();
			bgPeque[i].numero = i;
			// Each entry needs three dash-separated fields, and the string needs at least
			// cuantosFondos entries, or the indexing and int.Parse throw.
			string[] datosFondos = trozos[i].Split(new char[] { '-' });
			bgPeque[i].grafico = bgGraficos[i];
			bgPeque[i].precio = int.Parse(datosFondos[0]);
			
			if(datosFondos[1]=="0")
				bgPeque[i].seleccionada = false;
			else
			{
				// The selection checkmark moves to the entry marked 1.
				bgPeque[i].seleccionada = true;
				bgCheck.transform.position = new Vector3(bgPeque[i].grafico.transform.position.x + 41f,bgPeque[i].grafico.transform.position.y - 26f,bgPeque[i].grafico.transform.position.z - 0.5f); 
			}
			// A background unlocks when its price is at most the total score. For example, a total
			// of 6000 unlocks the prices 0, 1000 and 5000.
			if(bgPeque[i].precio <= generalVars.puntuacionTotal)
			{
				bgPeque[i].desbloqueado = true;
				bgDesbloq[i].SetActive(false);
				// Unlocked with the third field still 0 means not yet seen in Customize, so the
				// exclamation sign starts blinking. It is started by name so it can be stopped by
				// name.
				if(datosFondos[2]=="0")
				{
					StartCoroutine("ParpadearSignoExclamacion");
					signoExclamacionActivado = true;
				}
			}	
			else
			{
				bgPeque[i].desbloqueado = false;
				bgDesbloq[i].SetActive(true);
			}
		}
	}
	/// <summary>
	/// Shows the sign beside the Customize button for 1 s, hides it off screen for 0.5 s, then
	/// starts itself again by name, looping until stopped by name.
	/// </summary>
	IEnumerator ParpadearSignoExclamacion()
	{
		signoExclamacion.transform.position = new Vector3(botonCustomize.transform.position.x - 70f,botonCustomize.transform.position.y + 50f,botonCustomize.transform.position.z - 2f);
		yield return new WaitForSeconds(1f);
		signoExclamacion.transform.position = new Vector3(4000f,4000f,-2f);
		yield return new WaitForSeconds(0.5f);		
		StartCoroutine("ParpadearSignoExclamacion");		
	}
	/// <summary>
	/// Linear search by thumbnail GameObject; returns null when no entry uses obj.
	/// </summary>
	BgPeques ComprobarFondoPequeIgual(GameObject obj)
	{
		for(int i=0;i<cuantosFondos;i++)
		{
			if(bgPeque[i].grafico == obj)
			{
				return bgPeque[i];
			}
		}
		return null;
	}
	/// <summary>
	/// Swaps the options panel for the reset confirmation. After cartel is parked, both sub-panels
	/// are parented back under it.
	/// </summary>
	IEnumerator BotonResetScorePulsado()
	{
		yield return new WaitForSeconds(0.1f);
		iTween.MoveTo(cartel,iTween.Hash ("y",-4000,"time",0.5f,"easetype",iTween.EaseType.easeInOutCubic));
		iTween.MoveTo(cartelAreYouSure,iTween.Hash ("y",0,"time",0.5f,"easetype",iTween.EaseType.easeInOutCubic));
		yield return new WaitForSeconds(0.55f); 
		cartel.transform.position = new Vector3(0f,4000f,-30f);
		cartelOpciones.transform.parent = cartel.transform;
		cartelCustomize.transform.parent = cartel.transform;
	}
	/// <summary>
	/// Closes the confirmation. On yes, it zeroes both scores, restores the default Fondos string
	/// and the bg0 background, and reloads the thumbnails.
	/// </summary>
	IEnumerator BotonCerrarResetScorePulsado(bool yes)
	{
		yield return new WaitForSeconds(0.1f);
		StartCoroutine(QuitarFondoNegro());
		iTween.MoveTo(cartelAreYouSure,iTween.Hash ("y",-4000,"time",0.5f,"easetype",iTween.EaseType.easeInOutCubic));
		yield return new WaitForSeconds(0.55f); 
		cartelAreYouSure.transform.position = new Vector3(0f,4000f,-30f);
		menuSacado = false;
		
		if(yes)
		{
			generalVars.puntuacionTotal = 0;
			generalVars.puntuacionRecord = 0;
			txtPuntuacionTotal.text = generalVars.puntuacionTotal.ToString();
			txtPuntuacionTotal.Commit();
			txtRecord.text = generalVars.puntuacionRecord.ToString();
			txtRecord.Commit();
			PlayerPrefs.SetInt("PuntuacionTotal",0);
			PlayerPrefs.SetInt("PuntuacionRecord",0);	
			PlayerPrefs.SetString("Fondos","0-1-1,1000-0-0,5000-0-0,10000-0-0,25000-0-0,50000-0-0,100000-0-0,250000-0-0,500000-0-0");
			
			for(int i=0;i<cuantosFondos;i++)
			{
				bgPeque[i].seleccionada = false;
			}
			PlayerPrefs.SetString("Background","bg0");
			generalVars.backgroundGuardado = "bg0";
			background.GetComponent<Renderer>().material.mainTexture = (Texture)Resources.Load(generalVars.backgroundGuardado);
			bgPeque[0].seleccionada = true;
			bgCheck.transform.position = new Vector3(bgPeque[0].grafico.transform.position.x + 41f,bgPeque[0].grafico.transform.position.y - 26f,bgPeque[0].grafico.transform.position.z - 0.5f); 					
			
			// Rebuilds bgPeque from the default string; with a total of 0, only the free
			// background stays unlocked.
			CargarFondos();
		}
	}
	/// <summary>
	/// Same transition as BotonResetScorePulsado, but to the premium panel.
	/// </summary>
	IEnumerator BotonPremiumPulsado()
	{
		yield return new WaitForSeconds(0.1f);
		iTween.MoveTo(cartel,iTween.Hash ("y",-4000,"time",0.5f,"easetype",iTween.EaseType.easeInOutCubic));
		iTween.MoveTo(cartelPremium,iTween.Hash ("y",0,"time",0.5f,"easetype",iTween.EaseType.easeInOutCubic));
		yield return new WaitForSeconds(0.55f); 
		cartel.transform.position = new Vector3(0f,4000f,-30f);
		cartelOpciones.transform.parent = cartel.transform;
		cartelCustomize.transform.parent = cartel.transform;
	}	
	IEnumerator BotonCancelarPremiumPulsado()
	{
		yield return new WaitForSeconds(0.1f);
		StartCoroutine(QuitarFondoNegro());
		iTween.MoveTo(cartelPremium,iTween.Hash ("y",-4000,"time",0.5f,"easetype",iTween.EaseType.easeInOutCubic));
		yield return new WaitForSeconds(0.55f); 
		cartelPremium.transform.position = new Vector3(0f,4000f,-30f);
		menuSacado = false;
	}
	/// <summary>
	/// Same transition as BotonResetScorePulsado, but to the credits panel.
	/// </summary>
	IEnumerator BotonCreditPulsado()
	{
		yield return new WaitForSeconds(0.1f);
		iTween.MoveTo(cartel,iTween.Hash ("y",-4000,"time",0.5f,"easetype",iTween.EaseType.easeInOutCubic));
		iTween.MoveTo(cartelCredits,iTween.Hash ("y",0,"time",0.5f,"easetype",iTween.EaseType.easeInOutCubic));
		yield return new WaitForSeconds(0.55f); 
		cartel.transform.position = new Vector3(0f,4000f,-30f);
		cartelOpciones.transform.parent = cartel.transform;
		cartelCustomize.transform.parent = cartel.transform;
	}
	IEnumerator BotonCerrarCreditsPulsado()
	{
		yield return new WaitForSeconds(0.1f);
		StartCoroutine(QuitarFondoNegro());
		iTween.MoveTo(cartelCredits,iTween.Hash ("y",-4000,"time",0.5f,"easetype",iTween.EaseType.easeInOutCubic));
		yield return new WaitForSeconds(0.55f); 
		cartelCredits.transform.position = new Vector3(0f,4000f,-30f);
		menuSacado = false;		
	}
	IEnumerator BotonCerrarSocialPulsado()
	{
		yield return new WaitForSeconds(0.1f);
		StartCoroutine(QuitarFondoNegro());
		iTween.MoveTo(cartelSocial,iTween.Hash ("y",-4000,"time",0.5f,"easetype",iTween.EaseType.easeInOutCubic));
		yield return new WaitForSeconds(0.55f); 
		cartelSocial.transform.position = new Vector3(0f,4000f,-30f);
		menuSacado = false;		
	}	
	/// <summary>
	/// Unlike the other closes, cartel itself slides out; once it is parked, both sub-panels are
	/// reparented for the next open.
	/// </summary>
	IEnumerator BotonCerrarPulsado()
	{
		yield return new WaitForSeconds(0.1f);
		StartCoroutine(QuitarFondoNegro());
		iTween.MoveTo(cartel,iTween.Hash ("y",-4000,"time",0.5f,"easetype",iTween.EaseType.easeInOutCubic));
		yield return new WaitForSeconds(0.55f); 
		menuSacado = false;		
		cartel.transform.position = new Vector3(0f,4000f,-30f);
		cartelOpciones.transform.parent = cartel.transform;
		cartelCustomize.transform.parent = cartel.transform;
	}
	/// <summary>
	/// The banner is removed before the scene change; after a 0.2 s pause, Game loads.
	/// </summary>
	IEnumerator BotonPlayPulsado()
	{
		if(!generalVars.premiumOn)
		{
			Prime31.AdMob.destroyBanner();
		}
		yield return new WaitForSeconds(0.2f);
		Application.LoadLevel("Game");
	}
	/// <summary>
	/// Raises the overlay alpha with elapsed time toward 0.8 over about 0.8 s, then pins it at
	/// exactly 0.8, since the last frame may overshoot or fall short.
	/// </summary>
	IEnumerator PonerFondoNegro()
	{		
		float tiempo = 0f;
		while(tiempo < 0.8f)
		{
			fondoNegro.color = new Color(1f,1f,1f,tiempo); 
			tiempo += Time.deltaTime;
			yield return null;	
		}
		fondoNegro.color = new Color(1f,1f,1f,0.8f);	
	}
	/// <summary>
	/// Reverse of PonerFondoNegro: starts from 0.8 and ends at exactly 0.
	/// </summary>
	IEnumerator QuitarFondoNegro()
	{		
		float tiempo = 0.8f;
		fondoNegro.color = new Color(1f,1f,1f,0.8f);	
		while(tiempo > 0f)
		{
			fondoNegro.color = new Color(1f,1f,1f,tiempo); 
			tiempo -= Time.deltaTime;
			yield return null;	
		}
		fondoNegro.color = new Color(1f,1f,1f,0f);	
	}	
}

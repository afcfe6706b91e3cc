/*
 * Runs one round of the card table. Empezar builds a 52-card set, copies and shuffles it, deals 22
 * cards to table slots plus one wild card, and resets a 99-second countdown. Update drives the
 * countdown only while tiempoPausado is false, which PonerTiempoEnMarcha toggles; resuming
 * recomputes the end time from the last shown second. At six seconds left the clock pulses and a
 * tick sound plays once; at zero the alarm plays and HasPerdido is sent to this GameObject. Sound
 * settings come from the persistent GeneralVars found by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadLevel : MonoBehaviour 
{
    #region Publicas
    public Carta[] carta;
    public GameObject graficoCartaCorazonRojo;
    public GameObject graficoCartaPicaNegro;
    public GameObject graficoCartaRomboRojo;
    public GameObject graficoCartaTrebolNegro;
    public GameObject padreCartas;
    /// <summary>
    /// Needs at least 22 entries: the deal puts card a at posiciones[a].
    /// </summary>
    public Transform[] posiciones;
    public Transform posicionComodin;
    public Transform posicionReverso;
    public List<Carta> listaTodasCartas = new List<Carta>();
    public List<Carta> listaBaraja = new List<Carta>();
    public List<Carta> listaCartasMesa = new List<Carta>();
    /// <summary>
    /// One entry per table slot; Repartir allocates 22 and sets each dealt slot to false.
    /// </summary>
    public bool[] libre;
    public bool libreComodin;
    public tk2dTextMesh txtTiempo;
    /// <summary>
    /// Starts true, so the countdown does not run until PonerTiempoEnMarcha(true) is called.
    /// </summary>
    public bool tiempoPausado = true;
    public float tiempoTotal;
    public int tiempoRestante;
    /// <summary>
    /// The last displayed second; used to skip repeated text updates and as the point a resume
    /// continues from.
    /// </summary>
    public int tiempoAuxiliar;
    public Carta cartaComodin;
    public GameObject parteDerecha;
    public GameObject parteIzquierda;
    public AudioSource sndReloj05Segs;
    public AudioSource sndAlarma;
    public GameObject reloj;
    #endregion
    #region Privadas
    private GameObject objDontDestroy;
    private GeneralVars generalVars;
    private bool animacionRelojPuesta;
    #endregion
    
    void Awake()
    {
        // The settings object is found by name each time this scene loads; generalVars is read in
        // Update for the sound flag.
        objDontDestroy = GameObject.Find ("ObjDontDestroy");
        generalVars = objDontDestroy.GetComponent<GeneralVars> ();
    }
            
    void Start()
    {
        // Guardamos la proporcion de la camara de visualizacion
        float ratioScreen = (float)Screen.width / Screen.height;
        // Colocamos los objetos del juego segun la proporcion
        ColocarObjetosPorRatio (ratioScreen);
    }
    
    void Update()
    {
        if (!tiempoPausado)
        {
            // Both sides are truncated to whole seconds before subtracting: tiempoTotal 150.7 and
            // Time.time 100.2 give 150 - 100 = 50.
            tiempoRestante = (int)tiempoTotal - (int)Time.time;
    
            // The text is rebuilt only when the whole-second value changes, not every frame.
            if (tiempoAuxiliar != tiempoRestante)
            {
                txtTiempo.text = tiempoRestante.ToString ();
                // tk2d text meshes rebuild their geometry only on Commit, so each text change is
                // followed by it.
                txtTiempo.Commit ();
                tiempoAuxiliar = tiempoRestante;
            }
            
            // Animacion del reloj cuando quedan 5 segundos
            if (tiempoRestante == 6 && !animacionRelojPuesta)
            {
                // tiempoRestante stays 6 for many frames, and this flag makes the branch run once;
                // nothing here sets it back to false.
                animacionRelojPuesta = true;
                
                // Sounds play only when the persistent settings have sound on.
                if (generalVars.sonidoOn)
                    sndReloj05Segs.Play ();
              
                AnimacionReloj ();
            }
         
            // Setting tiempoPausado stops Update from counting after the first frame at or below
            // zero, so HasPerdido is sent once.
            if (tiempoRestante <= 0)
            {
                txtTiempo.text = "0";
                txtTiempo.Commit ();
                tiempoPausado = true;
                
                if (generalVars.sonidoOn)
                    sndAlarma.Play ();
                
                // SendMessage calls HasPerdido on every component of this GameObject that defines
                // it.
                SendMessage ("HasPerdido");
            }
        }
    }
    
    void AnimacionReloj()
    {
        // Seven grow-and-shrink cycles of 0.5 s each way are queued with delays 0, 0.5, 1.0 and so
        // on up to 6.5 s. The clock therefore pulses between scale 1 and 1.15 for seven seconds.
        float delay = 0;
        
        for (int a = 0; a < 7; a++)
        {
            iTween.ScaleTo(reloj, iTween.Hash("x", 1.15f, "y", 1.15f, "time", 0.5f, "delay", delay, "easetype", iTween.EaseType.easeInOutCubic));
            delay += 0.5f;
            iTween.ScaleTo(reloj, iTween.Hash("x", 1, "y", 1, "time", 0.5f, "delay", delay, "easetype", iTween.EaseType.easeInOutCubic));
            delay += 0.5f;
        }
    }
    
    void ColocarObjetosPorRatio(float ratioScreen)
    {
        // Wider screens push the two halves further apart. At 3:2 (1.5) each side moves 60 units,
        // at 16:10 (1.6) 115, and at 16:9 (about 1.78) 150. At 4:3 (1.33) or above 1.8 they stay
        // in place. The offsets are added to the current positions.
        if (ratioScreen >= 1.4f && ratioScreen <= 1.599f)
        {
            parteIzquierda.transform.position = new Vector3 (parteIzquierda.transform.position.x - 60, parteIzquierda.transform.position.y, parteIzquierda.transform.position.z);
            parteDerecha.transform.position = new Vector3 (parteDerecha.transform.position.x + 60, parteDerecha.transform.position.y, parteDerecha.transform.position.z);
        }
        if (ratioScreen >= 1.6f && ratioScreen <= 1.699f)
        {
            parteIzquierda.transform.position = new Vector3 (parteIzquierda.transform.position.x - 115, parteIzquierda.transform.position.y, parteIzquierda.transform.position.z);
            parteDerecha.transform.position = new Vector3 (parteDerecha.transform.position.x + 115, parteDerecha.transform.position.y, parteDerecha.transform.position.z);
        }
        if (ratioScreen >= 1.7f && ratioScreen <= 1.8f)
        {
            parteIzquierda.transform.position = new Vector3 (parteIzquierda.transform.position.x - 150, parteIzquierda.transform.position.y, parteIzquierda.transform.position.z);
            parteDerecha.transform.position = new Vector3 (parteDerecha.transform.position.x + 150, parteDerecha.transform.position.y, parteDerecha.transform.position.z);
        }
    }
    
    public void Empezar()
    {
        // CrearCartas fills listaTodasCartas; DesordenarCartas empties the list it receives, so it
        // gets a copy and the full list is kept.
        CrearCartas ();
        listaBaraja = new List<Carta> (listaTodasCartas);
        listaBaraja = DesordenarCartas (listaBaraja);
        StartCoroutine (Repartir ());
        // The timer is reset but not started; tiempoPausado keeps its value until
        // PonerTiempoEnMarcha(true).
        ReiniciarTiempo ();
    }
    
    void ReiniciarTiempo()
    {
        // Puts the end time 99 seconds ahead and shows 99. tiempoAuxiliar is also set so that a
        // later resume starts from 99.
        tiempoTotal = Time.time + 99;
        tiempoAuxiliar = 99;
        txtTiempo.text = "99";
        txtTiempo.Commit ();
    }

    public void PonerTiempoEnMarcha(bool enMarcha)
    {
        if (enMarcha == false)
        {    
            tiempoPausado = true;
        }
        else
        {
            // Resuming rebuilds the end time from the last shown second. Paused at 40 and resumed
            // at Time.time 200 gives tiempoTotal 240, so one second later 39 is shown.
            tiempoTotal = Time.time + tiempoAuxiliar;
            tiempoPausado = false;
        }
    }
    
    IEnumerator Repartir()
    {
        libre = new bool[22];
        
        // Se reparten 22 cartas
        for (int a = 21; a >= 0; a--)
        {
            // Se transporta la carta fuera del alcance de la camara
            listaBaraja [0].grafico.transform.position = new Vector3 (2000f, 2000f, posiciones [a].position.z);
        
            // Each card starts off-camera at its slot's depth and tweens to the slot's x and y
            // over 0.5 s. Slots fill from 21 down to 0, and each takes the top of the shuffled
            // deck.
            iTween.MoveTo (listaBaraja[0].grafico.gameObject, iTween.Hash ("x", posiciones [a].position.x, "y", posiciones [a].position.y,"time", 0.5f, "easetype", iTween.EaseType.easeInOutCubic));		
            // posicion records the slot index; the wild card below uses -1 instead.
            listaBaraja [0].posicion = a;
            listaBaraja [0].esSeleccionable = true;
            listaCartasMesa.Add (listaBaraja [0]);
            listaBaraja.RemoveAt (0);
            libre [a] = false;
            // A 0.06 s pause between cards staggers the animations, so the 22 cards leave the deck
            // over about 1.3 s.
            yield return new WaitForSeconds (0.06f);
        }
        
        // Se transporta la carta fuera del alcance de la camara
        listaBaraja [0].grafico.transform.position = new Vector3 (2000f, 2000f, posicionComodin.position.z);
    
        // The 23rd card goes to the wild-card position and is flagged comodin. The remaining 29
        // shuffled cards stay in listaBaraja.
        iTween.MoveTo (listaBaraja[0].grafico.gameObject, iTween.Hash ("x", posicionComodin.position.x, "y", posicionComodin.position.y,"time", 0.5f, "easetype", iTween.EaseType.easeInOutCubic));		
        listaBaraja [0].posicion = -1;
        listaBaraja [0].esSeleccionable = true;
        listaBaraja [0].comodin = true;
        cartaComodin = listaBaraja [0];
        listaBaraja.RemoveAt (0);
        // false marks the wild-card spot as occupied, like the slot flags in libre.
        libreComodin = false;
    }
    
    void CrearCartas()
    {
        // Builds 52 cards. Indices 0-39 are four suits valued 1 to 10, and 40-51 add values 1, 2
        // and 3 once more for each suit, in the same suit order.
        carta = new Carta[52];
        int num = 1;
        
        // corazones rojos
        for (int a = 0; a < 10; a++)
        {
            // Se le atribuye le numero a la carta
            carta[a] = new Carta (num);
            
            // Se le atribuye un grafico y se instancia fuera del alcance de la camara
            carta[a].grafico = (GameObject)Instantiate (graficoCartaCorazonRojo, new Vector3 (2000, 2000, 0), Quaternion.identity);
            // The tk2dTextMesh children are taken in the order GetComponentsInChildren returns
            // them: the first is the top number and the second the bottom, so each card prefab
            // needs at least two.
            tk2dTextMesh[] txt = carta[a].grafico.GetComponentsInChildren<tk2dTextMesh> ();
            carta[a].txtNumeroArriba = txt[0];
            carta[a].txtNumeroAbajo = txt[1];
            carta[a].scriptSprite = carta[a].grafico.GetComponent<tk2dSprite> ();
            
            // Se escribe el numero correspondiente
            if (num == 1)
            {
                // Value 1 is labelled A; every other value shows its number.
                carta[a].txtNumeroArriba.text = "A";
                carta[a].txtNumeroArriba.Commit();
                    
                carta[a].txtNumeroAbajo.text = "A";
                carta[a].txtNumeroAbajo.Commit();
            }
            else
            { 
                carta[a].txtNumeroArriba.text = num.ToString ();
                carta[a].txtNumeroArriba.Commit();
                    
                carta[a].txtNumeroAbajo.text = num.ToString ();
                carta[a].txtNumeroAbajo.Commit();
            }
        
            // num runs from 1 to 10 across this suit's ten cards and is reset to 1 before the next
            // suit.
            num++;
        }
        
        // picas Negras
        num = 1;
        
        for (int b = 10; b < 20; b++)
        {
            // Se le atribuye le numero a la carta
            carta[b] = new Carta (num);
            
            // Se le atribuye un grafico y se instancia fuera del alcance de la camara
            carta[b].grafico = (GameObject)Instantiate (graficoCartaPicaNegro, new Vector3 (2000, 2000, 0),  Quaternion.identity);
            tk2dTextMesh[] txt = carta[b].grafico.GetComponentsInChildren<tk2dTextMesh> ();
            carta[b].txtNumeroArriba = txt[0];
            carta[b].txtNumeroAbajo = txt[1];
            carta[b].scriptSprite = carta[b].grafico.GetComponent<tk2dSprite> ();
            
            // Se escribe el numero correspondiente
            if (num == 1)
            {
                carta[b].txtNumeroArriba.text = "A";
                carta[b].txtNumeroArriba.Commit();
                
                carta[b].txtNumeroAbajo.text = "A";
                carta[b].txtNumeroAbajo.Commit();
            }
            else
            {                
                carta[b].txtNumeroArriba.text = num.ToString ();
                carta[b].txtNumeroArriba.Commit();
                    
                carta[b].txtNumeroAbajo.text = num.ToString ();
                carta[b].txtNumeroAbajo.Commit();
            }
        
            num++;
        }
        
        // rombos rojos
        num = 1;
        
        for (int c = 20; c < 30; c++)
        {
            // Se le atribuye le numero a la carta
            carta[c] = new Carta (num);
            
            // Se le atribuye un grafico y se instancia fuera del alcance de la camara
            carta[c].grafico = (GameObject)Instantiate (graficoCartaRomboRojo, new Vector3 (2000, 2000, 0),  Quaternion.identity);
            tk2dTextMesh[] txt = carta[c].grafico.GetComponentsInChildren<tk2dTextMesh> ();
            carta[c].txtNumeroArriba = txt[0];
            carta[c].txtNumeroAbajo = txt[1];
            carta[c].scriptSprite = carta[c].grafico.GetComponent<tk2dSprite> ();
            
            // Se escribe el numero correspondiente
            if (num == 1)
            {
                carta[c].txtNumeroArriba.text = "A";
                carta[c].txtNumeroArriba.Commit();
                    
                carta[c].txtNumeroAbajo.text = "A";
                carta[c].txtNumeroAbajo.Commit();
            }
            else
            { 
                carta[c].txtNumeroArriba.text = num.ToString ();
                carta[c].txtNumeroArriba.Commit();
                    
                carta[c].txtNumeroAbajo.text = num.ToString ();
                carta[c].txtNumeroAbajo.Commit();
            }
        
            num++;
        }
        
        // tréboles negros
        num = 1;
        
        for (int d = 30; d < 40; d++)
        {
            // Se le atribuye le numero a la carta
            carta[d] = new Carta (num);
            
            // Se le atribuye un grafico y se instancia fuera del alcance de la camara
            carta[d].grafico = (GameObject)Instantiate (graficoCartaTrebolNegro, new Vector3 (2000, 2000, 0),  Quaternion.identity);
            tk2dTextMesh[] txt = carta[d].grafico.GetComponentsInChildren<tk2dTextMesh> ();
            carta[d].txtNumeroArriba = txt[0];
            carta[d].txtNumeroAbajo = txt[1];
            carta[d].scriptSprite = carta[d].grafico.GetComponent<tk2dSprite> ();
            
            // Se escribe el numero correspondiente
            if (num == 1)
            {
                carta[d].txtNumeroArriba.text = "A";
                carta[d].txtNumeroArriba.Commit();
                    
                carta[d].txtNumeroAbajo.text = "A";
                carta[d].txtNumeroAbajo.Commit();
            }
            else
            { 
                carta[d].txtNumeroArriba.text = num.ToString ();
                carta[d].txtNumeroArriba.Commit();
                    
                carta[d].txtNumeroAbajo.text = num.ToString ();
                carta[d].txtNumeroAbajo.Commit();
            }
        
            num++;
        }
        
        // Cartas (1,1) (1,2) (1,3)
        carta[40] = new Carta (1);
        // These extra cards are created at z 2000 rather than 0; Repartir later sets each dealt
        // card's z from its slot.
        carta[40].grafico = (GameObject)Instantiate (graficoCartaCorazonRojo, new Vector3 (2000, 2000, 2000), Quaternion.identity);
        tk2dTextMesh[] txtx = carta[40].grafico.GetComponentsInChildren<tk2dTextMesh> ();
        carta[40].txtNumeroArriba = txtx[0];
        carta[40].txtNumeroAbajo = txtx[1];
        carta[40].scriptSprite = carta[40].grafico.GetComponent<tk2dSprite> ();
        carta[40].txtNumeroArriba.text = "A";
        carta[40].txtNumeroArriba.Commit();
        carta[40].txtNumeroAbajo.text = "A";
        carta[40].txtNumeroAbajo.Commit();
        
        carta[41] = new Carta (2);
        carta[41].grafico = (GameObject)Instantiate (graficoCartaCorazonRojo, new Vector3 (2000, 2000, 2000), Quaternion.identity);
        txtx = carta[41].grafico.GetComponentsInChildren<tk2dTextMesh> ();
        carta[41].txtNumeroArriba = txtx[0];
        carta[41].txtNumeroAbajo = txtx[1];
        carta[41].scriptSprite = carta[41].grafico.GetComponent<tk2dSprite> ();
        carta[41].txtNumeroArriba.text = "2";
        carta[41].txtNumeroArriba.Commit();
        carta[41].txtNumeroAbajo.text = "2";
        carta[41].txtNumeroAbajo.Commit();
        
        carta[42] = new Carta (3);
        carta[42].grafico = (GameObject)Instantiate (graficoCartaCorazonRojo, new Vector3 (2000, 2000, 2000), Quaternion.identity);
        txtx = carta[42].grafico.GetComponentsInChildren<tk2dTextMesh> ();
        carta[42].txtNumeroArriba = txtx[0];
        carta[42].txtNumeroAbajo = txtx[1];
        carta[42].scriptSprite = carta[42].grafico.GetComponent<tk2dSprite> ();
        carta[42].txtNumeroArriba.text = "3";
        carta[42].txtNumeroArriba.Commit();
        carta[42].txtNumeroAbajo.text = "3";
        carta[42].txtNumeroAbajo.Commit();
        
        // Cartas (2,1) (2,2) (2,3)
        carta[43] = new Carta (1);
        carta[43].grafico = (GameObject)Instantiate (graficoCartaPicaNegro, new Vector3 (2000, 2000, 2000), Quaternion.identity);
        txtx = carta[43].grafico.GetComponentsInChildren<tk2dTextMesh> ();
        carta[43].txtNumeroArriba = txtx[0];
        carta[43].txtNumeroAbajo = txtx[1];
        carta[43].scriptSprite = carta[43].grafico.GetComponent<tk2dSprite> ();
        carta[43].txtNumeroArriba.text = "A";
        carta[43].txtNumeroArriba.Commit();
        carta[43].txtNumeroAbajo.text = "A";
        carta[43].txtNumeroAbajo.Commit();
        
        carta[44] = new Carta (2);
        carta[44].grafico = (GameObject)Instantiate (graficoCartaPicaNegro, new Vector3 (2000, 2000, 2000), Quaternion.identity);
        txtx = carta[44].grafico.GetComponentsInChildren<tk2dTextMesh> ();
        carta[44].txtNumeroArriba = txtx[0];
        carta[44].txtNumeroAbajo = txtx[1];
        carta[44].scriptSprite = carta[44].grafico.GetComponent<tk2dSprite> ();
        carta[44].txtNumeroArriba.text = "2";
        carta[44].txtNumeroArriba.Commit();
        carta[44].txtNumeroAbajo.text = "2";
        carta[44].txtNumeroAbajo.Commit();
        
        carta[45] = new Carta (3);
        carta[45].grafico = (GameObject)Instantiate (graficoCartaPicaNegro, new Vector3 (2000, 2000, 2000), Quaternion.identity);
        txtx = carta[45].grafico.GetComponentsInChildren<tk2dTextMesh> ();
        carta[45].txtNumeroArriba = txtx[0];
        carta[45].txtNumeroAbajo = txtx[1];
        carta[45].scriptSprite = carta[45].grafico.GetComponent<tk2dSprite> ();
        carta[45].txtNumeroArriba.text = "3";
        carta[45].txtNumeroArriba.Commit();
        carta[45].txtNumeroAbajo.text = "3";
        carta[45].txtNumeroAbajo.Commit();
        
        // Cartas (3,1) (3,2) (3,3)
        carta[46] = new Carta (1);
        carta[46].grafico = (GameObject)Instantiate (graficoCartaRomboRojo, new Vector3 (2000, 2000, 2000), Quaternion.identity);
        txtx = carta[46].grafico.GetComponentsInChildren<tk2dTextMesh> ();
        carta[46].txtNumeroArriba = txtx[0];
        carta[46].txtNumeroAbajo = txtx[1];
        carta[46].scriptSprite = carta[46].grafico.GetComponent<tk2dSprite> ();
        carta[46].txtNumeroArriba.text = "A";
        carta[46].txtNumeroArriba.Commit();
        carta[46].txtNumeroAbajo.text = "A";
        carta[46].txtNumeroAbajo.Commit();
        
        carta[47] = new Carta (2);
        carta[47].grafico = (GameObject)Instantiate (graficoCartaRomboRojo, new Vector3 (2000, 2000, 2000), Quaternion.identity);
        txtx = carta[47].grafico.GetComponentsInChildren<tk2dTextMesh> ();
        carta[47].txtNumeroArriba = txtx[0];
        carta[47].txtNumeroAbajo = txtx[1];
        carta[47].scriptSprite = carta[47].grafico.GetComponent<tk2dSprite> ();
        carta[47].txtNumeroArriba.text = "2";
        carta[47].txtNumeroArriba.Commit();
        carta[47].txtNumeroAbajo.text = "2";
        carta[47].txtNumeroAbajo.Commit();
        
        carta[48] = new Carta (3);
        carta[48].grafico = (GameObject)Instantiate (graficoCartaRomboRojo, new Vector3 (2000, 2000, 2000), Quaternion.identity);
        txtx = carta[48].grafico.GetComponentsInChildren<tk2dTextMesh> ();
        carta[48].txtNumeroArriba = txtx[0];
        carta[48].txtNumeroAbajo = txtx[1];
        carta[48].scriptSprite = carta[48].grafico.GetComponent<tk2dSprite> ();
        carta[48].txtNumeroArriba.text = "3";
        carta[48].txtNumeroArriba.Commit();
        carta[48].txtNumeroAbajo.text = "3";
        carta[48].txtNumeroAbajo.Commit();
        
        // Cartas (4,1) (4,2) (4,3)
        carta[49] = new Carta (1);
        carta[49].grafico = (GameObject)Instantiate (graficoCartaTrebolNegro, new Vector3 (2000, 2000, 2000), Quaternion.identity);
        txtx = carta[49].grafico.GetComponentsInChildren<tk2dTextMesh> ();
        carta[49].txtNumeroArriba = txtx[0];
        carta[49].txtNumeroAbajo = txtx[1];
        carta[49].scriptSprite = carta[49].grafico.GetComponent<tk2dSprite> ();
        carta[49].txtNumeroArriba.text = "A";
        carta[49].txtNumeroArriba.Commit();
        carta[49].txtNumeroAbajo.text = "A";
        carta[49].txtNumeroAbajo.Commit();
        
        carta[50] = new Carta (2);
        carta[50].grafico = (GameObject)Instantiate (graficoCartaTrebolNegro, new Vector3 (2000, 2000, 2000), Quaternion.identity);
        txtx = carta[50].grafico.GetComponentsInChildren<tk2dTextMesh> ();
        carta[50].txtNumeroArriba = txtx[0];
        carta[50].txtNumeroAbajo = txtx[1];
        carta[50].scriptSprite = carta[50].grafico.GetComponent<tk2dSprite> ();
        carta[50].txtNumeroArriba.text = "2";
        carta[50].txtNumeroArriba.Commit();
        carta[50].txtNumeroAbajo.text = "2";
        carta[50].txtNumeroAbajo.Commit();
        
        carta[51] = new Carta (3);
        carta[51].grafico = (GameObject)Instantiate (graficoCartaTrebolNegro, new Vector3 (2000, 2000, 2000), Quaternion.identity);
        txtx = carta[51].grafico.GetComponentsInChildren<tk2dTextMesh> ();
        carta[51].txtNumeroArriba = txtx[0];
        carta[51].txtNumeroAbajo = txtx[1];
        carta[51].scriptSprite = carta[51].grafico.GetComponent<tk2dSprite> ();
        carta[51].txtNumeroArriba.text = "3";
        carta[51].txtNumeroArriba.Commit();
        carta[51].txtNumeroAbajo.text = "3";
        carta[51].txtNumeroAbajo.Commit();
        
        // Añadimos las 52 cartas a la lista de todas, y a la vez las emparentamos
        for(int i = 0; i < 52; i++)
        {
            // Cards are appended to listaTodasCartas, which is not cleared here, and each graphic
            // is parented under padreCartas.
            listaTodasCartas.Add (carta [i]);
        
            carta[i].grafico.gameObject.transform.parent = padreCartas.transform;
        }
    }
    
    List<Carta> DesordenarCartas(List<Carta> bar)
    {
        List<Carta> barau = new List<Carta> ();				
        // Random.Range with ints excludes the upper bound, so each draw is an index from 0 to
        // Count-1 of the remaining cards. Each card moves once into the new list, giving a uniform
        // random order. For three cards the draws come from 0-2, then 0-1, then 0, and the list
        // passed in ends empty.
        int posAux = Random.Range (0, bar.Count);
        
        // Cogemos una carta de la baraja y la añadimos a otra baraja, luego la quitamos de la original
        while (bar.Count > 0)
        {
            barau.Add (bar[posAux]);	
            bar.RemoveAt (posAux);			
            posAux = Random.Range (0, bar.Count);
        }
        return barau;
    }
}

/*
 * Holds app-wide settings that persist across scene loads: the first instance keeps itself alive
 * and reads saved sound, music, premium and background choices from PlayerPrefs, while later
 * copies destroy themselves. The device language becomes a lowercase name and an index, and the
 * name selects localized texts from a downloaded XML ad description. Three seconds after start, an
 * alert shows that ad once per ad id, and clicking its OK button opens the ad link. Background
 * music plays from an AudioSource added in Awake and started in Start.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

public class GeneralVars : MonoBehaviour
{
    #region Publicas
    public string stringIdioma; 
    public int numeroIdioma;
    public int puntuacionRecord;
    public int puntuacionPartida;
    public bool sonidoOn;
    public bool musicaOn;
    public bool premiumOn;
    public string backgroundGuardado;
    public AudioClip musica;
    public bool poderComprarAndroid;
    #endregion
    #region Privadas
    private string targetId;
    private string adId;
    private string adTargetURL;
    private string adText;
    private string adOkText;
    private string adCancelText;
    private bool adInfoLoaded;
    private AudioSource musicaScript;
    private string porcentajeAnuncios = "0";
    private int key;
    private int _puntuacion;
    #endregion
    
    // al ser un script que se invoca una sola vez es correcto tenerlo declarado estaticamente
    private static bool scriptCreado = false;
    
    /// <summary>
    /// The score is stored XORed with a key that is redrawn on every set, and XORed back on get.
    /// For example, setting 5 with key 3 stores 6, and 6 ^ 3 returns 5. Before any set, both fields
    /// are 0, so get returns 0.
    /// </summary>
    public int puntuacionTotal
    {
        get
        {
            return _puntuacion ^ key;
        }

        set
        {
            key = Random.Range (0, int.MaxValue);
            _puntuacion = (value ^ key);
        }
    }
    
    void OnEnable()
    {
        Prime31.EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClicked;
    }
    // remove all event handlers
    void OnDisable()
    {
        Prime31.EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClicked;
    }
    
    void Awake()
    {
        // These two calls come before the instance check, so they run on every copy, including one
        // about to be destroyed.
        Prime31.EtceteraAndroid.initTTS();
        GoogleIAB.init ("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
        
        // The static flag outlives scene loads, so only the first GeneralVars marks itself
        // persistent and loads settings; a copy placed in a later scene destroys itself.
        if (!scriptCreado)
        {
            DontDestroyOnLoad (gameObject);
            scriptCreado = true;
            backgroundGuardado = PlayerPrefs.GetString ("Background", "bg0");
            stringIdioma = ObtenerLenguaje ();
            // Must follow ObtenerLenguaje, since the index is derived from stringIdioma.
            numeroIdioma = ObtenerNumeroLenguaje ();
            StartCoroutine (ChecksBigAdInfo ());
            StartCoroutine (MostrarAlerta ());
            ComprobarSonido ();
            ComprobarMusica ();
            ComprobarPremium ();
            musicaScript = gameObject.AddComponent<AudioSource> ();
        }
        else
            Destroy (gameObject);
    }

    void Start()
    {
        musicaScript.clip = musica;
        musicaScript.loop = true;
        musicaScript.volume = 0.1f;
        musicaScript.Play ();
    }
    
    void ComprobarPremium()
    {
        if (PlayerPrefs.GetInt ("Premium", 0) == 1)
            premiumOn = true;
        else
            premiumOn = false;
    }
    
    void ComprobarSonido()
    {
        // A missing key reads as 1, so sound is on until saved as off; music uses the same
        // default, while premium defaults to 0, off.
        if (PlayerPrefs.GetInt ("Sonido", 1) == 1)
            sonidoOn = true;
        else
            sonidoOn = false;
    }
    
    void ComprobarMusica()
    {
        if (PlayerPrefs.GetInt ("Musica", 1) == 1)
            musicaOn = true;
        else
            musicaOn = false;
    }
    
    public void PararMusica()
    {
        musicaScript.Stop ();
    }
    
    public void ActivarMusica()
    {
        musicaScript.Play ();
    }
    
    
    void alertButtonClicked(string text )
    {
        // Matches on the clicked button's text, so only the OK label loaded from the ad data opens
        // the link.
        if (text == adOkText)
        {
            Application.OpenURL(adTargetURL);
        }
    }
    
    IEnumerator MostrarAlerta()
    {
        // If the download has not finished within these three seconds, adInfoLoaded is still false
        // and no alert is shown.
        yield return new WaitForSeconds (3);
        
        // PlayerPrefs returns 0 for a key never saved, and the next line stores 1, so each ad id
        // is shown only once.
        if (adInfoLoaded && adId != "0" && PlayerPrefs.GetInt ("adID" + adId) == 0)
        {
            Prime31.EtceteraAndroid.showAlert("+11", adText, adOkText, adCancelText);
            PlayerPrefs.SetInt("adID" + adId, 1);
        }
        
        yield return null;
    }
    
    string ObtenerLenguaje()
    {
        // Uses the name of Unity's SystemLanguage value; any language outside the seven listed
        // falls back to english.
        string idioma = Application.systemLanguage.ToString ();
    
        switch (idioma)
        {
        case "English":
            return "english";
            
        case "Spanish":
            return "spanish";
            
        case "German":
            return "german";
            
        case "French":
            return "french";
            
        case "Portuguese":
            return "portuguese";
            
        case "Italian":
            return "italian";
            
        case "Catalan":
            return "catalan";
            
        default:
            return "english";
        }
    }
        
    
    int ObtenerNumeroLenguaje()
    {
        // Index order: english 0, spanish 1, german 2, french 3, portuguese 4, italian 5, catalan
        // 6; an unknown name also gives 0.
        switch (stringIdioma)
        {
        case "english":
            return 0;
            
        case "spanish":
            return 1;
            
        case "german":
            return 2;
            
        case "french":
            return 3;
            
        case "portuguese":
            return 4;
            
        case "italian":
            return 5;
            
        case "catalan":
            return 6;
            
        default:
            return 0;
        }
    }
    
    IEnumerator ChecksBigAdInfo () 
    {
        WWW xmlData = new WWW("http://www.studio.example/marketing/marketing+11_Android.xml");
        yield return xmlData;
        
        if (xmlData.error == null)
        {
            try 
            { 
                string xmlText = System.Text.Encoding.GetEncoding("ISO-8859-1").GetString(xmlData.bytes);
                XmlDocument xml = new XmlDocument();
                xml.LoadXml(xmlText);
                XmlNodeList info = xml.GetElementsByTagName("anuncio");
                
                foreach (XmlElement nodo in info)
                {
                    // GetAttribute returns an empty string for a missing attribute, so each text
                    // tries the language-specific attribute first and then the english one.
                    string bt = nodo.GetAttribute(stringIdioma + "_Btn");
                   
                    if (bt == string.Empty)
                        bt = nodo.GetAttribute("english_Btn");
                    
                    string btc = nodo.GetAttribute(stringIdioma + "_Btnc");
                    
                    if (btc == string.Empty)
                        btc = nodo.GetAttribute("english_Btnc");
                        
                    string cuerpo = nodo.GetAttribute(stringIdioma);
                    
                    if (cuerpo == string.Empty)
                        cuerpo = nodo.GetAttribute("english");
                        
                    string url = nodo.GetAttribute(stringIdioma + "_url");
                    
                    if (url == string.Empty)
                        url = nodo.GetAttribute("english_url");
                        
                        // These fields are overwritten for each anuncio element, so with several
                        // elements the last one in the document is used.
                        targetId = nodo.GetAttribute("idJuego");
                        adId = nodo.GetAttribute("id_anuncio");
                        adTargetURL = url;
                        adText = cuerpo;
                        adOkText = bt;
                        adCancelText = btc;
                        porcentajeAnuncios = nodo.GetAttribute("porcentajeanuncios");
                }
            }
            catch(XmlException e) 
            { 
                Debug.Log(e); 
            } 
        }
        else
            Debug.Log(xmlData.error);
        
        // adId is set only inside the loop and GetAttribute never returns null, so this is true
        // once any anuncio element was read, and false after a failed download or an empty
        // document.
        adInfoLoaded = adId != null;
    }
}

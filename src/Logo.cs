/*
 * Plays the splash sequence. Awake registers test device ids with the ad library, and a coroutine
 * waits 0.5 s, fades the glow sprite's alpha from 0 to 1 over about a second, holds 0.3 s, fades
 * it back to 0, waits 0.5 s and loads the Menu scene.
 */
using UnityEngine;
using System.Collections;

public class Logo : MonoBehaviour
{
    public tk2dSprite logoBrillo;
    
    void Awake()
    {
        string[] deviceIds = { "YOUR_TEST_DEVICE_ID" };
        Prime31.AdMob.setTestDevices(deviceIds);
    }
    
    void Start()
    {
        StartCoroutine (BrilloLogo ());
    }
    
    IEnumerator BrilloLogo()
    {
        yield return new WaitForSeconds (0.5f);
        
        float tiempo = 0;
        
        // Alpha follows elapsed frame time, and the last step usually overshoots, so exact 1 and 0
        // are set after each loop.
        while (tiempo < 1)
        {
            // Aumenta el valor alpha
            logoBrillo.color = new Color (1, 1, 1, tiempo);
            tiempo += Time.deltaTime;
            
            yield return null;
        }
        
        logoBrillo.color = new Color (1, 1, 1, 1);
        
        yield return new WaitForSeconds (0.3f);
        
        tiempo = 1;
        
        while (tiempo > 0)
        {
            // Disminuye el valor alpha
            logoBrillo.color = new Color (1, 1, 1, tiempo);
            tiempo -= Time.deltaTime;
            
            yield return null;
        }   
        
        logoBrillo.color = new Color (1, 1, 1, 0);
        
        yield return new WaitForSeconds (0.5f);
        
        Application.LoadLevel ("Menu");
    }
}

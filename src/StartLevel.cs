/*
 * Draws two buttons that set the tk2d platform to "1x" or "2x" and then load the Menu scene.
 */
using UnityEngine;


public class StartLevel : MonoBehaviour {

	void Awake () {
	

	}
	
	void Start () {
	
	}
	
	void Update () {
	
	}

	void OnGUI() {
		if (GUI.Button (new Rect(100, 100, 200, 100), "1X")) 
		{
			// Set before LoadLevel so the Menu scene already sees the chosen platform.
			tk2dSystem.CurrentPlatform = "1x";
			Application.LoadLevel("Menu");
		}
		if (GUI.Button (new Rect(400, 100, 200, 100), "2X")) 
		{
			tk2dSystem.CurrentPlatform = "2x";
			Application.LoadLevel("Menu");
		}
	}
}

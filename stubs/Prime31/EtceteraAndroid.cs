// Stand-in for Prime31's Etcetera plug-in for Android: prints the device dialogs, e-mail composer and web view.
using System;
using UnityEngine;

namespace Prime31
{
	public static class EtceteraAndroid
	{
		/// <summary>The dialog on screen and its buttons, or null.</summary>
		public static string[] openAlert { get; internal set; }

		public static void initTTS()
		{
			Debug.Log("[Etcetera] text to speech ready");
		}

		public static void showAlert(string title, string message, string positiveButton, string negativeButton)
		{
			openAlert = new[] { title, message, positiveButton, negativeButton };
			Debug.Log("[Etcetera] dialog \"" + title + "\": " + message + " [" + positiveButton + "] [" + negativeButton + "]");
		}

		public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
		{
			Debug.Log("[Etcetera] e-mail composer to " + toAddress + ", subject \"" + subject + "\"");
		}

		public static void showWebView(string url)
		{
			Debug.Log("[Etcetera] web view: " + url);
		}
	}

	public static class EtceteraAndroidManager
	{
		public static event Action<string> alertButtonClickedEvent;

		/// <summary>The user pressed a button of the open dialog: it closes and tells the game.</summary>
		public static bool alertButtonClicked(string text)
		{
			string[] alert = EtceteraAndroid.openAlert;
			if (alert == null || (text != alert[2] && text != alert[3]))
				return false;
			EtceteraAndroid.openAlert = null;
			alertButtonClickedEvent?.Invoke(text);
			return true;
		}
	}
}

// Stand-in for the Unity engine's waits, downloads and saved settings: WaitForSeconds, WWW, PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>A real HTTP GET; the machine's http_proxy setting applies. A coroutine that yields it goes on once it is done.</summary>
	public class WWW
	{
		public string error { get; private set; }
		public byte[] bytes { get; private set; }

		/// <summary>
		/// Unlike Unity's WWW, which downloads in the background, this stub does the whole request
		/// inside the constructor. It blocks the caller for up to ten seconds.
		/// </summary>
		public WWW(string url)
		{
			try
			{
				using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
				using (HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult())
				{
					if (response.IsSuccessStatusCode)
						bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					else
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}
	}

	/// <summary>Settings kept in a file named by PLAYERPREFS_FILE, else one file in the user's config folder.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "cardgame", "playerprefs.txt");
				return path;
			}
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath).Where(l => l.Contains('=')))
							values[Uri.UnescapeDataString(line.Substring(0, line.IndexOf('=')))] = Uri.UnescapeDataString(line.Substring(line.IndexOf('=') + 1));
				}
				return values;
			}
		}

		/// <summary>
		/// Unity keeps changes in memory until PlayerPrefs.Save or quitting. This stub rewrites the
		/// whole file on every set.
		/// </summary>
		static void Set(string key, string value)
		{
			Values[key] = value;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
			File.WriteAllLines(FilePath, values.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value.ToString());
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Values.TryGetValue(key, out string v) ? v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Set(key, value);
		}
	}
}

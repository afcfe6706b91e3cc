/*
 * Drives the example program as a child process. The constructor starts it with its own prefs
 * file, proxy and locale, and reads up to the first prompt. After that, each command goes to
 * standard input, and its reply is read up to the next prompt and added to a running log.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>Runs the example program as a user does: its own process, its own prefs file, typed commands.</summary>
sealed class Player : IDisposable
{
	readonly Process process;
	readonly StringBuilder all = new StringBuilder();
	public readonly string Prefs;

	public Player(string args = "", string prefs = null, string proxy = "http://127.0.0.1:9", string lang = "C.UTF-8")
	{
		Prefs = prefs ?? Path.GetTempFileName();
		var info = new ProcessStartInfo("dotnet", "\"" + typeof(Program).Assembly.Location + "\" " + args)
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			UseShellExecute = false
		};
		info.Environment["PLAYERPREFS_FILE"] = Prefs;
		info.Environment["http_proxy"] = proxy;
		info.Environment["LANG"] = lang;
		// LC_ALL would override LANG, so removing it lets the lang argument choose the program's
		// language.
		info.Environment.Remove("LC_ALL");
		process = Process.Start(info);
		Read();
	}

	/// <summary>Everything the program printed so far.</summary>
	public string Output { get { return all.ToString(); } }

	/// <summary>Types a command and returns what it printed.</summary>
	public string Do(string command)
	{
		process.StandardInput.WriteLine(command);
		return Read();
	}

	public string Look()
	{
		return Do("look");
	}

	string Read()
	{
		var got = new StringBuilder();
		int c;
		while ((c = process.StandardOutput.Read()) >= 0)
		{
			got.Append((char)c);
			// A prompt is "> " at the very start of output or right after a newline. For "ok\n> "
			// the prompt is cut off and the reply becomes "ok\n". If output ends before any
			// prompt, whatever was read is returned.
			if (got.Length >= 2 && got[got.Length - 1] == ' ' && got[got.Length - 2] == '>' && (got.Length == 2 || got[got.Length - 3] == '\n'))
			{
				got.Length -= 2;
				break;
			}
		}
		all.Append(got);
		return got.ToString();
	}

	/// <summary>
	/// Each read of this property waits up to five seconds again.
	/// </summary>
	public bool Exited { get { return process.WaitForExit(5000); } }

	public static string PrefsWith(params string[] lines)
	{
		string path = Path.GetTempFileName();
		File.WriteAllLines(path, lines);
		return path;
	}

	public Dictionary<string, string> SavedPrefs()
	{
		// Each line is split at its first '=' and both halves are URL-unescaped; a line with no
		// '=' or a repeated key makes this throw.
		return File.ReadAllLines(Prefs).Select(l => l.Split('=', 2)).ToDictionary(p => Uri.UnescapeDataString(p[0]), p => Uri.UnescapeDataString(p[1]));
	}

	/// <summary>The line of a look that names this object, or null.</summary>
	public static string Line(string look, string name)
	{
		// The space after the name keeps a lookup for "Boton" from matching a line such as "2.
		// BotonPlay …".
		return look.Split('\n').FirstOrDefault(l => Regex.IsMatch(l, @"^\d+\. " + Regex.Escape(name) + " "));
	}

	public void Dispose()
	{
		if (!process.HasExited)
			process.Kill();
		process.Dispose();
	}
}

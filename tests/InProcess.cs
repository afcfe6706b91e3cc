using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Plays the example's scenes inside the test process, where a test can reach the game's objects.</summary>
static class InProcess
{
	static InProcess()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.GetTempFileName());
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");
	}

	public static void Load(string scene)
	{
		Program.Start(new[] { scene });
	}

	/// <summary>Runs typed commands and returns what they printed.</summary>
	public static string Run(params string[] commands)
	{
		return Run(() =>
		{
			foreach (string command in commands)
				Program.Execute(command);
		});
	}

	/// <summary>Runs a call and returns what it printed.</summary>
	public static string Run(Action call)
	{
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try
		{
			call();
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	public static string Tap(GameObject go)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
		return Run(FormattableString.Invariant($"tap {p.x} {p.y}"));
	}

	public static LoadLevel Level { get { return GameObject.Find("Game").GetComponent<LoadLevel>(); } }
	public static GeneralVars Settings { get { return GameObject.Find("ObjDontDestroy").GetComponent<GeneralVars>(); } }

	public static string Shown(string name)
	{
		return GameObject.Find(name).GetComponent<tk2dTextMesh>().shownText;
	}

	/// <summary>A new round, dealt and past its countdown, with no score carried from an earlier test's win.</summary>
	public static LoadLevel Deal()
	{
		if (GameObject.Find("ObjDontDestroy") != null)
			Settings.puntuacionPartida = 0;
		Load("Game");
		Run("wait 4");
		return Level;
	}

	public static Carta Slot(int slot)
	{
		return Level.listaCartasMesa.First(c => c.posicion == slot);
	}

	/// <summary>Taps the card, then waits until cleared cards have flown away.</summary>
	public static string Pick(Carta card, float wait = 1.2f)
	{
		return Tap(card.grafico) + Run(FormattableString.Invariant($"wait {wait}"));
	}

	/// <summary>Clears the given slots, one card worth 11 at a time.</summary>
	public static void Clear(params int[] slots)
	{
		foreach (int slot in slots)
		{
			Carta card = Slot(slot);
			card.numero = 11;
			Pick(card);
			Assert.True(Level.libre[slot]);
		}
	}
}

[CollectionDefinition("engine", DisableParallelization = true)]
public class EngineCollection
{
}

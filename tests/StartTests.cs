/*
 * Runs the program in separate processes to check the logo fade, that the total score and the
 * music carry across scenes, and the cross-promotion dialog. The dialog's marketing file comes
 * from a small HTTP server on loopback, which the program reaches through its http_proxy setting.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;
using static Player;

/// <summary>The start scenes, the settings that outlive scenes, and the cross-promotion dialog.</summary>
public class StartTests
{
	[Fact]
	public void LogoGlowFadesThenMenuOpens()
	{
		using var p = new Player("Logo");
		p.Do("wait 1");
		// One second into the logo the glow is half transparent. The menu button must still be
		// absent at 2.5 seconds and present by 3.3.
		Assert.Contains("colour (1, 1, 1, 0.5", Line(p.Look(), "logoBrillo"));
		p.Do("wait 1.5");
		Assert.Null(Line(p.Look(), "BotonPlay"));
		p.Do("wait 0.8");
		Assert.NotNull(Line(p.Look(), "BotonPlay"));
	}

	[Fact]
	public void OneSettingsObjectLivesOnAndTheTotalScoreReadsBack()
	{
		using var p = new Player("", PrefsWith("PuntuacionTotal=4321"));
		p.Do("tap 1X");
		p.Do("wait 0.5");
		p.Do("tap Tag_BotonPlay");
		p.Do("wait 4");
		p.Do("tap Tag_BotonEndGame");
		p.Do("wait 2");
		p.Do("tap Tag_BotonMenu");
		p.Do("wait 0.5");
		Assert.Contains("\"4321\"", Line(p.Look(), "txtPuntuacionTotal"));
		// Two parts from the split mean the music line was printed exactly once over the trip to
		// the game and back.
		Assert.Equal(2, p.Output.Split("sound: musica (looped, volume 0.1)").Length);
	}

	/// <summary>Serves the marketing file on this machine; the game reaches it through http_proxy.</summary>
	static TcpListener Serve(string xml)
	{
		// Port 0 lets the system pick a free port, which the tests read back from LocalEndpoint.
		var server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		new Thread(() =>
		{
			// Disposing the listener makes the waiting accept throw SocketException, which ends
			// the loop and the background thread.
			try
			{
				while (true)
				{
					using TcpClient client = server.AcceptTcpClient();
					NetworkStream stream = client.GetStream();
					var reader = new StreamReader(stream, Encoding.ASCII);
					// The request headers are skipped up to the blank line and otherwise ignored,
					// so every request gets the same file.
					while (reader.ReadLine() is string line && line != "")
					{
					}
					// Content-Length counts the encoded bytes, not the characters of the string.
					byte[] body = Encoding.Latin1.GetBytes(xml);
					byte[] head = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
					stream.Write(head);
					stream.Write(body);
				}
			}
			catch (SocketException)
			{
			}
		}) { IsBackground = true }.Start();
		return server;
	}

	const string Xml = "<marketing><anuncio idJuego=\"3\" id_anuncio=\"7\" porcentajeanuncios=\"50\" english=\"Try our new game\" english_Btn=\"OK\" english_Btnc=\"Later\" english_url=\"http://games.example/en\" spanish=\"Prueba nuestro juego\" spanish_Btn=\"Vale\" spanish_Btnc=\"Luego\" spanish_url=\"http://games.example/es\" /></marketing>";

	[Fact]
	public void AdDialogInThePlayersLanguageOpensItsUrl()
	{
		using TcpListener server = Serve(Xml);
		string proxy = "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port;
		using var p = new Player("Menu", null, proxy, "es_ES.UTF-8");
		// The dialog must not be up at 2.9 seconds but must be by 3.1; the es_ES locale selects
		// the spanish attributes.
		p.Do("wait 2.9");
		Assert.DoesNotContain("dialog", p.Look());
		p.Do("wait 0.2");
		Assert.Contains("dialog \"+11\": Prueba nuestro juego [Vale] [Luego]", p.Look());
		Assert.Contains("open URL: http://games.example/es", p.Do("press Vale"));
		Assert.Equal("1", p.SavedPrefs()["adID7"]);
	}

	[Fact]
	public void AdDialogShownOncePerIdAndFallsBackToEnglish()
	{
		using TcpListener server = Serve(Xml);
		string proxy = "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port;
		string prefs;
		using (var first = new Player("Menu", null, proxy, "de_DE.UTF-8"))
		{
			first.Do("wait 3.5");
			Assert.Contains("dialog \"+11\": Try our new game [OK] [Later]", first.Look());
			Assert.DoesNotContain("open URL", first.Do("press Later"));
			// The second run reuses this prefs file, so the id 7 seen here keeps the dialog away
			// even under a Spanish locale.
			prefs = first.Prefs;
		}
		using var again = new Player("Menu", prefs, proxy, "es_ES.UTF-8");
		again.Do("wait 3.5");
		Assert.DoesNotContain("dialog", again.Look());
	}

	[Fact]
	public void MissingOrUnreadableMarketingFileIsLoggedAndTheGameGoesOn()
	{
		using var p = new Player("Menu");
		p.Do("wait 3.5");
		// The default proxy refuses connections, so the marketing fetch fails and the failure is
		// logged.
		Assert.Contains("Connection refused", p.Output);
		Assert.DoesNotContain("dialog", p.Look());
		Assert.Contains("sound: sonidoClick", p.Do("tap Tag_BotonOptions"));
		using TcpListener server = Serve("not a marketing file");
		using var unreadable = new Player("Menu", null, "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
		unreadable.Do("wait 3.5");
		Assert.Contains("XmlException", unreadable.Output);
		Assert.DoesNotContain("dialog", unreadable.Look());
		// No adID key may be written when the file cannot be parsed.
		Assert.DoesNotContain("adID", File.ReadAllText(unreadable.Prefs));
	}
}

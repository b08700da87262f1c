using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void BootShowsTheMacTheVersionAndTheLoadingMessagesThenTheTitles()
    {
        Harness.Serve();
        Harness.Load("TitlesJackpot");
        // A fifth of a second is already enough for the MAC and the version to be on screen.
        Harness.Run(0.2f);
        Assert.Equal(Harness.Mac, Harness.Text("MAC"));
        Assert.Equal("v1.0.9", Harness.Text("Version"));

        // The messages must appear in this order, and each within 6.5 s of reaching the one before
        // it.
        foreach (string message in new[] { "Obteniendo datos del API...", "Cargando Jackpots...", "Iniciando Aplicación..." })
        {
            Harness.RunUntil(() => Harness.Text("Loading message") == message, 6.5f);
        }
        // After the last message the Loading scene must be gone within 2.5 s, leaving New titles
        // loaded.
        Harness.RunUntil(() => !Engine.LoadedScenes.Contains("Loading"), 2.5f);
        Assert.Contains("New titles", Engine.LoadedScenes);
        // Exactly one active object may carry APIHandler, and it must sit in New titles rather
        // than in a scene that has been unloaded.
        GameObject handler = Assert.Single(Engine.ActiveObjects(), g => g.GetComponent<APIHandler>());
        Assert.Equal("New titles", handler.scene.name);
    }

    [Fact]
    public void WithNoServerTheBootShowsTheErrorAndChecksEveryFiveSecondsUntilItAnswers()
    {
        Harness.Serve();
        // The data file is written but nothing listens on the proxy port, so every request the
        // player makes fails from the first check on.
        Harness.Stop();
        Harness.Load("TitlesJackpot");
        Harness.Run(7);
        Assert.Equal("Error: No hay conexión a internet al iniciar sistema.", Harness.Text("Loading message"));
        Assert.DoesNotContain("New titles", Engine.LoadedScenes);

        Harness.Start();
        // Once the server is back, New titles must load within 9.5 s, which takes in the wait for
        // the next check.
        Harness.RunUntil(() => Engine.LoadedScenes.Contains("New titles"), 9.5f);
        // Value 3 reaching 850 in n2 format means the third meter has finished counting up to the
        // served value.
        Harness.RunUntil(() => Harness.Text("Value 3") == 850.ToString("n2"), 10);
        Assert.Equal(new[] { "SUPER JACKPOT", "JACKPOT BANCA", "MINI JACKPOT" }, new[] { "Title 1", "Title 2", "Title 3" }.Select(Harness.Text));
        Assert.Equal(new[] { 15000.0, 4200 }.Select(v => v.ToString("n2")), new[] { "Value 1", "Value 2" }.Select(Harness.Text));
    }

    [Fact]
    public void TheLookupWritesTheTerminalIdAndLoadsItsTheme()
    {
        Harness.Serve(d => d["terminales"][0]["IdTerminal"] = 9);
        Harness.Load("TitlesJackpot");
        Harness.RunUntil(() => Engine.LoadedScenes.Contains("zeus") || Engine.LoadedScenes.Contains("default"), 8);

        // Settings.json sits under the test binaries' StreamingAssets, not under the temporary
        // persistent folder, so it keeps the value the lookup wrote.
        string settings = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "StreamingAssets", "Boveda", "Settings", "Settings.json"));
        Assert.Equal(9, (int)JsonNode.Parse(settings)["idTerminal"]);

        // A second boot against rewritten data shows that the Background field chooses the theme
        // scene.
        Harness.Serve(d => d["terminales"][0]["Background"] = "zeus");
        Harness.Load("TitlesJackpot");
        Harness.RunUntil(() => Engine.LoadedScenes.Contains("zeus"), 8);
    }

    [Fact]
    public void AThemeThatIsNotListedLoadsTheDefault()
    {
        Harness.Serve(d => d["terminales"][0]["Background"] = "luna");
        Harness.Load("TitlesJackpot");
        Harness.RunUntil(() => Engine.LoadedScenes.Contains("default"), 8);
    }

    [Fact]
    public void AnUnknownMacSetsTheRecoveryNoticeAndPostsALogThenKeepsLookingItUp()
    {
        // A MAC made of zeros matches no terminal, so the lookup by this machine's MAC comes back
        // empty.
        Harness.Serve(d => d["terminales"][0]["Mac"] = "000000000000");
        Harness.Load("TitlesJackpot");
        Harness.Run(1);

        Assert.Equal("Intentando recuperar conexion con el servidor", ErrorNotificationBehavior.message);
        Assert.True(ErrorNotificationBehavior.showNotification);
        // The first entry in the server's logs carries the same text as the on-screen notice.
        Assert.Equal("Intentando recuperar conexion con el servidor", (string)Harness.Data()["logs"][0]["Mensaje"]);

        Harness.Run(11);
        // Putting the real MAC back after 11 s must let the meters finish within 25 s, which shows
        // the lookup keeps repeating.
        Harness.Edit(d => d["terminales"][0]["Mac"] = Harness.Mac);
        Harness.RunUntil(() => Harness.Text("Value 3") == 850.ToString("n2"), 25);
    }

    [Fact]
    public void EverySixtySecondsTheTerminalReportsItsLastConnection()
    {
        Harness.Serve();
        Harness.Load("TitlesJackpot");
        Harness.RunUntil(() => Engine.LoadedScenes.Contains("New titles"), 5);
        // At 59.5 s after New titles loads no report has arrived yet, and by 60.5 s one has;
        // clearing it and running 60 s more proves that the report repeats.
        Harness.Run(59.5f);
        Assert.Null(Harness.Data()["terminales"][0]["UltConexion"]);

        Harness.Run(1);
        Assert.NotNull(Harness.Data()["terminales"][0]["UltConexion"]);
        Harness.Edit(d => d["terminales"][0]["UltConexion"] = null);
        Harness.Run(60);
        Assert.NotNull(Harness.Data()["terminales"][0]["UltConexion"]);
    }

    [Fact]
    public void TheMacMessageSetsTheMacAddress()
    {
        Harness.Serve();
        Harness.Load("New titles");
        // Calls the handler directly with a 12-digit hex string and expects GetMACID to keep it
        // unchanged.
        Harness.Find<MacController>().GetMac("AABBCCDDEEFF");
        Assert.Equal("AABBCCDDEEFF", GetMACID.macAddr);
    }
}

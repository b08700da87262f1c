/*
 * Checks how a jackpot prize is found, logged, paid and shown. The served data is edited so that a
 * link of the terminal's banca reaches its limit, and the tests read back the server's logs, paid
 * jackpots and terminal Status. The static SetJackpot flags show that a prize is active. Other
 * tests follow the win screen's animation and layout, and the return to the titles once the link
 * value falls.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PrizeTests
{
    // The super jackpot's link of this banca reaches its limit with machine 3, its module on.
    static void Win(JsonNode data)
    {
        // Link 1 of the served data gets the winning value and machine position that the other
        // tests assert on.
        Harness.Link(data, 1)["ValorJackpot"] = 50000;
        Harness.Link(data, 1)["PosicionMaquina"] = 3;
    }

    static int Status()
    {
        // Reads Status from the server's copy of the first terminal. The tests expect 1 during a
        // prize and 0 otherwise.
        return (int)Harness.Data()["terminales"][0]["Status"];
    }

    static float BootToTheWinScreen()
    {
        Harness.Serve(Win);
        Harness.Load("TitlesJackpot");
        Harness.RunUntil(() => Engine.LoadedScenes.Contains("JackpotWin_Horizontal"), 60);
        // Returns the simulated time at which the win screen loaded, so callers can time what
        // follows from it.
        return Time.time;
    }

    static bool Playing(string name)
    {
        GameObject go = Harness.Object(name);
        AudioSource audio = go.GetComponent<AudioSource>();
        // Sound objects are checked through their AudioSource. Anything without one is taken to be
        // a ParticleSystem.
        return audio ? audio.isPlaying : go.GetComponent<ParticleSystem>().isPlaying;
    }

    [Fact]
    public void APrizeOfThisBancaIsLoggedPaidAndReportedOnce()
    {
        Harness.Serve(Win);
        // In a zone other than UTC, so that the times sent must be converted.
        Environment.SetEnvironmentVariable("TZ", "America/Santo_Domingo");
        TimeZoneInfo.ClearCachedData();
        try
        {
            Harness.Load("TitlesJackpot");
            Harness.Run(5);
            // The log must appear within 5 s. Checking again after 25 more seconds shows it was
            // written only once.
            Assert.Single(Harness.Data()["logs"].AsArray(), l => (string)l["Mensaje"] == "Premio en maquina: 3");
            Harness.Run(25);
        }
        finally
        {
            Environment.SetEnvironmentVariable("TZ", null);
            TimeZoneInfo.ClearCachedData();
        }

        JsonNode data = Harness.Data();
        JsonNode log = Assert.Single(data["logs"].AsArray(), l => (string)l["Mensaje"] == "Premio en maquina: 3");
        JsonNode paid = Assert.Single(data["jackpotsPagados"].AsArray(), p => (int)p["ImporteJackpot"] == 50000);
        // Missing keys print as null. The empty direccion gives the double space, so the expected
        // fields are 324, 12, empty, 3 and 3.
        Assert.Equal("324 12  3 3", string.Join(" ", new[] { "IdLink", "id_Banca", "direccion", "id_Consorcio", "PosicionMaquina" }.Select(k => paid[k]?.ToString() ?? "null")));
        // The logged local time, converted to UTC, must fall within the last five minutes. This
        // only holds if the app sends times with their zone handled correctly.
        Assert.InRange(DateTime.Parse((string)log["FechaHora"]).ToUniversalTime(), DateTime.UtcNow.AddMinutes(-5), DateTime.UtcNow);
        Assert.Equal(1, Status());
        Assert.True(SetJackpot.isPrizeActive);
    }

    [Fact]
    public void APrizeOnAFourthLinkIsReported()
    {
        Harness.Serve(d =>
        {
            // A fourth link, 330, already sits at its limit for banca 12 with machine 2. It is
            // added to the terminal's own Links list.
            d["links"].AsArray().Add(new JsonObject { ["id_Link"] = 330, ["ValorJackpot"] = 900, ["LimiteJackpot"] = 900, ["BancaPremiada"] = "12", ["PosicionMaquina"] = 2, ["Id_TipoJackpot"] = 4 });
            d["terminales"][0]["Links"].AsArray().Add(330);
        });
        Harness.Load("TitlesJackpot");
        Harness.Run(30);

        Assert.Single(Harness.Data()["logs"].AsArray(), l => (string)l["Mensaje"] == "Premio en maquina: 2");
        Assert.Equal(1, Status());
    }

    [Fact]
    public void APaymentTheServerRejectsIsSentAgain()
    {
        Harness.Serve(d =>
        {
            Win(d);
            // A non-array value stands in for a rejected payment. After 5 s it becomes an empty
            // array, and exactly one payment must then arrive in the next 20 s.
            d["jackpotsPagados"] = 0;
        });
        Harness.Load("TitlesJackpot");
        Harness.Run(5);
        Harness.Edit(d => d["jackpotsPagados"] = new JsonArray());
        Harness.Run(20);

        Assert.Single(Harness.Data()["jackpotsPagados"].AsArray());
    }

    [Theory]
    [InlineData("modulos", "id", 5, "Activo", false)]
    [InlineData("links", "id_Link", 324, "BancaPremiada", "15")]
    public void WithoutTheModuleOrInAnotherBancaThereIsNoPrize(string list, string key, int id, string field, object value)
    {
        Harness.Serve(d =>
        {
            Win(d);
            // One row is patched: module 5 is turned off, or link 324 names another banca. Either
            // change alone must stop the prize.
            d[list].AsArray().First(x => (int)x[key] == id)[field] = JsonValue.Create(value);
        });
        Harness.Load("TitlesJackpot");
        Harness.Run(40);

        Assert.DoesNotContain(Harness.Data()["logs"].AsArray(), l => ((string)l["Mensaje"]).StartsWith("Premio"));
        Assert.Equal(0, Status());
        Assert.False(SetJackpot.isPrizeActive);
    }

    [Fact]
    public void TheWinningFrameBlinksWithItsValueAndTheWinScreenFollowsThirtySecondsLater()
    {
        Harness.Serve(Win);
        Harness.Load("TitlesJackpot");
        Harness.RunUntil(() => Harness.Object("Frame 3"), 15);
        GameObject[] frames = Enumerable.Range(1, 3).Select(i => Harness.Object("Frame " + i)).ToArray();
        // The prize must start within 30 s of the frames appearing. The 30 s to the win screen is
        // timed from here.
        Harness.RunUntil(() => SetJackpot.isPrizeActive, 30);
        float start = Time.time;

        Harness.RunUntil(() => !frames[0].activeSelf, 1.1f);
        Harness.RunUntil(() => frames[0].activeSelf, 0.6f);
        // For 60 frames the two other frames must stay visible, so only the winning frame blinks.
        for (int i = 0; i < 60; i++)
        {
            Engine.Frame();
            Assert.True(frames[1].activeSelf && frames[2].activeSelf);
        }
        Assert.Equal("Blink", frames[0].GetComponent<RawImage>().material.name);
        // Both sides use the same n2 format, so the check holds in any culture.
        Assert.Equal(50000.0.ToString("n2"), frames[0].GetComponent<FrameController>().textValue.text);
        Assert.True(Playing("Prize sequence"));

        Harness.RunUntil(() => Engine.LoadedScenes.Contains("JackpotWin_Horizontal"), 30);
        Assert.InRange(Time.time - start, 29.9f, 30.2f);
        Assert.Equal(50000, SetJackpot.jackpotPrizeValue);
    }

    [Fact]
    public void TheWinScreenCelebratesTheMachineTheBancaAndTheAmount()
    {
        BootToTheWinScreen();
        Harness.Run(1.5f);
        Assert.Equal(1, Harness.Find<CanvasGroup>().alpha);
        // Dropping the four-character currency prefix and the commas gives the counter's number.
        // At 1.5 s it must be partway between 1 and 49999.
        Assert.InRange(int.Parse(Harness.Text("Score").Substring(4).Replace(",", "")), 1, 49999);
        Harness.Run(1.6f);

        // By 3.1 s the counter has settled on the full amount and the panel has reached full
        // scale.
        Assert.Equal("RD$ 50,000", Harness.Text("Score"));
        Assert.Equal(Vector3.one, Harness.Object("Score panel").transform.localScale);
        Assert.All(new[] { "Fireworks left", "Fireworks sound", "Confetti left", "Confetti sound", "Coin burst", "Coin rain audio", "Coin explode audio" }, n => Assert.True(Playing(n), n));
        Assert.Equal(1, Harness.Object("Coin rain audio").GetComponent<AudioSource>().volume);
        Assert.Equal("PREMIO EN MAQUINA 3", Harness.Text("Machine message"));
        Assert.Equal("EN LA BANCA BANCA LA ESPERANZA\nUBICADA EN AV. DUARTE 45, SANTO DOMINGO", Harness.Text("Address message"));
        Assert.Equal(16, Harness.Object("Logo").GetComponent<RawImage>().texture.width);
        Assert.Equal(new Vector3(0, 380), Harness.Object("Logo").transform.localPosition);
    }

    [Fact]
    public void At1280By720ThePanelAndTextsMove()
    {
        // The resolution only has to hold while the scene loads, so it is restored in finally. The
        // positions are read afterwards.
        Screen.currentResolution = new Resolution { width = 1280, height = 720, refreshRate = 60 };
        try
        {
            Harness.Serve();
            Harness.Load("JackpotWin_Horizontal");
        }
        finally
        {
            Screen.currentResolution = new Resolution { width = 1920, height = 1080, refreshRate = 60 };
        }
        Assert.Equal(new Vector3(-5, -121), Harness.Object("Score panel").transform.localPosition);
        Assert.Equal(new Vector3(-16, -498), Harness.Object("Address message").transform.localPosition);
    }

    [Fact]
    public void WhenThePrizeEndsTheStatusIsClearedAndTheTitlesReturn()
    {
        BootToTheWinScreen();
        Harness.Run(5);
        Assert.Equal(1, Status());
        // Dropping the link value below the limit ends the prize. The titles must return with
        // Status back at 0.
        Harness.Edit(d => Harness.Link(d, 1)["ValorJackpot"] = 100);

        Harness.RunUntil(() => Engine.LoadedScenes.Contains("TitlesJackpot"), 30);
        Assert.Equal(0, Status());
        Harness.RunUntil(() => Harness.Text("Title 1") == "SUPER JACKPOT", 15);
    }

    [Fact]
    public void AnErrorNoticeRestartsTheWaitBeforeTheTitlesReturn()
    {
        float win = BootToTheWinScreen();
        Harness.Run(5);
        // The server is cut off before the value drops, so an error notice shows first. After
        // Start, the titles come back 39.5 to 41 s after the win screen loaded.
        Harness.Stop();
        Harness.Edit(d => Harness.Link(d, 1)["ValorJackpot"] = 100);
        Harness.RunUntil(() => ErrorNotificationBehavior.showNotification, 10);
        Harness.Start();

        Harness.RunUntil(() => Engine.LoadedScenes.Contains("TitlesJackpot"), 40);
        Assert.InRange(Time.time - win, 39.5f, 41);
    }
}

using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class NoticeTests
{
    /// <summary>
    /// Serves the data with the optional edit applied and loads TitlesJackpot. It then waits up to
    /// 15 s for the first title to read SUPER JACKPOT, so callers start from a fully booted title
    /// screen.
    /// </summary>
    static void BootToTheTitles(System.Action<System.Text.Json.Nodes.JsonNode> edit = null)
    {
        Harness.Serve(edit);
        Harness.Load("TitlesJackpot");
        Harness.RunUntil(() => Harness.Text("Title 1") == "SUPER JACKPOT", 15);
    }

    // The pop-up's InvokeRepeating starts when New titles loads, 4.15 s into the boot.
    static void RunTo(float time)
    {
        // Time is an absolute simulated time, not a duration. With the pop-up due 600 s after its
        // 4.15 s start, RunTo(604) lands just before it and RunTo(606) just after.
        Harness.Run(time - Time.time);
    }

    static GameObject[] Messages()
    {
        // Each scrolling copy of the message is its own object named Message, so counting active
        // objects counts the copies on the band.
        return Engine.ActiveObjects().Where(g => g.name == "Message").ToArray();
    }

    [Fact]
    public void TheMessageScrollsOnItsBandWithAFreshCopyEveryTenSecondsUntilItIsEmptied()
    {
        BootToTheTitles();
        TMP_Text message = Harness.Object("Message").GetComponent<TMP_Text>();
        Image band = Harness.Object("Message band").GetComponent<Image>();
        Assert.Equal("Bienvenidos a Banca La Esperanza. ¡Juegue y gane el Super Jackpot!", message.text);
        Assert.Equal((Color)new Color32(66, 131, 160, 157), band.color);
        Assert.True(band.enabled && message.enabled);
        float x = message.transform.position.x;
        Harness.Run(1);
        // The text must travel more than 100 units left in one second, which shows it is scrolling
        // and not just placed.
        Assert.True(message.transform.position.x < x - 100);

        // A second copy must appear within 10 s, and a third 10 s after that.
        Harness.RunUntil(() => Messages().Length == 2, 10);
        Harness.Run(10);
        Assert.Equal(3, Messages().Length);

        // Emptying the message takes effect at the next poll, so the band has up to 10.5 s to
        // switch off. The text and the extra copies go a moment later, and the container must then
        // stop moving.
        Harness.Edit(d => d["terminales"][0]["Mensaje"] = "");
        Harness.RunUntil(() => !band.enabled, 10.5f);
        Harness.Run(0.1f);
        Assert.False(message.enabled);
        Assert.Single(Messages());
        Vector3 container = Harness.Object("Message container").transform.position;
        Harness.Run(1);
        Assert.Equal(container, Harness.Object("Message container").transform.position);
    }

    [Fact]
    public void WhenTheLinksCannotBeHadThePollStillTakesTheMessage()
    {
        // Without the Links array the link data can't be fetched. The message poll must still turn
        // the band off once the message is emptied.
        Harness.Serve(d => d["terminales"][0].AsObject().Remove("Links"));
        Harness.Load("TitlesJackpot");
        Harness.RunUntil(() => Harness.Find<TextScroller>()?.scrolling == true, 15);
        Harness.Edit(d => d["terminales"][0]["Mensaje"] = "");
        Harness.RunUntil(() => !Harness.Object("Message band").GetComponent<Image>().enabled, 10.5f);
    }

    [Fact]
    public void AThemeWithoutItsOwnBandColourShowsTheMessageOnTheDefaultBand()
    {
        // A theme that sets no band colour of its own must still get the same text and the default
        // band colour as the standard theme.
        Harness.Serve(d => d["terminales"][0]["Background"] = "zeus");
        Harness.Load("TitlesJackpot");
        Harness.RunUntil(() => Engine.LoadedScenes.Contains("zeus") && Harness.Object("Message") != null, 8);
        Assert.Equal("Bienvenidos a Banca La Esperanza. ¡Juegue y gane el Super Jackpot!", Harness.Text("Message"));
        Assert.Equal((Color)new Color32(66, 131, 160, 157), Harness.Object("Message band").GetComponent<Image>().color);
    }

    [Fact]
    public void TheWinnersPopUpShowsTheConsortiumsLastPaidJackpotsEveryTenMinutes()
    {
        // The payment time is an ISO local time, and the pop-up must show it as 10/14/2026 09:10
        // PM.
        BootToTheTitles(d => d["jackpotsPagados"][0]["FechaPago"] = "2026-10-14T21:10:00");
        Transform history = Harness.Object("History").transform;
        RunTo(604);
        Assert.Equal(new Vector3(0, 1200), history.position);
        // Before the pop-up is due, it sits off screen at y 1200 and its rows are still empty.
        Assert.Equal("", Harness.Text("History 1 machine"));

        RunTo(606);
        Assert.Equal(new Vector3(0, 0), history.position);
        Assert.True(Harness.Object("History").GetComponent<AudioSource>().isPlaying);
        // The first row's five fields are compared in the order machine, date, banca, address,
        // prize.
        Assert.Equal(new[] { "2", "10/14/2026 09:10 PM", "Banca El Cibaeño", "Calle del Sol 112, Santiago", "RD$ 9800" },
            new[] { "machine", "date", "banca", "address", "prize" }.Select(c => Harness.Text("History 1 " + c)));
        Assert.Equal("RD$ 48000", Harness.Text("History 2 prize"));
        // Only two paid jackpots are served, so the third row stays empty.
        Assert.Equal("", Harness.Text("History 3 prize"));
        // The last child of the pop-up must go inactive within 2 s and come back within 1 s, which
        // means it blinks.
        GameObject blink = history.GetChild(history.childCount - 1).gameObject;
        Harness.RunUntil(() => !blink.activeSelf, 2);
        Harness.RunUntil(() => blink.activeSelf, 1);

        // After 15 s on screen the pop-up is back at its hidden position.
        Harness.Run(15);
        Assert.Equal(new Vector3(0, 1200), history.position);
    }

    [Fact]
    public void TheWinnersPopUpWaitsWhileANoticeIsShowing()
    {
        BootToTheTitles();
        RunTo(594);
        // Stopping the server at 594 s gives the connection notice time to appear before the
        // 604.15 s pop-up. The pop-up must then still be hidden at 606 s.
        Harness.Stop();
        RunTo(606);
        Assert.Equal(new Vector3(0, 1200), Harness.Object("History").transform.position);
    }

    [Fact]
    public void TheConnectionNoticeTellsTheServerFromTheInternetAndGoesWhenRequestsSucceed()
    {
        BootToTheTitles();
        Transform notice = Harness.Object("Error notification").transform;
        Vector3 hidden = notice.position;
        // With one link removed from the served data, the notice must report the server rather
        // than the internet.
        Harness.Edit(d => d["links"].AsArray().RemoveAt(2));
        Harness.RunUntil(() => Harness.Text("Error message") == "Sin conexion al servidor", 25);
        Harness.Run(1);
        Assert.Equal(Harness.Object("Error show").transform.position, notice.position);

        // Once the server is stopped entirely, the wording must change to the internet message.
        Harness.Stop();
        Harness.RunUntil(() => Harness.Text("Error message") == "Sin conexion a internet", 25);

        // Serving again makes requests succeed, and the notice must slide back to where it
        // started.
        Harness.Serve();
        Harness.RunUntil(() => notice.position == hidden, 25);
    }

    [Fact]
    public void ARestartRequestGoesThroughUpdatingAndBootsAgain()
    {
        BootToTheTitles();
        Harness.Edit(d => d["terminales"][0]["Restart"] = true);
        // A Restart flag must replace every scene with Updating within one 10 s poll.
        Harness.RunUntil(() => Engine.LoadedScenes.SequenceEqual(new[] { "Updating" }), 10.1f);
        float start = Time.time;
        Assert.Equal("Actualizando Aplicación...", Harness.Text("Update message"));
        Harness.Run(5.1f);
        Assert.Equal("Por favor, espere...", Harness.Text("Update message"));
        // The app must clear the flag on the server so the restart doesn't repeat.
        Assert.False((bool)Harness.Data()["terminales"][0]["Restart"]);

        Harness.RunUntil(() => Engine.LoadedScenes.Contains("TitlesJackpot"), 13);
        // The titles come back between 16.9 and 17.2 s after Updating loaded.
        Assert.InRange(Time.time - start, 16.9f, 17.2f);
        Harness.RunUntil(() => Harness.Text("Title 1") == "SUPER JACKPOT", 15);
    }

    [Fact]
    public void APrizeImageSlidesInForTenSecondsAndHides()
    {
        Harness.Serve();
        Harness.Load("New titles");
        GameObject panel = Harness.Find<ImageNotification>().notificationPrize.gameObject;
        // The prize panel starts inactive and only shows once ShowImagePremio is called.
        Assert.False(panel.activeSelf);

        Harness.Find<ImageNotification>().ShowImagePremio("http://storage.example:8001/JackpotMedia/logos/3.png");
        Assert.True(panel.activeSelf);
        Harness.Run(1.1f);
        Assert.Equal(Harness.Object("Prize notice show").transform.position, panel.transform.position);
        // The texture width must match the served logo, which shows the URL was downloaded.
        Assert.Equal(16, Harness.Object("Prize image").GetComponent<RawImage>().texture.width);
        Harness.Run(9.5f);
        // At 10.6 s the panel is still shown; by 12.2 s it has gone and sits at the hide marker.
        Assert.True(panel.activeSelf);
        Harness.Run(1.6f);
        Assert.False(panel.activeSelf);
        Assert.Equal(Harness.Object("Prize notice hide").transform.position, panel.transform.position);

        // Showing a second logo for 7 s must request that file two or three times, counted by
        // Harness.Requests.
        Assert.InRange(Harness.Requests("logos/5.png", () =>
        {
            Harness.Find<ImageNotification>().ShowImagePremio("http://storage.example:8001/JackpotMedia/logos/5.png");
            Harness.Run(7);
        }), 2, 3);
    }
}

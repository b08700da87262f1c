using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MeterTests
{
    /// <summary>
    /// Returns the persistent folder so the caller can boot again on the same cache.
    /// </summary>
    static string Boot(Action<JsonNode> edit, string persistent = null)
    {
        persistent ??= Directory.CreateTempSubdirectory("persistent").FullName;
        Harness.Serve(edit);
        Harness.Load("TitlesJackpot", persistent);
        Harness.RunUntil(() => Image("Frame 1")?.texture != null, 15);
        // The extra 1.5 s lets the first count-up finish, since that count takes half a second.
        Harness.Run(1.5f);
        return persistent;
    }

    static RawImage Image(string name)
    {
        return Harness.Object(name)?.GetComponent<RawImage>();
    }

    static Texture LogoAfterBoot(Action<JsonNode> edit, string persistent)
    {
        Boot(edit, persistent);
        return Image("Logo").texture;
    }

    [Fact]
    public void OneFramePerLinkSortedByTypeCountsUpToTheServersValues()
    {
        // The links are served out of order, and the frames still come out sorted by type; with
        // three links there is no fourth frame.
        Boot(d => d["terminales"][0]["Links"] = new JsonArray(327, 324, 325));
        Assert.Equal(new[] { "SUPER JACKPOT", "JACKPOT BANCA", "MINI JACKPOT" }, new[] { "Title 1", "Title 2", "Title 3" }.Select(Harness.Text));
        Assert.Equal(new[] { 15000.0, 4200, 850 }.Select(v => v.ToString("n2")), new[] { "Value 1", "Value 2", "Value 3" }.Select(Harness.Text));
        Assert.Null(Harness.Object("Frame 4"));

        Harness.Edit(d =>
        {
            // Type 1 rises by 90 and type 3 falls by 5. After 100 s Value 1 reads about 15000 + 90
            // × 100 / 180 = 15050, while the drop of 5 is within the ignored ten and leaves 850.
            Harness.Link(d, 1)["ValorJackpot"] = 15090;
            Harness.Link(d, 3)["ValorJackpot"] = 845;
        });
        Harness.Run(100);
        Assert.InRange(double.Parse(Harness.Text("Value 1")), 15044, 15051);
        Assert.Equal(850.0.ToString("n2"), Harness.Text("Value 3"));
    }

    [Fact]
    public void EachFrameShowsTheArtOfItsOwnType()
    {
        string media = Path.Combine(Harness.MediaPath, "frames", "default_banca.png");
        byte[] art = File.ReadAllBytes(media);
        // Putting the 16-wide logo in place of the banca art lets the width show which frame took
        // that file.
        File.Copy(Path.Combine(Harness.MediaPath, "logos", "3.png"), media, true);
        try
        {
            Boot(d => d["terminales"][0]["Links"] = new JsonArray(327, 325));
        }
        finally
        {
            // Restored right after the boot, once the frames have loaded their art.
            File.WriteAllBytes(media, art);
        }
        Assert.Equal("JACKPOT BANCA", Harness.Text("Title 1"));
        Assert.Equal(16, Image("Frame 1").texture.width);
        Assert.Equal(8, Image("Frame 2").texture.width);
    }

    [Fact]
    public void LinksOfOneTypeShareOneFrame()
    {
        Boot(d =>
        {
            d["terminales"][0]["Links"] = new JsonArray(324, 325);
            // Relabelling the type-2 link as type 1 leaves two links of one type, which must share
            // a single frame.
            Harness.Link(d, 2)["Id_TipoJackpot"] = 1;
        });
        Assert.Equal("SUPER JACKPOT", Harness.Text("Title 1"));
        Assert.Equal("default font 1", Harness.Object("Title 1").GetComponent<TMP_Text>().font.name);
        Assert.Null(Harness.Object("Frame 2"));
    }

    [Fact]
    public void ArtAndLogoTheServerLacksAreAskedForEveryThreeSecondsUntilItHasThem()
    {
        string art = Path.Combine(Harness.MediaPath, "frames", "zeus_mini.png");
        string logo = Path.Combine(Harness.MediaPath, "logos", "3.png");
        // Moving the files away makes the server lack them; in 9 s a retry every three seconds
        // gives 2 to 4 requests, and both files must load within 5 s of their return.
        File.Move(art, art + ".away");
        File.Move(logo, logo + ".away");
        try
        {
            Harness.Serve(d => d["terminales"][0]["Frames"] = "zeus");
            Harness.Load("TitlesJackpot");
            Harness.RunUntil(() => Engine.LoadedScenes.Contains("New titles"), 5);
            Assert.InRange(Harness.Requests("zeus_mini.png", () => Harness.Run(9)), 2, 4);
            Assert.InRange(Harness.Requests("logos/3.png", () => Harness.Run(9)), 2, 4);
        }
        finally
        {
            File.Move(art + ".away", art);
            File.Move(logo + ".away", logo);
        }
        Harness.RunUntil(() => Image("Frame 3")?.texture != null && Image("Logo").texture != null, 5);
    }

    [Fact]
    public void ARouletteThemeShowsATitleAndAValueOfItsOwn()
    {
        Boot(d => d["terminales"][0]["Background"] = "ruleta");
        Assert.Equal("SUPER JACKPOT", Harness.Text("Roulette title"));
        Assert.Equal(15000.0.ToString("n2"), Harness.Text("Roulette value"));
    }

    [Fact]
    public void FrameArtIsCachedAndDownloadedAgainOnlyWhenTheServersCopyChanges()
    {
        // The cache path uses the theme folder and the frame's own name, grand_frame, while the
        // server's file is vegas_super.png.
        string persistent = Boot(d => d["terminales"][0]["Frames"] = "vegas");
        string cached = Path.Combine(persistent, "vegas", "grand_frame.png");
        Assert.Equal(8, Image("Frame 1").texture.width);
        Assert.True(File.Exists(cached));

        DateTime time = File.GetLastWriteTimeUtc(cached);
        // The cached copy gets 16-wide content but keeps its old timestamp, so a boot that still
        // shows 16 wide has used the cache without downloading.
        File.Copy(Path.Combine(Harness.MediaPath, "logos", "3.png"), cached, true);
        File.SetLastWriteTimeUtc(cached, time);
        Boot(d => d["terminales"][0]["Frames"] = "vegas", persistent);
        Assert.Equal(16, Image("Frame 1").texture.width);

        // A server copy one hour newer makes the next boot download it again, which brings the
        // width back to 8.
        File.SetLastWriteTimeUtc(Path.Combine(Harness.MediaPath, "frames", "vegas_super.png"), time.AddHours(1));
        Boot(d => d["terminales"][0]["Frames"] = "vegas", persistent);
        Assert.Equal(8, Image("Frame 1").texture.width);
    }

    [Fact]
    public void AFrameWhoseArtIsNotCachedShowsTheDefaultArt()
    {
        string media = Path.Combine(Harness.MediaPath, "frames", "zeus_mini.png");
        byte[] art = File.ReadAllBytes(media);
        // Text that is not an image makes Frame 3 fall back to the built-in minor frame texture,
        // while Frame 2 keeps its own art.
        File.WriteAllText(media, "no image");
        try
        {
            Boot(d => d["terminales"][0]["Frames"] = "zeus");
        }
        finally
        {
            File.WriteAllBytes(media, art);
        }
        Assert.Equal("Textures/default/minor_frame", Image("Frame 3").texture.name);
        Assert.Equal(8, Image("Frame 2").texture.width);
    }

    /// <summary>
    /// Each row gives the theme, the fonts of Titles 1 to 3 joined by commas, and the one font that
    /// all three values share.
    /// </summary>
    [Theory]
    [InlineData("default", "default font 1,default font 1,default font 1", "default font 1")]
    [InlineData("desierto", "desierto font 1,desierto font 1,desierto font 1", "desierto font 2")]
    [InlineData("vegas", "vegas font 1,vegas font 2,vegas font 3", "vegas font 4")]
    public void FontsFollowTheThemesList(string frames, string titleFonts, string valueFont)
    {
        Boot(d => d["terminales"][0]["Frames"] = frames);
        Assert.Equal(titleFonts, string.Join(",", Enumerable.Range(1, 3).Select(i => Harness.Object("Title " + i).GetComponent<TMP_Text>().font.name)));
        Assert.All(Enumerable.Range(1, 3), i => Assert.Equal(valueFont, Harness.Object("Value " + i).GetComponent<TMP_Text>().font.name));
    }

    [Fact]
    public void OesteAndRuletaGetTheFixMaterialAndTheirPlaces()
    {
        Boot(d => d["terminales"][0]["Background"] = "oeste");
        Assert.Equal("FixBlackLines", Image("Frame 1").material.name);
        Assert.Equal(new Vector3(62.0611f, -6.2542f), Harness.Object("Value 2").transform.localPosition);
        Assert.Equal(new Vector3(25, -14, -135), Harness.Object("Logo").transform.localPosition);

        // With ruleta, Frame 2 moves to its own place, and no Title 1 or Logo object is active.
        Boot(d => d["terminales"][0]["Background"] = "ruleta");
        Assert.Equal("FixBlackLines", Image("Frame 1").material.name);
        Assert.Equal(new Vector3(1223, -636), Harness.Object("Frame 2").transform.localPosition);
        Assert.Null(Harness.Object("Title 1"));
        Assert.Null(Harness.Object("Logo"));
    }

    [Fact]
    public void WithTwoTitlesTheSecondFrameMovesAndOesteKeepsTheLogoHigher()
    {
        Boot(d =>
        {
            d["terminales"][0]["Links"] = new JsonArray(324, 325);
            d["terminales"][0]["Background"] = "oeste";
        });
        // With only two titles, the second frame moves to (960, -769), and oeste raises the logo's
        // y from -14 to 25.
        Assert.Equal(new Vector3(960, -769), Harness.Object("Frame 2").transform.localPosition);
        Assert.Equal(new Vector3(25, 25, -135), Harness.Object("Logo").transform.localPosition);
    }

    [Fact]
    public void TheLogoIsCachedShownAndRefreshedWhenTheServersCopyChanges()
    {
        string persistent = Directory.CreateTempSubdirectory("persistent").FullName;
        string media = Path.Combine(Harness.MediaPath, "logos", "3.png");
        byte[] logo = File.ReadAllBytes(media);
        Assert.Equal(16, LogoAfterBoot(null, persistent).width);
        // The logo is cached under persistent/logos with the file name the server uses.
        Assert.True(File.Exists(Path.Combine(persistent, "logos", "3.png")));

        File.Copy(Path.Combine(Harness.MediaPath, "frames", "default_super.png"), media, true);
        // An 8-wide file stamped one hour in the future counts as a newer server copy, so the
        // second boot on the same cache must download it.
        File.SetLastWriteTimeUtc(media, DateTime.UtcNow.AddHours(1));
        try
        {
            Assert.Equal(8, LogoAfterBoot(null, persistent).width);
        }
        finally
        {
            File.WriteAllBytes(media, logo);
        }
    }

    [Fact]
    public void ALogoThatCannotBeHadShowsTheErrorLogo()
    {
        string media = Path.Combine(Harness.MediaPath, "logos", "4.png");
        File.WriteAllText(media, "no image");
        // Client 4's logo is not an image, so the Logo shows the texture named errorLogo.
        Assert.Equal("errorLogo", LogoAfterBoot(d => d["terminales"][0]["id_cliente"] = 4, null).name);
        File.Delete(media);
    }
}

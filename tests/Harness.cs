using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the scripts as the program joins them: the player's scene builders on the stand-in engine,
/// and the stand-in server, with its own data, as the HTTP proxy on a free port.
/// </summary>
public static class Harness
{
    /// <summary>
    /// Taken from the same routine the player uses, so the served terminal matches the MAC the
    /// player sends.
    /// </summary>
    public static readonly string Mac = GetMACID.GetEthernetMacAddress();
    /// <summary>
    /// A single temporary folder per run holds the data file and the media copy, so the build
    /// output is never altered.
    /// </summary>
    static readonly string dir = Directory.CreateTempSubdirectory("jackpot-tests").FullName;
    public static readonly string DataPath = Path.Combine(dir, "data.json");
    public static readonly string MediaPath = Path.Combine(dir, "media");
    static readonly string url;
    static WebApplication server;

    static Harness()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        HttpClient.DefaultProxy = new WebProxy(url);
        Scenes.Register();
        CopyDirectory(Path.Combine(AppContext.BaseDirectory, "media"), MediaPath);
    }

    static void CopyDirectory(string from, string to)
    {
        foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            // Keeps each file's path relative to the source, and the true argument overwrites
            // copies left by an earlier run.
            string target = Path.Combine(to, Path.GetRelativePath(from, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target, true);
        }
    }

    /// <summary>
    /// Serves the shipped data with this machine's MAC in its terminal, changed by edit.
    /// </summary>
    public static void Serve(Action<JsonNode> edit = null)
    {
        // The placeholder is replaced before edit runs, so an edit can still set some other MAC,
        // as the unknown-MAC test does.
        JsonNode data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")).Replace("MAC_DE_ESTA_TERMINAL", Mac));
        edit?.Invoke(data);
        File.WriteAllText(DataPath, data.ToJsonString());
        // If a server is already running, Start leaves it alone, and only the data file changes.
        Start();
    }

    public static void Start()
    {
        if (server == null)
        {
            server = StandInServer.Create(DataPath, MediaPath, url);
            server.Start();
        }
    }

    public static void Stop()
    {
        // Waits until the server has stopped, and clearing the field lets a later Start create a
        // new one on the same url.
        server?.StopAsync().Wait();
        server = null;
    }

    /// <summary>
    /// How many requests the stand-in server printed for name while run ran.
    /// </summary>
    public static int Requests(string name, Action run)
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        // Catches whatever the server prints to the console while run executes; the finally block
        // restores the console even when run throws.
        Console.SetOut(printed);
        try
        {
            run();
        }
        finally
        {
            Console.SetOut(console);
        }
        // Counts the lines that contain name anywhere, so "logos/3.png" matches any request line
        // that holds that path.
        return printed.ToString().Split('\n').Count(line => line.Contains(name));
    }

    public static JsonNode Data()
    {
        return JsonNode.Parse(File.ReadAllText(DataPath));
    }

    public static void Edit(Action<JsonNode> edit)
    {
        JsonNode data = Data();
        edit(data);
        File.WriteAllText(DataPath, data.ToJsonString());
    }

    public static JsonNode Link(JsonNode data, int type)
    {
        // First throws when no link has that type.
        return data["links"].AsArray().First(l => (int)l["Id_TipoJackpot"] == type);
    }

    /// <summary>
    /// A fresh engine and the scripts' static state as a new process has it, then the scene.
    /// </summary>
    public static void Load(string scene, string persistent = null)
    {
        // The engine is reset first, then the scripts' statics are restored, then the scene is
        // queued; the single Frame builds it, so it exists when Load returns.
        Engine.Reset();
        // A new empty folder unless the caller passes one to keep cached files from an earlier
        // boot.
        Application.persistentDataPath = persistent ?? Directory.CreateTempSubdirectory("persistent").FullName;
        SceneManagerBehavior.isLoaded = true;
        ShowErrorMessage.input = "";
        ErrorNotificationBehavior.showNotification = false;
        ErrorNotificationBehavior.message = null;
        APIHandler.controlPrizeLog = true;
        // Both fields are private statics, so they are set by reflection; the array is recreated
        // so no state from an earlier test remains.
        typeof(APIHandler).GetField("jackpotSent", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        typeof(APIHandler).GetField("jackpotState", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new bool[4]);
        SetJackpot.jackpotTitles.Clear();
        SetJackpot.isPrizeActive = false;
        SetJackpot.prizeStatus.Clear();
        SetJackpot.amountTitles = 0;
        foreach (string type in new[] { "super-jackpot", "jackpot-banca", "mini-jackpot", "banking-jackpot" })
        {
            SetJackpot.SetJackpotValue(type, 0);
        }
        StageTitles.customFramesValue.Clear();
        StageTitles.staging = true;
        SetBackground.background = "default";
        NewPrizeSequence.isPlaying = true;
        NewPrizeSequence.active = false;
        SceneManager.LoadScene(scene);
        // Scene operations run at the next frame, so without this frame the queued scene would not
        // be built yet.
        Engine.Frame();
    }

    /// <summary>
    /// Loads a scene of the test's own, built by build.
    /// </summary>
    public static void Scene(Action build)
    {
        Engine.RegisterScene("Test", build);
        Load("Test");
    }

    public static void Run(float seconds)
    {
        // Steps whole frames until Time.time reaches the end, so the time can run past it by up to
        // one frame.
        for (float end = Time.time + seconds; Time.time < end;)
        {
            Engine.Frame();
        }
    }

    public static void RunUntil(Func<bool> done, float seconds)
    {
        // Tests done before each frame, so a condition that already holds costs no frame; the last
        // check turns a timeout into a test failure.
        for (float end = Time.time + seconds; !done() && Time.time < end;)
        {
            Engine.Frame();
        }
        Assert.True(done(), "not reached within " + seconds + " s");
    }

    public static GameObject Object(string name)
    {
        return Engine.ActiveObjects().FirstOrDefault(g => g.name == name);
    }

    public static T Find<T>() where T : Component
    {
        // The filter uses Object's bool conversion, so null components and destroyed ones are both
        // skipped.
        return Engine.ActiveObjects().Select(g => g.GetComponent<T>()).FirstOrDefault(c => c);
    }

    public static string Text(string name)
    {
        // Null when there is no such active object or it has no text component.
        return Object(name)?.GetComponent<TMP_Text>()?.text;
    }
}

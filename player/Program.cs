// The host's part: stands in for the Unity player, which starts the program, builds the scenes
// (Scenes.cs), runs the frames and shows the screen, here as text.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        if (Array.IndexOf(args, "--mac") >= 0)
        {
            Console.WriteLine(GetMACID.GetEthernetMacAddress());
            return 0;
        }
        double speed = Option(args, "--speed", 1);
        double seconds = Option(args, "--seconds", double.PositiveInfinity);

        bool sceneLoaded = false;
        Engine.SceneLoaded += name => sceneLoaded = true;
        Scenes.Register();
        SceneManager.LoadScene("TitlesJackpot");

        // Simulated time advances a fixed step per frame; frames wait for the wall clock so that
        // `speed` simulated seconds pass per real second.
        Stopwatch clock = Stopwatch.StartNew();
        double half = Time.deltaTime / 2;
        double nextPrint = 10;
        while (Time.time + half < seconds)
        {
            Engine.Frame();
            bool due = Time.time + half >= nextPrint;
            if (due || sceneLoaded)
            {
                PrintScreen();
                sceneLoaded = false;
            }
            while (Time.time + half >= nextPrint)
            {
                nextPrint += 10;
            }
            double ahead = Time.time / speed - clock.Elapsed.TotalSeconds;
            if (ahead > 0)
            {
                Thread.Sleep(TimeSpan.FromSeconds(ahead));
            }
        }
        return 0;
    }

    static double Option(string[] args, string name, double fallback)
    {
        int i = Array.IndexOf(args, name);
        return i >= 0 && i + 1 < args.Length ? double.Parse(args[i + 1], CultureInfo.InvariantCulture) : fallback;
    }

    // One header line, then each active text and raw image on the screen, in creation order.
    static void PrintScreen()
    {
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "== {0:0.00} s  scenes: {1}",
            Time.time, string.Join(", ", Engine.LoadedScenes)));
        foreach (GameObject go in Engine.ActiveObjects())
        {
            // Off the 1920 x 1080 screen, as a hidden panel or a message that has scrolled away.
            if (Mathf.Abs(go.transform.position.x) > 960 || Mathf.Abs(go.transform.position.y) > 540)
            {
                continue;
            }
            TMP_Text text = go.GetComponent<TMP_Text>();
            if (text != null && !string.IsNullOrEmpty(text.text))
            {
                Console.WriteLine("  " + go.name + ": " + text.text.Replace("\n", "\\n"));
            }
            RawImage image = go.GetComponent<RawImage>();
            if (image != null)
            {
                Texture t = image.texture;
                Console.WriteLine("  " + go.name + ": " + (t == null ? "[no image]" : "[image " + t.width + "x" + t.height + " " + t.name + "]"));
            }
        }
    }
}

// The host's part: stands in for the Unity player and the scenes it builds. Each builder makes the
// objects its scene holds and sets the fields the scripts read, no more.
using System.Collections.Generic;
using System.Linq;
using Jackpot.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Theme names in the order that fontCounts in NewTitles follows: fontCounts[i] belongs to
    /// Themes[i], so both arrays must keep the same length and order. Each name is also a scene
    /// registered in Register, and NewTitles builds one "&lt;name&gt;FontList" field from each
    /// entry.
    /// </summary>
    static readonly string[] Themes =
        { "default", "desierto", "invierno", "vegas", "deporte", "oeste", "zeus", "ruleta" };

    /// <summary>
    /// Maps scene names to builder methods. Program.Main calls this before its first LoadScene, so
    /// any name a script loads has to appear here. The theme entries repeat the strings in Themes.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("TitlesJackpot", TitlesJackpot);
        Engine.RegisterScene("Loading", Loading);
        Engine.RegisterScene("New titles", NewTitles);
        Engine.RegisterScene("default", Sea);
        Engine.RegisterScene("desierto", Desert);
        Engine.RegisterScene("invierno", Winter);
        Engine.RegisterScene("vegas", Vegas);
        Engine.RegisterScene("deporte", Sport);
        Engine.RegisterScene("oeste", West);
        Engine.RegisterScene("zeus", Zeus);
        Engine.RegisterScene("ruleta", Roulette);
        Engine.RegisterScene("JackpotWin_Horizontal", WinScreen);
        Engine.RegisterScene("Updating", Updating);
    }

    // Boot scene: the API handler starts inactive; SceneManagerBehavior.Awake switches it on.
    static void TitlesJackpot()
    {
        GameObject api = new GameObject("APIHandler");
        api.AddComponent<APIHandler>();
        api.SetActive(false);
        // The SceneManager object gets the still-inactive APIHandler object through its apiHandler
        // field.
        Add<SceneManagerBehavior>(new GameObject("SceneManager").transform, "apiHandler", api);
    }

    static void Loading()
    {
        RectTransform canvas = Ui("Loading canvas", null, 0, 0, 1920, 1080);
        TextMeshProUGUI mac = Text("MAC", canvas, 0, -420);
        // The GetMACID script sits on the MAC text object itself, and its textMac field points
        // back at that same text.
        Add<GetMACID>(mac, "textMac", mac);
        Add<ShowErrorMessage>(Text("Loading message", canvas, 0, 0));
        // The offset 800, -500 from the canvas centre puts the version text in the lower right,
        // inside the 960 x 540 half-size that PrintScreen keeps.
        Add<GameVersion>(Text("Version", canvas, 800, -500));
    }

    static void NewTitles()
    {
        RectTransform canvas = Ui("Canvas", null, 0, 0, 1920, 1080);
        // This scene makes its own APIHandler. It is a different object from the boot scene's one,
        // and SetBackground and SetLogo below are given this instance.
        APIHandler api = Add<APIHandler>(new GameObject("APIHandler").transform);
        Add<SetBackground>(new GameObject("Background").transform, "apiHandler", api);

        // Frames: prefabs that StageTitles instantiates, one per jackpot title.
        RectTransform titles = Ui("Titles", canvas, 0, 0, 1920, 1080);
        titles.gameObject.AddComponent<VerticalLayoutGroup>();
        // Font counts per theme, by index into Themes: "default" 1, "desierto" 2, "invierno" 2,
        // "vegas" 4, "deporte" 1, "oeste" 4, "zeus" 2, "ruleta" 1.
        int[] fontCounts = { 1, 2, 2, 4, 1, 4, 2, 1 };
        // Alternating field names and values for Add: the four Frame prefabs as "titles", then the
        // material. The loop below appends one font list per theme.
        List<object> fields = new List<object>
        {
            "titles", Enumerable.Range(1, 4).Select(Frame).ToList(),
            "fixBlackLinesMaterial", new Material { name = "FixBlackLines" },
        };
        for (int i = 0; i < Themes.Length; i++)
        {
            fields.Add(Themes[i] + "FontList");
            // ToList runs the Select at once, while i still holds this index. The lambda captures
            // the single loop variable i, so a deferred query would see i == 8 and index past
            // Themes. For i = 3 this gives "vegas font 1" to "vegas font 4".
            fields.Add(Enumerable.Range(1, fontCounts[i])
                .Select(n => new TMP_FontAsset { name = Themes[i] + " font " + n }).ToList());
        }
        Add<StageTitles>(titles, fields.ToArray());

        // The logo's centre at -760, 420 with size 360 x 200 places it in the top left corner.
        RawImage logo = Ui("Logo", canvas, -760, 420, 360, 200).gameObject.AddComponent<RawImage>();
        // errorLogo is a fresh 256 x 128 texture named "errorLogo". SetLogo gets the APIHandler of
        // this scene.
        Add<SetLogo>(logo, "aInstance", api, "errorLogo", ErrorLogo());

        // Scrolling message: ScrollTextMessage moves the container from the start point (right edge)
        // to the hide point, far enough left that a long message has passed the left edge.
        Image band = Ui("Message band", canvas, 0, -490, 1920, 100).gameObject.AddComponent<Image>();
        // Start point and container begin at the same spot, x 960, the right edge, at the band's
        // height of -490. The message text sits at the container's origin.
        RectTransform start = Ui("Message start", canvas, 960, -490);
        RectTransform container = Ui("Message container", canvas, 960, -490);
        TextMeshProUGUI message = Text("Message", container, 0, 0);
        // The hide point at x -3000 is 2040 units beyond the left edge at -960.
        Add<TextScroller>(Ui("Text scroller", canvas), "message", message, "scrollingMessageBackground", band,
            "canvas", canvas, "hidePoint", Ui("Message hide", canvas, -3000, -490),
            "container", container, "startPoint", start);

        // Recent winners pop-up: five rows of machine, date, banca, address and prize.
        RectTransform historyShow = Ui("History show", canvas, 0, 0);
        RectTransform historyHide = Ui("History hide", canvas, 0, 1200);
        // The panel starts at y 1200, above the screen's 540 top. Its rows end up 950 to 1350
        // high, so PrintScreen skips all of them until the panel moves to the show position at y
        // 0.
        RectTransform history = Ui("History", canvas, 0, 1200, 1600, 800);
        history.gameObject.AddComponent<AudioSource>();
        string[] columns = { "machine", "date", "banca", "address", "prize" };
        List<PrizeRecords> rows = new List<PrizeRecords>();
        // Row r puts its five texts at x = -640 + 320 * i (that is -640, -320, 0, 320, 640) and y
        // = 250 - 100 * r. Row 1 is at 150 and row 5 at -250. ToList runs at once, so each row
        // uses its own r.
        for (int r = 1; r <= 5; r++)
        {
            rows.Add(new PrizeRecords
            {
                listTextValues = columns.Select((c, i) => Text("History " + r + " " + c, history,
                    -640 + 320 * i, 250 - 100 * r)).ToList(),
            });
        }
        // The blinking strip sits at y 330 inside the history panel, above row 1.
        Add<HistoryManager>(history, "historyPrizes", rows, "showPosition", historyShow,
            "hidePosition", historyHide, "prizeBlinking", Ui("History blink", history, 0, 330, 1600, 120).gameObject);

        GameObject prize = new GameObject("Prize sequence");
        prize.AddComponent<AudioSource>();
        Add<NewPrizeSequence>(prize.transform, "blink", new Material { name = "Blink" });

        // Server or internet notice: slides down from above the top edge.
        RectTransform error = Ui("Error notification", canvas, 0, 640, 1000, 100);
        // Hidden at y 640, which is beyond the top edge at 540, so PrintScreen skips it. Shown at
        // y 440, fully inside given its height of 100.
        Add<ErrorNotificationBehavior>(error, "textMessage", Text("Error message", error, 0, 0),
            "hidePosition", Ui("Error hide", canvas, 0, 640), "showPosition", Ui("Error show", canvas, 0, 440));

        RectTransform notice = Ui("Prize notice", canvas, -2000, 0, 1200, 800);
        RawImage noticeImage = Ui("Prize image", notice, 0, 0, 1200, 800).gameObject.AddComponent<RawImage>();
        // Hidden twice over: the notice is inactive, and it starts at x -2000, far off the left
        // edge. ImageNotification gets it through notificationPrize, with the matching show point
        // at 0, 0.
        notice.gameObject.SetActive(false);
        Add<ImageNotification>(Ui("Image notification", canvas), "notificationPrize", notice, "rawImage", noticeImage,
            "showPoint", Ui("Prize notice show", canvas, 0, 0), "hidePoint", Ui("Prize notice hide", canvas, -2000, 0));

        Add<MacController>(new GameObject("MacController").transform);
        // The only text here that starts with content: "JACKPOT" in the top right corner.
        Add<TextByBackgroundColor>(Text("Caption", canvas, 760, 480, "JACKPOT"));
    }

    /// <summary>
    /// Builds one jackpot frame for NewTitles, which calls it for i = 1 to 4. The frame is a
    /// root-level 1600 x 250 object tagged "Frame", with a RawImage, a title text 70 above its
    /// centre and a value text 30 below. It is registered with Engine.Prefab and returned for the
    /// "titles" list.
    /// </summary>
    static GameObject Frame(int i)
    {
        RectTransform frame = Ui("Frame " + i, null, 0, 0, 1600, 250);
        frame.gameObject.tag = "Frame";
        RawImage image = frame.gameObject.AddComponent<RawImage>();
        Add<FrameController>(frame, "rawImage", image,
            "textTitle", Text("Title " + i, frame, 0, 70), "textValue", Text("Value " + i, frame, 0, -30));
        Engine.Prefab(frame.gameObject);
        return frame.gameObject;
    }

    // Themes, loaded additively by SetBackground.
    static void Sea()
    {
        RectTransform root = Ui("Sea", null, 0, 0, 1920, 1080);
        // The fish target lies at x -1200, 240 past the left edge. The fish prefab's
        // MoveSpawnObjects names it by the same tag string, so the tag and tagName must match.
        Ui("Fish target", root, -1200, 0).gameObject.tag = "FishTarget";
        // The fish template has no parent, unlike the scene's other objects, and becomes a prefab
        // for SpawnFish.
        RectTransform fish = Ui("Fish", null, 0, 0, 200, 120);
        Add<MoveSpawnObjects>(fish, "tagName", "FishTarget");
        Add<FlipImage>(fish, "leftRight", true);
        Engine.Prefab(fish.gameObject);
        // Three spawn points sit just past the right edge (x 1100 against 960), at heights 250, 0
        // and -250.
        List<RectTransform> points = new List<RectTransform>
        {
            Ui("Fish spawn top", root, 1100, 250), Ui("Fish spawn middle", root, 1100, 0),
            Ui("Fish spawn bottom", root, 1100, -250),
        };
        Add<SpawnFish>(Ui("Fish spawner", root), "spawnPointList", points, "fish", fish.gameObject);
    }

    static void Desert()
    {
        RectTransform root = Ui("Desert", null, 0, 0, 1920, 1080);
        Add<SandstromController>(Ui("Sandstorm", root), "sandstormLeft", Particles("Sandstorm left", root),
            "sandstormRigth", Particles("Sandstorm right", root));
        // The elephant spawns from "Elephant start" at x 1200 and heads for this target at x
        // -1200. Both are at y -300, off opposite edges.
        Ui("Elephant target", root, -1200, -300).gameObject.tag = "ElephantTarget";
        RectTransform elephant = Ui("Elephant", null, 0, 0, 400, 300);
        // tagName must equal the tag string set on the target above.
        Add<LinearMovement>(elephant, "tagName", "ElephantTarget");
        Engine.Prefab(elephant.gameObject);
        Add<SpawnElephant>(Ui("Elephant spawner", root), "elephant", elephant.gameObject,
            "parent", Ui("Elephant start", root, 1200, -300));
    }

    static void Winter()
    {
        RectTransform root = Ui("Winter", null, 0, 0, 1920, 1080);
        RectTransform car = Ui("Snow car", null, 0, 0, 300, 150);
        Add<MoveObject>(car, "speed", 120f);
        Engine.Prefab(car.gameObject);
        // The spawner sits at x 1100, just off the right edge. Its cars come from the 300 x 150
        // prefab, whose MoveObject speed is 120.
        Add<SnowCarMovement>(Ui("Car spawner", root, 1100, -380), "snowCar", car.gameObject,
            "instantiateSeconds", 6f, "amountToPool", 10);
    }

    static void Vegas()
    {
        RectTransform root = Ui("Vegas", null, 0, 0, 1920, 1080);
        // Three sprites named "lights 1" to "lights 3".
        Add<FadeOutAnim>(Ui("Lights", root, 0, 0, 1920, 1080), "frames", Sprites("lights", 3),
            "spawnTime", 2f, "alphaFadeIn", 0.8f);
        RectTransform sign = Ui("Sign", root, 0, 300, 800, 300);
        sign.gameObject.AddComponent<Animator>();
        Add<BoolAnimationTrigger>(sign, "boolAnimName", "Shine", "secondsAnimateMin", 5, "secondsAnimateMax", 10);
    }

    static void Sport()
    {
        RectTransform root = Ui("Sport", null, 0, 0, 1920, 1080);
        // The player starts at x -1100, off the left edge. finalPosition is at x -500 on the same
        // y of -300.
        RectTransform final = Ui("Player final", root, -500, -300);
        RectTransform player = Ui("Player", root, -1100, -300, 300, 400);
        Add<DeportePlayerBehaviour>(player, "finalPosition", final);
        Add<OscillationMovement>(player, "leftRight", true, "oscillationTrayectory", 300f, "oscillationSeconds", 3f);
        Add<FlipImage>(player, "leftRight", true);
    }

    static void West()
    {
        RectTransform root = Ui("West", null, 0, 0, 1920, 1080);
        RectTransform wheel = Ui("Ferris wheel", root, 500, 100, 800, 800);
        Add<RotationMovement>(wheel, "speed", 30f, "direction", 1f, "angle", 360f);
        // The cabin is a child of the 800 x 800 wheel, placed at y -400, the wheel's bottom rim.
        Add<CabinRotation>(Ui("Cabin", wheel, 0, -400, 120, 120));
    }

    static void Zeus()
    {
        RectTransform root = Ui("Zeus", null, 0, 0, 1920, 1080);
        RectTransform bolt = Ui("Lightning", root, 0, 0, 1920, 1080);
        bolt.gameObject.AddComponent<Image>();
        // Five frames named "bolt 1" to "bolt 5", plus a separate blank sprite.
        Add<LightingBoltAnimation>(bolt, "frames", Sprites("bolt", 5), "blankImage", new Sprite { name = "blank" },
            "spawnTimeSecondsMinLimit", 5f, "spawnTimeSecondsMaxLimit", 12f, "framesRateMax", 0.15f);
    }

    static void Roulette()
    {
        RectTransform root = Ui("Roulette", null, 0, 0, 1920, 1080);
        Add<RotationMovement>(Ui("Roulette wheel", root, 0, 0, 900, 900), "speed", 20f, "direction", 1f, "angle", 360f);
        TextMeshProUGUI title = Text("Roulette title", root, 0, 80);
        // The text component is both the script's host and its textTitle target.
        Add<SetTitlesText>(title, "textTitle", title, "orderTitle", 1);
        TextMeshProUGUI value = Text("Roulette value", root, 0, -20);
        Add<SetValue>(value, "type", "super-jackpot", "textValue", value);
    }

    static void WinScreen()
    {
        RectTransform root = Ui("Win canvas", null, 0, 0, 1920, 1080);
        // The win screen has its own APIHandler, which SetLogo reads. logoJackpotWon is the same
        // RawImage that carries SetLogo.
        APIHandler api = Add<APIHandler>(new GameObject("APIHandler").transform);
        RectTransform win = Ui("Win screen", root, 0, 0, 1920, 1080);
        CanvasGroup group = win.gameObject.AddComponent<CanvasGroup>();
        RawImage logo = Ui("Logo", win, 0, 380, 600, 250).gameObject.AddComponent<RawImage>();
        Add<SetLogo>(logo, "aInstance", api, "errorLogo", ErrorLogo(), "logoJackpotWon", logo);

        RectTransform panel = Ui("Score panel", win, 0, -100, 1500, 320);
        TextMeshProUGUI score = Text("Score", panel, 0, 0);
        // The SetValueWithExtraText returned here goes to JackpotWin below as jackpotText.
        SetValueWithExtraText value = Add<SetValueWithExtraText>(score, "textScore", score, "extraTextLeft", "RD$ ");
        TextMeshProUGUI machine = Text("Machine message", win, 0, -380);
        TextMeshProUGUI address = Text("Address message", win, 0, -480);
        Add<MaquinaMessage>(win, "textMachineInformation", machine, "textAddress", address);
        Add<AdjustToResolution>(win, "ScorePanel", panel, "textMessage", machine.rectTransform,
            "textMessage2", address.rectTransform);

        // The fireworks sound is delayed 0.2 s and the confetti sound 1 s (see Fireworks).
        Add<JackpotWin>(win, "winScreenCG", group, "scorePanel", panel,
            "fireworksController", Fireworks("Fireworks", win, 0.2f), "confettiController", Fireworks("Confetti", win, 1f),
            "jackpotText", value, "coinRewardPS", Particles("Coin burst", win),
            "coinRainAudio", Audio("Coin rain audio", win), "coinExplodeAudio", Audio("Coin explode audio", win));
        // Leads back to the boot scene, "TitlesJackpot".
        Add<NextScene>(root, "nextScene", "TitlesJackpot");
    }

    static void Updating()
    {
        TextMeshProUGUI text = Text("Update message", Ui("Update canvas", null, 0, 0, 1920, 1080), 0, 0);
        Add<UpdateSequence>(text, "messages", text);
    }

    /// <summary>
    /// Builds one effect node for WinScreen with two particle systems, left and right, and one
    /// audio source. The node's single SoundPlayTime is on the audio object and targets that same
    /// source with soundDelay.
    /// </summary>
    static FireworksController Fireworks(string name, Transform parent, float soundDelay)
    {
        RectTransform node = Ui(name, parent);
        AudioSource audio = Audio(name + " sound", node);
        return Add<FireworksController>(node,
            "particles", new List<ParticleSystem> { Particles(name + " left", node), Particles(name + " right", node) },
            "soundPlayTime", new List<SoundPlayTime>
            {
                Add<SoundPlayTime>(audio, "audioSource", audio, "delay", soundDelay),
            });
    }

    // Helpers: a UI object under a parent, a text, a component with its fields set.
    static RectTransform Ui(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 100)
    {
        // Passing typeof(RectTransform) gives the object a RectTransform, which GetComponent below
        // relies on.
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null)
        {
            // The parent is set before localPosition is assigned, so x and y are offsets from the
            // parent. Root objects with a null parent keep them as their position.
            go.transform.SetParent(parent, false);
        }
        RectTransform rt = go.GetComponent<RectTransform>();
        rt.sizeDelta = new Vector2(w, h);
        rt.localPosition = new Vector3(x, y, 0);
        return rt;
    }

    static TextMeshProUGUI Text(string name, Transform parent, float x, float y, string text = "")
    {
        // Every text is 800 x 100, whatever its role.
        TextMeshProUGUI t = Ui(name, parent, x, y, 800, 100).gameObject.AddComponent<TextMeshProUGUI>();
        t.text = text;
        return t;
    }

    // Adds T to the object of `on` and sets fields by name (public or [SerializeField] private):
    // Add<T>(on, "field", value, "field2", value2, ...).
    static T Add<T>(Component on, params object[] fields) where T : Component
    {
        T c = on.gameObject.AddComponent<T>();
        // Reads the arguments in name/value pairs. An odd count throws on fields[i + 1], and a
        // name that is not a string throws at the cast.
        for (int i = 0; i < fields.Length; i += 2)
        {
            Engine.Set(c, (string)fields[i], fields[i + 1]);
        }
        return c;
    }

    static ParticleSystem Particles(string name, Transform parent)
    {
        return Ui(name, parent).gameObject.AddComponent<ParticleSystem>();
    }

    static AudioSource Audio(string name, Transform parent)
    {
        return Ui(name, parent).gameObject.AddComponent<AudioSource>();
    }

    static List<Sprite> Sprites(string name, int count)
    {
        // Names are numbered from 1, for example "bolt 1".
        return Enumerable.Range(1, count).Select(n => new Sprite { name = name + " " + n }).ToList();
    }

    static Texture2D ErrorLogo()
    {
        return new Texture2D(256, 128) { name = "errorLogo" };
    }
}

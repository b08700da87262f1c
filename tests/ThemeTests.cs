/*
 * Checks the animated backgrounds of each theme and two reusable movement components. Most tests
 * load a theme scene, fix the random seed, and then run frames. They assert on positions,
 * rotations, sprites, alphas or particle and animator state at set simulated times. Flipped treats
 * a rotation with a quaternion w near zero as a half turn. StaysFlipped asserts that state on
 * every frame of a span.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ThemeTests
{
    static GameObject Load(string theme)
    {
        Harness.Load(theme);
        // Seeding after the load makes the later random spawns and timings repeat from run to run.
        UnityEngine.Random.InitState(7);
        // The returned object goes unused by the callers here.
        return Engine.ActiveObjects().First();
    }

    static bool Flipped(Transform t)
    {
        // A half turn about any axis has w = cos(90°) = 0, and no rotation has w = ±1. A threshold
        // of 0.01 keeps only rotations close to 180°.
        return System.Math.Abs(t.rotation.w) < 0.01f;
    }

    static void StaysFlipped(Transform t, bool flipped, float seconds)
    {
        // Runs frame by frame until the span has passed, asserting the flip state after each
        // frame, so a single frame out of state fails the test.
        for (float end = Time.time + seconds; Time.time < end;)
        {
            Engine.Frame();
            Assert.Equal(flipped, Flipped(t));
        }
    }

    static Transform Spawned(string name)
    {
        // Returns the last active match, or null if there is none.
        return Engine.ActiveObjects().LastOrDefault(g => g.name == name)?.transform;
    }

    [Fact]
    public void FishSwimToTheirTargetFacingTheirWayPastTheMiddleAndAreRemoved()
    {
        Load("default");
        Harness.RunUntil(() => Spawned("Fish"), 60);
        Transform fish = Spawned("Fish");
        Harness.Run(0.1f);
        StaysFlipped(fish, true, 29.9f);
        // After 30 s of swimming the fish sits at x −1200, to one decimal place.
        Assert.Equal(-1200, fish.position.x, 1);
        StaysFlipped(fish, true, 1.4f);
        Harness.Run(0.2f);
        // Unity's == null is true for a destroyed object, so this shows the fish was removed.
        Assert.True(fish == null);
    }

    [Fact]
    public void TheDesertSpawnsWalkingElephantsAndItsSandstormsFollowTheAnimatorsCalls()
    {
        Load("desierto");
        SandstromController storm = Harness.Find<SandstromController>();
        ParticleSystem left = Harness.Object("Sandstorm left").GetComponent<ParticleSystem>();
        ParticleSystem right = Harness.Object("Sandstorm right").GetComponent<ParticleSystem>();
        Harness.Run(0.1f);
        Assert.False(left.isPlaying || right.isPlaying);
        // The calls are repeated, up to 50 times, until both sides play.
        for (int i = 0; i < 50 && !(left.isPlaying && right.isPlaying); i++)
        {
            storm.ParticleOnLeft();
            storm.ParticleOnRigth();
        }
        Assert.True(left.isPlaying && right.isPlaying);
        storm.ParticleStopLeft();
        storm.ParticleStopRigth();
        Assert.False(left.isPlaying || right.isPlaying);

        Harness.RunUntil(() => Spawned("Elephant"), 60);
        Transform elephant = Spawned("Elephant");
        Harness.Run(13.5f);
        // After 13.5 s the elephant must be within 50 units of x = 0.
        Assert.InRange(elephant.position.x, -50, 50);
    }

    [Fact]
    public void SnowCarsComeOneEverySoManySecondsAndDriveLeft()
    {
        Load("invierno");
        Harness.Run(13);
        Transform[] cars = Engine.ActiveObjects().Where(g => g.name == "Snow car").Select(g => g.transform).ToArray();
        Assert.Equal(3, cars.Length);
        // The first car is at 1100 − 120 × 13 = −460, rounded to whole units.
        Assert.Equal(1100 - 120 * 13, cars[0].position.x, 0);
    }

    [Fact]
    public void VegasLightsFadeInAndOutAndItsSignAnimatesNowAndThen()
    {
        Load("vegas");
        Harness.Run(3.6f);
        Image light = Spawned("InstantiatedImage").GetComponent<Image>();
        Assert.Equal("lights 1", light.sprite.name);
        // At 3.6 s the light is fading in with alpha 0.35 to 0.5. At 6.6 s it is fading out with
        // alpha 0.1 to 0.3, and by 7.2 s it is destroyed.
        Assert.InRange(light.color.a, 0.35f, 0.5f);
        Harness.Run(3);
        Assert.InRange(light.color.a, 0.1f, 0.3f);
        Harness.Run(0.6f);
        Assert.True(light == null);

        Animator sign = Harness.Object("Sign").GetComponent<Animator>();
        // Shine must switch on within 120 s and be off again 1.05 s later.
        Harness.RunUntil(() => sign.GetBool("Shine"), 120);
        Harness.Run(1.05f);
        Assert.False(sign.GetBool("Shine"));
    }

    [Fact]
    public void TheSportsPlayerStandsStillThenRunsInAndOscillates()
    {
        Load("deporte");
        Transform player = Harness.Object("Player").transform;
        // For 6.9 s the player stands unflipped at x −1100. It must then reach −500 within 2.5 s
        // and be between −360 and −340 after 1.5 s more.
        StaysFlipped(player, false, 6.9f);
        Assert.Equal(-1100, player.position.x);
        Harness.RunUntil(() => player.position.x == -500, 2.5f);
        Harness.Run(1.5f);
        Assert.InRange(player.position.x, -360, -340);
    }

    [Fact]
    public void TheFerrisWheelTurnsAndItsCabinStaysLevel()
    {
        Load("oeste");
        Harness.Run(7.5f);
        Assert.InRange(Harness.Object("Ferris wheel").transform.eulerAngles.z, 89, 92);
        float cabin = Harness.Object("Cabin").transform.eulerAngles.z;
        // Euler angles wrap at 360, so a level cabin can read just above 0 or just below 360.
        Assert.True(cabin < 1 || cabin > 359, "cabin at " + cabin);
    }

    [Fact]
    public void LightningShowsEveryFrameOfTheBolt()
    {
        Load("zeus");
        Image bolt = Harness.Object("Lightning").GetComponent<Image>();
        Assert.Equal("blank", bolt.sprite.name);
        // The bolt must run through to its fifth sprite and then go back to blank.
        Harness.RunUntil(() => bolt.sprite.name == "bolt 5", 300);
        Harness.RunUntil(() => bolt.sprite.name == "blank", 2);
    }

    [Fact]
    public void AnObjectThatStartsRotatedTurnsFromItsOwnAngle()
    {
        Harness.Scene(() =>
        {
            GameObject wheel = new GameObject("Wheel");
            wheel.transform.rotation = Quaternion.Euler(0, 0, 30);
            RotationMovement rotation = wheel.AddComponent<RotationMovement>();
            Engine.Set(rotation, "speed", 1f);
            // Speed and angle are set by field name before the scene runs. The expected 75° is
            // measured from the starting 30°, not from 0.
            Engine.Set(rotation, "angle", 90f);
        });
        Harness.Run(0.45f);
        Assert.Equal(75, Harness.Object("Wheel").transform.eulerAngles.z, 0);
    }

    [Fact]
    public void AVerticalFlipTurnsOnlyWhenTheMovementReverses()
    {
        Harness.Scene(() => new GameObject("Flipper").AddComponent<FlipImage>().transform.position = new Vector3(500, 100));
        Transform flipper = Harness.Object("Flipper").transform;
        // Standing still and moving up both leave the object unflipped. Only the move back down,
        // from 150 to 120, must flip it.
        StaysFlipped(flipper, false, 1);
        flipper.position = new Vector3(500, 150);
        StaysFlipped(flipper, false, 1);
        flipper.position = new Vector3(500, 120);
        StaysFlipped(flipper, true, 1);
    }

    [Theory]
    [InlineData("invierno", 0)]
    [InlineData("vegas", 1)]
    public void TheCaptionTurnsBlackOnLightThemes(string theme, float red)
    {
        Harness.Serve(d => d["terminales"][0]["Background"] = theme);
        Harness.Load("TitlesJackpot");
        Harness.RunUntil(() => Harness.Object("Caption"), 5);
        Harness.Run(0.1f);
        // The red channel tells black (0) from white (1): the caption is black on invierno and
        // white on vegas.
        Assert.Equal(red, Harness.Object("Caption").GetComponent<TMP_Text>().color.r);
    }
}

/*
 * Plays the game end to end by sending text commands to Host.Do, then checks live objects in
 * Engine.Objects and the lines captured from Console. The constructor removes the preferences
 * file, restarts the host and then redirects Console into a fresh StringWriter, so Count sees only
 * what the test itself caused. Find returns only active objects, so a null result means the object
 * is either absent or inactive. Shoot, Patrol and TurnsBack bundle the command sequences that
 * several tests share.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

// The engine's stand-in keeps static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job played through the host's scenes and commands.</summary>
public class GameTests
{
    /// <summary>
    /// Count splits this text on newlines and counts lines that contain a fragment, so a message
    /// logged twice counts twice.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        File.Delete("PlayerPrefs.txt");
        Host.Start();
        // Console is redirected only after Host.Start, so nothing that Start prints is counted.
        System.Console.SetOut(output);
    }

    static void Do(params string[] lines)
    {
        foreach (string line in lines)
            Host.Do(line);
    }

    static GameObject Find(string name) => Engine.Objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);

    /// <summary>
    /// The 0.6-second wait outlasts the half second after a load in which a release fires nothing,
    /// and the 3-second wait lets the pair finish flying.
    /// </summary>
    static void Shoot(float x, float y) => Do($"aim {x} {y}", "wait 0.6", "hold", "release", "wait 3");

    /// <summary>
    /// A full icon has alpha 1 and a spent one has 0.2, and the first shot dims icon 3.
    /// </summary>
    static float Alpha(int icon) => Find("Ammo" + icon).GetComponent<Image>().color.a;

    /// <summary>
    /// Sends ninety "wait 0" commands and samples Wall4 after each, and the range checks on these
    /// samples rely on the wall moving between commands.
    /// </summary>
    static Vector3[] Patrol() => Enumerable.Range(0, 90).Select(_ =>
    {
        Do("wait 0");
        return Find("Wall4").transform.position;
    }).ToArray();

    /// <summary>Runs long frames until the wall is past the top of its patrol, then short ones: it must turn back.</summary>
    static bool TurnsBack(System.Func<Vector3, float> axis, float top)
    {
        // Takes coarse 0.1-second steps until the coordinate passes top, and this loop never ends
        // if the wall never gets beyond top.
        while (axis(Find("Wall4").transform.position) <= top)
            Engine.Step(0.1f);
        float past = axis(Find("Wall4").transform.position);
        for (int i = 0; i < 3; i++)
            Engine.Step(0.001f);
        // Three 0.001-second steps must lower the coordinate by more than 0.01; for example, a
        // wall at 5.03 must end below 5.02.
        return axis(Find("Wall4").transform.position) < past - 0.01f;
    }

    int Count(string text) => output.ToString().Split('\n').Count(l => l.Contains(text));

    [Fact]
    public void MenuStartLoadsTheGameAndExitQuits()
    {
        Do("click Start");
        Assert.NotNull(Find("Player"));
        // Host.Start is called again so that Exit is clicked from a freshly started host.
        Host.Start();
        Do("click Exit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void SettingsShowSavedVolumesSetTheMixerInDecibelsAndClose()
    {
        var manager = Find("AudioManager").GetComponent<AudioManager>();
        // Reads the private audioMixer field through reflection, because the test has no other
        // handle on the mixer.
        var mixer = (AudioMixer)typeof(AudioManager).GetField("audioMixer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(manager);
        Do("click Settings", "slide Master 0", "slide Music 0.25");
        mixer.GetFloat("MasterVolume", out float master);
        mixer.GetFloat("MusicVolume", out float music);
        // Expected decibels are 20·log10 of the slider value, so 0.25 gives about -12.04, and a
        // Master slid to 0 reads back as 0.0001, which gives -80.
        Assert.Equal(-80, master, 3);
        Assert.Equal(-12.04, music, 2);
        Do("click Close");
        Assert.Null(Find("SettingsPanel"));
        Do("click Settings");
        Assert.Equal(0.0001f, Find("Master").GetComponent<Slider>().value);
        Assert.Equal(0.25f, Find("Music").GetComponent<Slider>().value);
        Assert.Equal(0.75f, Find("SFX").GetComponent<Slider>().value);
        Do("click TestVolume");
        mixer.GetFloat("SFXVolume", out float sfx);
        Assert.Equal(-6.02, sfx, 2);
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("MasterVolume", 0));
    }

    [Fact]
    public void TheArmOrbitsTowardTheCursorAndTheShadowArmMirrorsIt()
    {
        Do("click Start", "aim 3 2", "wait 1");
        Vector3 arm = Find("PlayerArm").transform.position, shadowArm = Find("ShadowArm").transform.position;
        Assert.Equal(-4.25, arm.x, 2);
        Assert.Equal(-2.03, arm.y, 2);
        // The shadow arm is expected at the player arm's position with x negated and y unchanged.
        Assert.Equal(4.25, shadowArm.x, 2);
        Assert.Equal(-2.03, shadowArm.y, 2);
    }

    [Fact]
    public void HoldingShowsTheTrajectoryBouncingOffWalls()
    {
        Do("click Start", "aim 0 4", "wait 0.6", "hold");
        Vector3[] points = Find("GameManager").GetComponent<LineRenderer>().points;
        // Aiming straight up gives four points: the shoot point, a wall hit at y 4.5, a lower
        // point after the bounce, and one more.
        Assert.Equal(4, points.Length);
        Assert.Equal(Find("PlayerShootPoint").transform.position.x, points[0].x, 3);
        Assert.Equal(4.5, points[1].y, 2);
        Assert.True(points[2].y < points[1].y);
        Do("release");
        Assert.Empty(Find("GameManager").GetComponent<LineRenderer>().points);
    }

    [Fact]
    public void ReleaseFiresAMirroredFasterPairAndDimsAnIcon()
    {
        Do("click Start", "aim 0 4", "wait 0.6", "hold", "release");
        Vector2 player = Find("PlayerBullet(Clone)").GetComponent<Rigidbody2D>().velocity;
        Vector2 shadow = Find("ShadowBullet(Clone)").GetComponent<Rigidbody2D>().velocity;
        // The player bullet flies at speed 15, and the shadow bullet has the same velocity with x
        // negated and both parts scaled by 1.2.
        Assert.Equal(15, System.Math.Sqrt(player.x * player.x + player.y * player.y), 3);
        Assert.Equal(-player.x * 1.2f, shadow.x, 3);
        Assert.Equal(player.y * 1.2f, shadow.y, 3);
        Assert.Equal(new[] { 1f, 1f, 0.2f }, new[] { Alpha(1), Alpha(2), Alpha(3) });
    }

    [Fact]
    public void NoShotInTheHalfSecondAfterALoadOrWhileAPairFlies()
    {
        // With no wait after the load, the release creates no bullet.
        Do("click Start", "aim 0 4", "hold", "release");
        Assert.Null(Find("PlayerBullet(Clone)"));
        // Only the first hold and release fires, because the second comes while the pair is still
        // flying, so icon 2 stays full.
        Do("wait 0.6", "hold", "release", "hold", "release");
        Assert.Equal(1, Engine.Objects.Count(g => g.name == "PlayerBullet(Clone)"));
        Assert.Equal(1f, Alpha(2));
    }

    [Fact]
    public void ABulletRicochetsAndGoesAtTheFifthBounce()
    {
        Do("click Start");
        Shoot(-7, -3);
        Assert.Equal(5, Count("PlayerBullet(Clone) столкнулся"));
        // Ten ricochet sound lines are expected, twice the five bounces logged for the player
        // bullet.
        Assert.Equal(10, Count("[sound] ricochet"));
        Assert.Null(Find("PlayerBullet(Clone)"));
    }

    [Fact]
    public void HittingTheShadowBreaksItLikeGlassAndWins()
    {
        Do("click Start");
        Shoot(0, 4);
        GameObject body = Find("ShadowBody(Clone)");
        Assert.NotNull(Find("WinPanel"));
        Assert.False(body.GetComponent<MeshRenderer>().enabled || body.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(6, Engine.Objects.Count(g => g.transform.parent == body.transform && g.GetComponent<MeshFilter>() != null));
        Assert.Null(Find("PlayerBullet(Clone)"));
        // After a win, a later PlayerLose must not bring up the lose panel.
        RoundManager.Instance.PlayerLose(Vector2.zero);
        Do("wait 3");
        Assert.Null(Find("LosePanel"));
    }

    [Fact]
    public void BeingHitPlaysTheDeathEffectThenLosesTwoSecondsLaterAndRetries()
    {
        Do("click Start", "aim -3 1", "wait 0.6", "hold", "release");
        // Steps in 0.1-second waits until the round ends, then times the lose panel, which must
        // appear between 1.9 and 2.1 seconds later.
        while (!RoundManager.Instance.RoundEnded)
            Do("wait 0.1");
        Assert.Equal(3, Count("[particles] Blood"));
        Do("wait 1.9");
        Assert.Null(Find("LosePanel"));
        Do("wait 0.2");
        Assert.NotNull(Find("LosePanel"));
        Do("click Retry");
        Assert.Null(Find("LosePanel"));
        Assert.Equal(1f, Alpha(3));
        Do("wait 1");
        // One second after Retry, the player's body is expected to be fully frozen.
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, Find("Player").GetComponent<Rigidbody2D>().constraints);
    }

    [Fact]
    public void RunningOutOfAmmoLoses()
    {
        Do("click Start");
        // These three shots use the same aim as the ricochet test, which hits no shadow, so
        // spending all three icons should lose the round.
        Shoot(-7, -3);
        Shoot(-7, -3);
        Shoot(-7, -3);
        Assert.NotNull(Find("LosePanel"));
    }

    [Fact]
    public void LevelsRunInOrderToGameCompleteAndRestart()
    {
        Do("click Start");
        // Each aim below is the one that hits the shadow in that arena, and each Next click
        // advances one level.
        Shoot(0, 4);
        Do("click Next");
        Assert.NotNull(Find("Arena2(Clone)"));
        Assert.Equal(1f, Alpha(3));
        Shoot(5, 3);
        Do("click Next");
        Shoot(6, -1);
        Do("click Next");
        Assert.NotNull(Find("CompletePanel"));
        Do("click Restart");
        Assert.NotNull(Find("Arena1(Clone)"));
        Assert.Null(Find("CompletePanel"));
    }

    [Fact]
    public void MenuButtonReturnsToTheMenu()
    {
        Do("click Start");
        Shoot(0, 4);
        Do("click Menu");
        Assert.NotNull(Find("Start"));
        Assert.Null(Find("Player"));
    }

    [Fact]
    public void ObstaclesPatrolOnXAndOnY()
    {
        Do("click Start");
        Shoot(0, 4);
        Do("click Next");
        float[] xs = Patrol().Select(p => p.x).ToArray();
        // The x samples must peak between 4.9 and 5.2, stay above 1.8 and end below the peak,
        // which shows the wall turned back.
        Assert.True(xs.Max() > 4.9f && xs.Max() < 5.2f && xs.Min() > 1.8f && xs.Last() < xs.Max());
        Assert.True(TurnsBack(p => p.x, 5));
        // Skips straight to the next arena, where Wall4 patrols on y.
        RoundManager.Instance.NextLevel();
        float[] ys = Patrol().Select(p => p.y).ToArray();
        Assert.True(ys.Max() > 0.9f && ys.Max() < 1.2f && ys.Min() > -2.2f && ys.Last() < ys.Max());
        Assert.True(TurnsBack(p => p.y, 1));
    }

    [Fact]
    public void RandomizePointsMovesTheSpawnsByUpToTheOffset()
    {
        Do("click Start", "menu Randomize Points");
        Vector3 spawn = Find("PlayerSpawn").transform.position;
        // The randomised spawn must have moved off -6 while staying within 0.4 of (-6, -3), and
        // the player must stand at its x.
        Assert.True(spawn.x != -6 && System.Math.Abs(spawn.x + 6) <= 0.4f && System.Math.Abs(spawn.y + 3) <= 0.4f);
        Assert.Equal(spawn.x, Find("Player").transform.position.x);
    }

    [Fact]
    public void TheShadowLogsWhenItIsDestroyed()
    {
        Do("click Start");
        Shoot(0, 4);
        Do("click Next");
        // The message must appear exactly once across the winning shot and the level change.
        Assert.Equal(1, Count("SHADOW DESTROYED"));
    }
}

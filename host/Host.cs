// The host: the part that Unity's player plays for these scripts. It builds the Menu and Game scenes
// in code from the real classes over the engine's stand-in, reads commands and runs frames.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    const float Frame = 1f / 60;
    const int WallLayer = 8;
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static void Main()
    {
        Start();
        for (string line; !Application.quitRequested && (line = Console.ReadLine()) != null;)
            Do(line);
    }

    /// <summary>Registers the build's scenes and loads the menu.</summary>
    public static void Start()
    {
        Engine.Scenes["Menu"] = Menu;
        Engine.Scenes["Game"] = Game;
        Input.SetMouseButton(false);
        SceneManager.LoadScene("Menu");
        Engine.Step(Frame);
    }

    /// <summary>Carries out one command, then runs one frame.</summary>
    public static void Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string rest = string.Join(" ", words.Skip(1));
        try
        {
            switch (words.FirstOrDefault())
            {
                case "click": Active<Button>(rest)?.onClick.Invoke(); break;
                case "slide": Active<Slider>(words[1])?.value = Number(words[2]); break;
                case "aim":
                    Vector3 v = Camera.main.WorldToViewportPoint(new Vector3(Number(words[1]), Number(words[2]), 0));
                    Input.mousePosition = new Vector3(v.x * 1920, v.y * 1080, 0);
                    break;
                case "hold": Input.SetMouseButton(true); break;
                case "release": Input.SetMouseButton(false); break;
                case "wait":
                    for (int i = 1; i < Math.Round(Number(words[1]) * 60); i++)
                        Engine.Step(Frame);
                    break;
                case "look": Look(); break;
                case "menu": Menu(rest); break;
                case null: break;
                default: Console.WriteLine($"unknown command: {words[0]}"); break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("usage: click NAME | slide NAME VALUE | aim X Y | hold | release | wait SECONDS | look | menu ITEM");
        }
        Engine.Step(Frame);
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static T Active<T>(string name) where T : Component
    {
        T found = Engine.Objects.Where(g => g.activeInHierarchy && g.name == name).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
        if (found == null)
            Console.WriteLine($"no active {typeof(T).Name.ToLower()} named {name}");
        return found;
    }

    static void Look()
    {
        foreach (GameObject g in Engine.Objects.Where(g => g.activeInHierarchy))
        {
            string seen = g.name + " " + g.transform.position;
            foreach (Component c in g.Components)
                seen += c switch
                {
                    Image image => $" alpha {image.color.a:0.00}",
                    Slider slider => $" value {slider.value.ToString(CultureInfo.InvariantCulture)}",
                    LineRenderer line => " line" + string.Concat(line.points.Select(p => " " + p)),
                    _ => ""
                };
            Console.WriteLine(seen);
        }
    }

    /// <summary>Runs a [ContextMenu] item on every object that has it, as the editor does.</summary>
    static void Menu(string item)
    {
        var calls = Engine.Objects.SelectMany(g => g.Components).SelectMany(c => c.GetType().GetMethods(Fields)
            .Where(m => m.GetCustomAttribute<ContextMenu>()?.menuItem == item).Select(m => (c, m))).ToList();
        if (calls.Count == 0)
            Console.WriteLine($"no menu item {item}");
        foreach (var (c, m) in calls)
            m.Invoke(c, null);
    }

    static GameObject Make(string name, float x = 0, float y = 0, Transform parent = null, bool active = true)
    {
        var g = new GameObject(name) { activeSelf = active };
        g.transform.SetParent(parent);
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    /// <summary>Sets serialized fields by name, as a scene file would.</summary>
    static T Set<T>(T component, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
            typeof(T).GetField((string)fields[i], Fields).SetValue(component, fields[i + 1]);
        return component;
    }

    static Button Click(string name, Transform parent = null, Action call = null)
    {
        Button button = Make(name, 0, 0, parent).AddComponent<Button>();
        if (call != null)
            button.onClick.AddListener(call);
        return button;
    }

    static Camera MakeCamera() => Make("Main Camera").AddComponent<Camera>();

    static void Menu()
    {
        MakeCamera();
        GameObject panel = Make("SettingsPanel");
        GameObject menu = Make("Menu");
        var settings = menu.AddComponent<SettingsMenu>();
        var close = Click("Close", panel.transform);
        close.onClick.AddListener(Set(close.gameObject.AddComponent<CloseButton>(), "closeObject", panel).DisableObject);
        Click("TestVolume", panel.transform, settings.TestSetVolume);
        var audio = Set(Make("AudioManager").AddComponent<AudioManager>(), "audioMixer", new AudioMixer("MasterVolume", "MusicVolume", "SFXVolume"));
        Set(menu.AddComponent<MenuManager>(), "startButton", Click("Start"), "exitButton", Click("Exit"));
        Set(settings, "audioManager", audio, "settingsPanel", panel, "openSettingsButton", Click("Settings"),
            "masterSlider", Make("Master", 0, 0, panel.transform).AddComponent<Slider>(),
            "musicSlider", Make("Music", 0, 0, panel.transform).AddComponent<Slider>(),
            "sfxSlider", Make("SFX", 0, 0, panel.transform).AddComponent<Slider>());
    }

    static void Game()
    {
        Camera camera = MakeCamera();
        camera.transform.position = new Vector3(0, 0, -10);

        GameObject player = Make("Player", -6, -3);
        player.tag = "Player";
        player.AddComponent<BoxCollider2D>();
        var death = Set(player.AddComponent<PlayerDeathEffect>(), "rb", player.AddComponent<Rigidbody2D>(),
            "bloodParticles", Make("Blood", 0, 0, player.transform).AddComponent<ParticleSystem>());
        GameObject arm = Make("PlayerArm", -4, -3);
        Transform playerShootPoint = Make("PlayerShootPoint", 0.6f, 0, arm.transform).transform;
        GameObject shadow = Make("Shadow", 6, -3);
        GameObject shadowArm = Make("ShadowArm", 4, -3);
        // The shadow's arm is drawn flipped, so its tip is on its local left.
        Transform shadowShootPoint = Make("ShadowShootPoint", -0.6f, 0, shadowArm.transform).transform;
        arm.AddComponent<LookAtMouse>().Initialize(player.transform, shadow.transform, shadowArm.transform);

        GameObject shadowBody = Make("ShadowBody", active: false);
        shadowBody.tag = "Shadow";
        shadowBody.AddComponent<BoxCollider2D>();
        // Blank placeholder art: a unit quad.
        shadowBody.AddComponent<MeshFilter>().mesh = new Mesh
        {
            name = "Quad",
            vertices = new[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(0.5f, 0.5f, 0), new Vector3(-0.5f, 0.5f, 0) },
            triangles = new[] { 0, 1, 2, 0, 2, 3 }
        };
        shadowBody.AddComponent<MeshRenderer>();
        shadowBody.AddComponent<Mesh2DGlassBreaker>();
        shadowBody.AddComponent<TestShadow>();

        GameObject manager = Make("GameManager");
        var gun = Set(manager.AddComponent<MirrorGun>(), "mainCamera", camera, "line", manager.AddComponent<LineRenderer>(),
            "playerShootPoint", playerShootPoint, "shadowShootPoint", shadowShootPoint, "wallMask", (LayerMask)(1 << WallLayer),
            "playerBulletPrefab", BulletPrefab("PlayerBullet"), "shadowBulletPrefab", BulletPrefab("ShadowBullet"));
        Set(manager.AddComponent<AmmoManager>(), "bulletsUI", new[] { 1, 2, 3 }.Select(i => Make("Ammo" + i, -9 + i * 0.5f, 4.5f).AddComponent<Image>()).ToArray());
        var constructor = Set(manager.AddComponent<ArenaConstructor>(), "arenaRoot", Make("Arenas").transform,
            "player", player.transform, "shadow", shadow.transform, "shadowBodyPrefab", shadowBody);
        var round = manager.AddComponent<RoundManager>();
        Set(round, "mirrorGun", gun, "arenaConstructor", constructor, "playerDeathEffect", death, "arenas", Arenas(),
            "resultUI", Set(manager.AddComponent<ResultUI>(), "winPanel", Panel("WinPanel", "Next", round.NextLevel),
                "losePanel", Panel("LosePanel", "Retry", round.RestartLevel), "gameCompletePanel", Panel("CompletePanel", "Restart", round.RestartGame)));
    }

    static Bullet BulletPrefab(string name)
    {
        GameObject bullet = Make(name, active: false);
        bullet.AddComponent<Rigidbody2D>();
        return Set(bullet.AddComponent<Bullet>(), "audioSource", bullet.AddComponent<AudioSource>(), "ricochetClip", new AudioClip { name = "ricochet" });
    }

    static GameObject Panel(string name, string button, Action call)
    {
        GameObject panel = Make(name, active: false);
        Click(button, panel.transform, call);
        Button menu = Click("Menu", panel.transform);
        menu.onClick.AddListener(menu.gameObject.AddComponent<ReturnToMenuButton>().ReturnToMenu);
        return panel;
    }

    /// <summary>
    /// Walls inside the camera's view. The shadow's bullet is faster, so a round is won only by a
    /// shot whose mirrored twin is blocked on its way back to the player.
    /// </summary>
    static ArenaData[] Arenas()
    {
        GameObject first = Arena("Arena1", 6, -3, (3, -2, 0.5f, 5));
        GameObject second = Arena("Arena2", 6, 3, (2, 0, 0.5f, 3));
        second.transform.Find("Wall4").gameObject.AddComponent<MoveObject>();
        GameObject third = Arena("Arena3", 6, 0, (-3, -2, 3, 0.5f));
        third.transform.Find("Wall4").gameObject.AddComponent<MoveObjectY>();
        return new[] { first, second, third }.Select(a => new ArenaData { arenaPrefab = a }).ToArray();
    }

    static GameObject Arena(string name, float shadowX, float shadowY, params (float x, float y, float width, float height)[] inner)
    {
        GameObject arena = Make(name, active: false);
        arena.AddComponent<SpawnPointRandomizer>();
        Make("PlayerSpawn", -6, -3, arena.transform);
        Make("ShadowSpawn", shadowX, shadowY, arena.transform);
        var walls = new[] { (0f, 4.75f, 17.5f, 0.5f), (0f, -4.75f, 17.5f, 0.5f), (-8.6f, 0f, 0.5f, 10f), (8.6f, 0f, 0.5f, 10f) }.Concat(inner).ToArray();
        for (int i = 0; i < walls.Length; i++)
        {
            GameObject wall = Make("Wall" + i, walls[i].Item1, walls[i].Item2, arena.transform);
            wall.layer = WallLayer;
            wall.AddComponent<BoxCollider2D>().size = new Vector2(walls[i].Item3, walls[i].Item4);
        }
        return arena;
    }
}

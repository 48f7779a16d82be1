// The start: a short host that does the engine's part. It registers a builder for each scene that
// the code loads ("Menu" and "GamePlay"; the builders stand in for the scene files, with blank
// placeholders for art), loads the Menu and runs frames. Then it reads taps from standard input, one
// a line: a public button method of the active scene's controller (UiController or Uimanager), with
// its whole-number argument where it takes one ("Levels 3"), or "AdTEst.Name" for the ad test panel.
// After each tap it runs 70 frames (a little over one second at time scale 1) and prints the active
// scene, Cash and the panels and buttons now active.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// At FrameLength 1/60 this is about 1.17 s of game time when timeScale is 1, enough for an
    /// async load, which rises 0.25 a frame and ends on its fourth frame. At timeScale 0 the frames
    /// still run, but game time stays put, so a WaitForSeconds never ends.
    /// </summary>
    const int FramesATap = 70;
    /// <summary>
    /// Vehicle, rider and level counts, shared by both scene builders, so index i means the same
    /// vehicle in Menu and GamePlay.
    /// </summary>
    const int Vehicles = 6;
    const int Riders = 3;
    const int LevelCount = 10;

    /// <summary>
    /// Every object passed to Show, across all scene loads. Report prunes the destroyed ones, so
    /// objects of an unloaded scene drop out.
    /// </summary>
    static readonly List<GameObject> shown = new List<GameObject>();

    public static void Main()
    {
        // Scenes must be registered before the first load; a name with no builder only logs an
        // error and builds nothing. Each load runs the builder again, so a second Menu load gets
        // new objects.
        AddScenes();
        SceneManager.LoadScene("Menu");
        // Start runs on the first frame, not at AddComponent, so frames are run before the first
        // report.
        RunFrames(FramesATap);
        Report();
        string line;
        // HasQuit is checked before reading, so no further line is read once Application.Quit has
        // run.
        while (!EngineHost.HasQuit && (line = Console.ReadLine()) != null)
        {
            // Blank lines are skipped and run no frames.
            if (line.Trim().Length > 0)
            {
                Tap(line.Trim());
            }
        }
    }

    public static void AddScenes()
    {
        EngineHost.AddScene("Menu", BuildMenu);
        EngineHost.AddScene("GamePlay", BuildGamePlay);
    }

    public static void RunFrames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            EngineHost.RunFrame();
        }
    }

    static void Tap(string line)
    {
        // The line is trimmed and not empty, so words[0] exists. Doubled spaces give no empty
        // words: "Levels  3" still splits into two words.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string name = words[0];
        // The cast to object lets ?? choose between two unrelated types. Only objects active in
        // the hierarchy are found, and UiController is taken when both are present.
        object target = (object)Object.FindObjectOfType<UiController>() ?? Object.FindObjectOfType<Uimanager>();
        // The AdTEst prefix replaces the controller target with the ad test panel and strips the
        // prefix from the method name.
        if (name.StartsWith("AdTEst."))
        {
            target = Object.FindObjectOfType<AdTEst>();
            name = name.Substring("AdTEst.".Length);
        }
        // DeclaredOnly keeps out members inherited from MonoBehaviour and Component, such as
        // StartCoroutine or GetComponent, so only the controller's own public methods can be
        // tapped.
        MethodInfo method = target == null ? null : target.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
        object[] arguments = null;
        // The word count must match the parameter count. "Levels 3" on a one-parameter method
        // gives 2 - 1 = 1, and with an int parameter the argument is {3}. A method with two or
        // more parameters never gets arguments here.
        if (method != null && method.GetParameters().Length == words.Length - 1)
        {
            int value;
            if (words.Length == 1)
            {
                arguments = new object[0];
            }
            else if (method.GetParameters()[0].ParameterType == typeof(int) && int.TryParse(words[1], out value))
            {
                arguments = new object[] { value };
            }
        }
        // Null covers no target, no method, a count mismatch, a non-int parameter and an
        // unparsable number such as "Levels x". None of these runs frames.
        if (arguments == null)
        {
            Console.WriteLine("Unknown tap: " + line);
            return;
        }
        try
        {
            // Invoke wraps an exception thrown inside the method, so the inner one is logged and
            // the frames still run.
            method.Invoke(target, arguments);
        }
        catch (TargetInvocationException e)
        {
            Debug.LogError(e.InnerException);
        }
        // After a quit, no frames run and nothing more is printed.
        if (!EngineHost.HasQuit)
        {
            RunFrames(FramesATap);
            Report();
        }
    }

    static void Report()
    {
        // Uses Object's bool conversion: objects destroyed by a scene load test false and are
        // removed.
        shown.RemoveAll(o => !o);
        // Only objects active in the hierarchy are listed. One with a Text shows its name followed
        // by its current text.
        IEnumerable<string> names = shown.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Text>() == null ? o.name : o.name + " " + o.GetComponent<Text>().text);
        // Cash is read from PlayerPrefs, so it shows 0 until a script stores the key.
        Console.WriteLine("[" + SceneManager.GetActiveScene().name + "] Cash " + PlayerPrefs.GetInt("Cash") + " | " + string.Join(", ", names));
    }

    /// <summary>
    /// The Menu scene: the ad manager, the sounds, the ad test panel and UiController with its panels,
    /// six vehicles, three riders and ten level buttons. Vehicle 0 and rider 0 are free.
    /// </summary>
    public static void BuildMenu()
    {
        AdsManager ads = Make("AdsManager", null).AddComponent<AdsManager>();
        ads.isTestModeOn = true;
        ads.UnityAdsIds = "1234567";
        ads.admobAppId = "ca-app-pub-0000000000000000~0000000000";
        ads.admobBannerId = "ca-app-pub-0000000000000000/1000000001";
        ads.admobInterstitialId = "ca-app-pub-0000000000000000/1000000002";
        ads.admobRewardBasedVideoAdId = "ca-app-pub-0000000000000000/1000000003";
        SoundController sound = MakeSound();
        Make("AdTestPanel", null).AddComponent<AdTEst>();

        UiController ui = Make("UiController", null).AddComponent<UiController>();
        ui.soundController = sound;
        Transform canvas = Make("Canvas", null).transform;
        // MenuPanel starts active; every other panel starts hidden until a tap opens it.
        ui.MenuPanel = Show(Make("MenuPanel", canvas));
        ui.BikePanel = Show(Make("BikePanel", canvas, false));
        ui.PlayerPanel = Show(Make("PlayerPanel", canvas, false));
        ui.LevelPanel = Show(Make("LevelPanel", canvas, false));
        ui.StorePanel = Show(Make("StorePanel", canvas, false));
        ui.ExitPanel = Show(Make("ExitPanel", canvas, false));
        ui.LoadingPanel = Show(Make("LoadingPanel", canvas, false));
        ui.SettingPanel = Show(Make("SettingPanel", canvas, false));
        // The sound and music icons are children of SettingPanel, so they are active in the
        // hierarchy only while that panel is.
        ui.sounds = Make("SoundIcon", ui.SettingPanel.transform).AddComponent<Image>();
        ui.music = Make("MusicIcon", ui.SettingPanel.transform).AddComponent<Image>();
        ui.on = new Sprite { name = "on" };
        ui.off = new Sprite { name = "off" };
        ui.LoadingBar = Make("LoadingBar", ui.LoadingPanel.transform).AddComponent<Image>();
        // The loading bar starts empty, since an Image defaults to a full fill of 1.
        ui.LoadingBar.fillAmount = 0;
        ui.Loader = Show(Make("Loader", ui.LoadingPanel.transform)).AddComponent<Text>();

        ui.Cam = Make("Main Camera", null).AddComponent<Camera>().transform;
        ui.mainPos = Make("MainPos", null).transform;
        ui.mainPos.position = new Vector3(0, 2, -10);
        // The camera starts at mainPos, (0, 2, -10).
        ui.Cam.position = ui.mainPos.position;
        ui.Bike = Make("BikeModel", null);
        ui.PlayerP = Make("PlayerModel", null);
        ui.BikesParent = Make("Bikes", null, false).transform;
        ui.PosParent = Make("BikeSpots", null).transform;
        ui.Specs = Make("Specs", ui.BikePanel.transform).transform;
        // Vehicle i gets speed 0.4 + 0.1i, acceleration 0.3 + 0.1i and price 500i: vehicle 0 costs
        // 0, and vehicle 5 gets 0.9, 0.8 and 2500.
        ui.My_bikes = new UiController.Bikes[Vehicles];
        for (int i = 0; i < Vehicles; i++)
        {
            // One hidden model per vehicle under BikeModel, index for index.
            Make("BikeModel" + i, ui.Bike.transform, false);
            // Vehicles stand 6 apart on x, each with a spot 2 up and 6 nearer on z, so spot i sits
            // in front of vehicle i.
            Make("Bike" + i, ui.BikesParent).transform.position = new Vector3(i * 6, 0, 0);
            Make("BikeSpot" + i, ui.PosParent).transform.position = new Vector3(i * 6, 2, -6);
            Transform spec = Make("Spec" + i, ui.Specs, false).transform;
            ui.My_bikes[i] = new UiController.Bikes
            {
                Speed = Make("Speed", spec).AddComponent<Image>(),
                Acceleration = Make("Acceleration", spec).AddComponent<Image>(),
                parent = spec,
                speedvalue = 0.4f + 0.1f * i,
                accelvalue = 0.3f + 0.1f * i,
                price = 500 * i
            };
        }
        ui.BikePrice = Show(Make("BikePrice", Make("BikePriceTag", ui.BikePanel.transform).transform)).AddComponent<Text>();
        ui.Cash = Make("Cash", Make("CashTag", ui.BikePanel.transform).transform).AddComponent<Text>();
        ui.Buy = Show(Make("Buy", ui.BikePanel.transform));
        ui.Select = Show(Make("Select", ui.BikePanel.transform));

        // Rider i costs 300i (0, 300, 600) and stands at x 4i, z 20, with its spot at y 2, z 16.
        ui.PlayersParent = Make("Players", null, false).transform;
        ui.PlayerPosParent = Make("PlayerSpots", null).transform;
        ui.playerprice = new int[Riders];
        for (int i = 0; i < Riders; i++)
        {
            Make("PlayerModel" + i, ui.PlayerP.transform, false);
            Make("Player" + i, ui.PlayersParent, false).transform.position = new Vector3(i * 4, 0, 20);
            Make("PlayerSpot" + i, ui.PlayerPosParent).transform.position = new Vector3(i * 4, 2, 16);
            ui.playerprice[i] = 300 * i;
        }
        ui.MyCash = Make("MyCash", Make("MyCashTag", ui.MenuPanel.transform).transform).AddComponent<Text>();
        ui.PlayerCash = Show(Make("PlayerCash", Make("PlayerPriceTag", ui.PlayerPanel.transform).transform)).AddComponent<Text>();
        ui.buy_ = Show(Make("buy_", ui.PlayerPanel.transform));
        ui.select_ = Show(Make("select_", ui.PlayerPanel.transform));

        ui.LevelParent = Make("Levels", ui.LevelPanel.transform).transform;
        for (int i = 0; i < LevelCount; i++)
        {
            // Buttons are named Level1 to Level10 and all start not interactable.
            Make("Level" + (i + 1), ui.LevelParent).AddComponent<Button>().interactable = false;
        }
        ui.PlayBtn = Show(Make("PlayBtn", ui.LevelPanel.transform, false));
        ui.rew1 = Show(Make("rew1", ui.MenuPanel.transform));
        ui.rew2 = Show(Make("rew2", ui.StorePanel.transform));
    }

    /// <summary>
    /// The GamePlay scene: the sounds and Uimanager with its panels, controls, three camera rigs and
    /// six vehicles as Uimanager.SetCam takes them (0 a cycle, 1 and 2 bikes, 3 to 5 cars), ten levels.
    /// </summary>
    public static void BuildGamePlay()
    {
        // A scene load destroys every root object not kept by DontDestroyOnLoad, so GamePlay
        // builds its own SoundController.
        SoundController sound = MakeSound();
        Uimanager game = Make("Uimanager", null).AddComponent<Uimanager>();
        game.soundController = sound;
        Transform canvas = Make("Canvas", null).transform;
        game.CompletePanel = Show(Make("CompletePanel", canvas, false));
        game.PausePanel = Show(Make("PausePanel", canvas, false));
        game.FailPanel = Show(Make("FailPanel", canvas, false));
        game.BikeControls = Show(Make("BikeControls", canvas, false));
        game.CycleControls = Show(Make("CycleControls", canvas, false));
        game.CarControls = Show(Make("CarControls", canvas, false));
        game.rewardBtn = Show(Make("rewardBtn", game.CompletePanel.transform, false));

        // The rigs start inactive, so Awake for these components is deferred until a rig is
        // activated and its Start is about to run.
        game.cam = Show(Make("BikeCamera", null, false)).AddComponent<Camera>();
        game.cam.gameObject.AddComponent<BikeCamera>();
        game.cyclecam = Show(Make("CycleCamera", null, false));
        game.cyclecam.AddComponent<camSwitcher>();
        game.RCCCam = Show(Make("RCCCamera", null, false));
        game.RCCCam.AddComponent<RCC_Camera>();
        game.rcc = Show(Make("RCC", null, false));
        game.chub = Make("ControlHub", null).AddComponent<controlHub>();

        game.BikeParent = Make("Vehicles", null).transform;
        // Index 0 is the cycle, a bare object with no controller component.
        Show(Make("Cycle0", game.BikeParent, false));
        for (int i = 1; i < Vehicles; i++)
        {
            // Indexes 1 and 2 give Bike1 and Bike2, each with a PlayerController and a Rider
            // child; 3 to 5 give Car3 to Car5, each with RCC_CarControllerV3.
            GameObject vehicle = Show(Make((i < 3 ? "Bike" : "Car") + i, game.BikeParent, false));
            if (i < 3)
            {
                vehicle.AddComponent<PlayerController>().Cur_player = Make("Rider", vehicle.transform).transform;
            }
            else
            {
                vehicle.AddComponent<RCC_CarControllerV3>();
            }
        }
        game.LevelParent = Make("Levels", null).transform;
        for (int i = 0; i < LevelCount; i++)
        {
            // Levels are named Level1 to Level10, start hidden and are reported when active.
            Show(Make("Level" + (i + 1), game.LevelParent, false));
        }
        game.skybox = new Material[] { new Material { name = "Sky1" }, new Material { name = "Sky2" } };
    }

    static SoundController MakeSound()
    {
        // Both AudioSources sit on one object, so GetComponent<AudioSource> there would return
        // MusicSource, the one added first.
        GameObject gameObject = Make("SoundController", null);
        SoundController sound = gameObject.AddComponent<SoundController>();
        sound.MusicSource = gameObject.AddComponent<AudioSource>();
        sound.ButtonSource = gameObject.AddComponent<AudioSource>();
        sound.ButtonSource.clip = new AudioClip { name = "ButtonClick" };
        sound.MenuMusic = new AudioClip { name = "MenuMusic" };
        sound.IngameMusic = new AudioClip { name = "IngameMusic" };
        return sound;
    }

    /// <summary>
    /// A null parent leaves a root object, and roots are what a scene load destroys. The object is
    /// registered with the host as soon as it is constructed.
    /// </summary>
    static GameObject Make(string name, Transform parent, bool active = true)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent);
        gameObject.SetActive(active);
        return gameObject;
    }

    /// <summary>
    /// Puts the object on the report printed after each tap.
    /// </summary>
    static GameObject Show(GameObject gameObject)
    {
        // Returns its argument, so calls can be chained as in Show(Make(...)).
        shown.Add(gameObject);
        return gameObject;
    }
}

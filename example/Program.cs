// The host example: does Unity's part for the game. It builds each scene in code, wired as the
// Inspector would, and plays it from commands typed one a line (see README.md).
using System;
using System.Linq;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

/// <summary>
/// Holds the whole host. Main feeds typed lines to Run until input ends or Application.Quit sets
/// Engine.quit. Start registers the scenes and loads the menu. The private builders create each
/// scene's objects, and the next Engine.Frame wakes and starts them.
/// </summary>
public static class Game
{
    public static void Main()
    {
        Start();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) Run(line);
    }

    public static void Start()
    {
        // A scene's position in this list is its build index: MainMenu is 0, bus Selection 1,
        // LevelSlection 2, and Level1 to Level10 are 3 to 12. So loading by name or by number, and
        // Engine.scenes[Application.loadedLevel], all agree. Each Select call gets its own n, so
        // every level's closure builds its own number.
        Engine.scenes = new[] { ("MainMenu", (Action)MainMenu), ("bus Selection", BusSelection), ("LevelSlection", LevelSelection) }
            .Concat(Enumerable.Range(1, 10).Select(n => ("Level" + n, (Action)(() => Level(n))))).ToList();
        // Without this, Advertisement.IsReady stays false; the tests call Engine.Reset and skip
        // this step to reach the no-ad branch.
        Advertisement.Initialize("1234567", true);
        // LoadLevel only records index 0; Frame(0) then builds MainMenu and runs its Awake and
        // Start with no game time passing.
        Application.LoadLevel("MainMenu");
        Engine.Frame(0);
    }

    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // Each second of wait runs 30 frames of 1/30 s, truncated, plus the frame at the end of
        // Run. So wait 1 gives 31 frames and wait 0 gives one. A bare wait, or one whose number
        // does not parse, reaches the usage line.
        if (words[0] == "wait" && words.Length > 1 && float.TryParse(words[1], out float seconds))
            for (int i = (int)(seconds * 30); i > 0; i--) Engine.Frame(1 / 30f);
        else if (words[0] == "show")
        {
            // Application.loadedLevel indexes the list directly, so show needs some scene to be
            // loaded.
            Console.WriteLine("Scene: " + Engine.scenes[Application.loadedLevel].name);
            foreach (var g in Engine.objects.Where(g => g.activeInHierarchy))
            {
                var text = g.GetComponent<Text>();
                // The bool conversion of Object makes a missing Text print only the name.
                Console.WriteLine("  " + g.name + (text ? ": " + text.text : ""));
            }
        }
        else if (words.Length < 2 || words[0] == "wait") Console.WriteLine("Usage: <object> <method> [number], enter|exit <zone> <object>, wait <seconds>, show");
        else if (words[0] == "enter" || words[0] == "exit")
        {
            // Both names are looked up among active objects only. The collider passed is the other
            // object's first Collider, or null if it has none. Nothing is sent if either lookup
            // fails, and Find prints each miss.
            GameObject zone = Find(words[1]), other = words.Length > 2 ? Find(words[2]) : null;
            if (zone && other) zone.SendMessage(words[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", other.GetComponent<Collider>());
        }
        else
        {
            var target = Find(words[0]);
            // A third word that parses as int becomes the message argument, as in
            // levelButtonClicked 3. Otherwise null goes, and Engine.Call drops it for methods
            // without parameters.
            if (target) target.SendMessage(words[1], words.Length > 2 && int.TryParse(words[2], out int number) ? number : null);
        }
        // Every command ends with one frame, including show and usage. This lets the message's
        // deferred effects land before the next command: loads, destroys, and Awake and Start of
        // newly shown objects.
        Engine.Frame(1 / 30f);
    }

    /// <summary>
    /// Only active objects are found; a miss is printed and gives null.
    /// </summary>
    static GameObject Find(string name)
    {
        var g = GameObject.Find(name);
        if (!g) Console.WriteLine("No active object " + name);
        return g;
    }

    /// <summary>
    /// activeInHierarchy also needs every parent active, so a child made here under a hidden parent
    /// stays hidden.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent);
        g.SetActive(active);
        return g;
    }

    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component, new() =>
        Obj(name, parent, active).AddComponent<T>();

    static Text Label(string name, string text, Transform parent = null)
    {
        var label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    static void MainMenu()
    {
        Add<MainMenuHandler>("MainMenu");
        Add<GoogleMobileAdsDemoScript>("Ads");
    }

    /// <summary>
    /// Only Bus1 starts shown. The tests read busPrices as the prices of Bus2, Bus3 and Bus4.
    /// </summary>
    static void BusSelection()
    {
        Add<AudioSource>("BgMusic");
        var handler = Add<BusSelectionHandler>("BusSelection");
        handler.bus1 = Obj("Bus1");
        handler.bus2 = Obj("Bus2", null, false);
        handler.bus3 = Obj("Bus3", null, false);
        handler.bus4 = Obj("Bus4", null, false);
        handler.leftButton = Obj("Left");
        handler.rightButton = Obj("Right");
        handler.buyButton = Obj("Buy", null, false);
        handler.selectbutton = Obj("Select");
        handler.busPrice = Label("BusPrice", "Owned");
        handler.busPrices = new[] { 1000, 2000, 3000 };
        handler.buyDialogue = Obj("BuyDialog", null, false);
        handler.NotEnoughCashDialog = Obj("NotEnoughCashDialog", null, false);
        handler.videoButton = Obj("VideoButton");
        handler.userCashText = Label("UserCash", "");
        handler.unlock = Obj("UnlockAll");
    }

    static void LevelSelection()
    {
        Add<AudioSource>("BgMusic");
        // locks[0] to locks[9] are Lock1 to Lock10, in that order.
        Add<LevelHandlerScript>("LevelSelection").locks = Enumerable.Range(1, 10).Select(i => Obj("Lock" + i)).ToArray();
        Add<Image>("Loading").enabled = false;
        Add<GoogleMobileAdsDemoScript>("Ads");
    }

    /// <summary>
    /// Odd levels get a one-passenger stop and a FinalPosition shown from the start. Even levels
    /// get a three-passenger gate stop with its own camera, and a hidden FinalPosition that the
    /// gate is given.
    /// </summary>
    static void Level(int n)
    {
        Add<AudioSource>("BgMusic");
        Add<GoogleMobileAdsDemoScript>("Ads");
        var camera = Add<RCC_Camera>("MainCamera");
        Add<RCC_MobileButtons>("MobileButtons");
        var pause = Add<PauseMenuScript>("PauseMenu");
        pause.buttoncheck = Obj("ButtonCheck", pause.transform);
        pause.steercheck = Obj("SteerCheck", pause.transform);

        var game = Add<GameplayScript>("Gameplay");
        game.pauseMenu = pause.gameObject;
        game.TimeText = Label("Timer", "");
        game.LevelTime = 120;
        var complete = Add<GameCompletehanlder>("GameComplete", null, false);
        complete.userCashText = Label("RewardCash", "", complete.transform);
        game.GameCompleteDialog = complete.gameObject;
        game.GameFailDialog = Add<GameOverScript>("GameOver", null, false).gameObject;
        // taxis[0] to taxis[3] become Taxi1 to Taxi4. All start hidden, tagged Player, with a
        // Rigidbody and a Collider.
        var taxis = Enumerable.Range(1, 4).Select(i => Obj("Taxi" + i, null, false)).ToArray();
        foreach (var taxi in taxis)
        {
            taxi.tag = "Player";
            taxi.AddComponent<Rigidbody>();
            taxi.AddComponent<Collider>();
        }
        game.Taxi1 = taxis[0];
        game.Taxi2 = taxis[1];
        game.Taxi3 = taxis[2];
        game.Taxi4 = taxis[3];
        var arrow = Add<LookAtTarget>("Arrow");

        var final = Stop<FinalPositionScript>("FinalPosition", "FinalPassenger", 1, n % 2 == 1);
        final.Characters = Obj("Characters", final.transform, false);
        Add<PassengerEndPositionFinal>("FinalZone").levelComplete = complete.gameObject;
        if (n % 2 == 1)
        {
            arrow.target = Stop<ParkingPositionScript>("Stop", "Passenger", 1).transform;
            Add<PassengerEndPosition>("StopZone");
            // Odd levels end here, so the gate wiring below is only for even n.
            return;
        }
        var gate = Stop<ParkingPositionScript1>("Stop", "Passenger", 3);
        gate.MainCamera = camera.gameObject;
        gate.ParkingCamera = Obj("ParkingCamera", null, false);
        gate.Buses = taxis;
        gate.OpenGateButton = Obj("OpenGate", null, false);
        gate.FinalPosition = final.gameObject;
        arrow.target = gate.transform;
        Add<PassengerEndPosition1>("StopZone");
    }

    // A stop: its fill image, child 0 a marker, and "Passengers" holding the passengers that walk in or out.
    static T Stop<T>(string name, string passenger, int passengers, bool active = true) where T : MonoBehaviour, new()
    {
        // The fill image is made at top level and hidden, not under the stop, so child 0 of the
        // stop is its marker.
        var stop = Add<T>(name, null, active);
        Obj(name + "Marker", stop.transform);
        var fill = Add<Image>(name + "Fill", null, false);
        // T must declare a public instance field named parkingImage that an Image can be stored
        // in; otherwise this line throws.
        typeof(T).GetField("parkingImage").SetValue(stop, fill); // each stop script has its own such field
        var group = Obj("Passengers", stop.transform);
        for (int i = 1; i <= passengers; i++)
        {
            // One passenger keeps the bare name, such as Passenger. Several are numbered from 1:
            // Passenger1, Passenger2, Passenger3.
            var walker = Obj(passengers == 1 ? passenger : passenger + i, group.transform);
            walker.tag = "Passengers";
            walker.AddComponent<Collider>();
            walker.AddComponent<Animator>();
            // The walker's splineMove starts disabled.
            walker.AddComponent<SWS.splineMove>().enabled = false;
        }
        return stop;
    }
}

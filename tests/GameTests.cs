/*
 * Plays the game end to end through the host, typing the same commands a console user would. Each
 * test checks active objects, label texts, PlayerPrefs, the loaded scene and the printed ad lines.
 * The constructor gives each test a fresh engine and a freshly started MainMenu. It clears the
 * game scripts' static flags and counters by hand, because Engine.Reset does not touch them. Tests
 * run one at a time, since the engine lists, PlayerPrefs, Time.timeScale and Console.Out are
 * shared by the whole process.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the scenes as the host example builds them, tapping and triggering as a player would.
public class GameTests
{
    /// <summary>
    /// Captures everything written to Console.Out in this test, so printed ad lines can be
    /// asserted; Console.Error is not captured.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        GameplayScript.isGameStarted = GameplayScript.isGameComplete = PauseMenuScript.isGamePaused = false;
        FinalPositionScript.PassengerCount = ParkingPositionScript.PassengerCount = ParkingPositionScript1.PassengerCount = 0;
        Console.SetOut(output);
        // Output is redirected before Reset and Start, so MainMenu's first frame is captured too.
        // Reset empties objects, prefs, the ad flag and the Chartboost cache. Game.Start then
        // initializes ads again and loads MainMenu.
        Engine.Reset();
        Game.Start();
    }

    static void Run(params string[] lines) { foreach (var line in lines) Game.Run(line); }
    /// <summary>
    /// The zero-length frame performs the pending load without advancing timers, unlike Run, which
    /// always adds a 1/30 s frame.
    /// </summary>
    static void Load(string scene) { Application.LoadLevel(scene); Engine.Frame(0); }
    static GameObject Find(string name) => GameObject.Find(name);
    /// <summary>
    /// False both for a hidden object and for a name that does not exist.
    /// </summary>
    static bool Active(string name) => Find(name);
    /// <summary>
    /// Throws if the object is hidden or has no Text.
    /// </summary>
    static string TextOf(string name) => Find(name).GetComponent<Text>().text;
    static string Scene => Engine.scenes[Application.loadedLevel].name;
    static int Pref(string key) => PlayerPrefs.GetInt(key);
    /// <summary>
    /// Reads Taxi1's Rigidbody.isKinematic, which these tests take as the sign of a parked bus,
    /// whichever bus is selected.
    /// </summary>
    static bool Parked => Object.FindObjectOfType<GameplayScript>().Taxi1.GetComponent<Rigidbody>().isKinematic;
    static string ArrowTarget => Object.FindObjectOfType<LookAtTarget>().target.gameObject.name;

    [Fact]
    public void MainMenuGivesANewPlayerCashAndPlayLoadsBusSelectionWithAnAd()
    {
        // Game.Start's MainMenu wrote 500 for a new player; the second half shows that an existing
        // value of 42 is kept.
        Assert.Equal(500, Pref("UserCash"));
        Run("MainMenu playButtonClicked");
        Assert.Equal("bus Selection", Scene);
        Assert.Contains("interstitial shown", output.ToString());

        PlayerPrefs.SetInt("UserCash", 42);
        Load("MainMenu");
        Assert.Equal(42, Pref("UserCash"));
    }

    [Fact]
    public void RightAndLeftCycleThroughTheFourBuses()
    {
        // Bus3 is owned beforehand. From Bus1, right shows Bus2, unowned at 1000, then Bus3,
        // owned. Two more rights pass Bus4 and wrap to Bus1. Left from Bus1 wraps back to Bus4 at
        // 3000.
        PlayerPrefs.SetInt("Bus3Status", 1);
        Load("bus Selection");
        Assert.True(Find("BgMusic").GetComponent<AudioSource>().isPlaying);
        Run("BusSelection rightButtonClicked");
        Assert.True(Active("Bus2") && !Active("Bus1") && Active("Buy") && !Active("Select"));
        Assert.Equal("1000", TextOf("BusPrice"));
        Run("BusSelection rightButtonClicked");
        Assert.True(Active("Bus3") && !Active("Buy") && Active("Select"));
        Assert.Equal("Owned", TextOf("BusPrice"));
        Run("BusSelection rightButtonClicked", "BusSelection rightButtonClicked");
        Assert.True(Active("Bus1") && !Active("Bus4"));
        Assert.Equal("Owned", TextOf("BusPrice"));
        Run("BusSelection leftButtonClicked");
        Assert.True(Active("Bus4") && !Active("Bus1"));
        Assert.Equal("3000", TextOf("BusPrice"));
    }

    [Fact]
    public void BuyingNeedsEnoughCashAndYesTakesThePrice()
    {
        Load("bus Selection");
        // Starting cash is 500, below Bus2's 1000, so buying opens the NotEnoughCash dialog and
        // hides the navigation.
        Run("BusSelection rightButtonClicked", "BusSelection buyButtonClicked");
        Assert.True(Active("NotEnoughCashDialog") && !Active("Left") && !Active("Buy"));
        Run("BusSelection OkButtonNotEnoughCash");
        Assert.True(!Active("NotEnoughCashDialog") && Active("Left") && Active("Buy"));

        // With 1500 the buy dialog opens. No changes nothing; Yes marks Bus2Status 1 and leaves
        // 1500 - 1000 = 500.
        PlayerPrefs.SetInt("UserCash", 1500);
        Run("BusSelection buyButtonClicked");
        Assert.True(Active("BuyDialog"));
        Run("BusSelection NoButtonClickedBuyDialog");
        Assert.True(!Active("BuyDialog") && Active("Right"));
        Assert.Equal(0, Pref("Bus2Status"));
        Run("BusSelection buyButtonClicked", "BusSelection YesButtonClickedBuyDialog");
        Assert.False(Active("BuyDialog"));
        Assert.Equal(1, Pref("Bus2Status"));
        Assert.Equal(500, Pref("UserCash"));
    }

    [Fact]
    public void SelectSavesAnOwnedBusAndOpensTheBuyingForALockedOne()
    {
        Load("bus Selection");
        // Select on the unowned Bus2 with 500 cash opens the not-enough dialog and stays put. Back
        // on Bus1, Select stores SelectedBus 1 and loads level selection.
        Run("BusSelection rightButtonClicked", "BusSelection SelectButtonClicked");
        Assert.True(Active("NotEnoughCashDialog"));
        Assert.Equal("bus Selection", Scene);
        Run("BusSelection OkButtonNotEnoughCash", "BusSelection leftButtonClicked", "BusSelection SelectButtonClicked");
        Assert.Equal(1, Pref("SelectedBus"));
        Assert.Equal("LevelSlection", Scene);
    }

    [Fact]
    public void AVideoAdAddsCashOnlyWhenOneIsReady()
    {
        Load("bus Selection");
        Assert.True(Active("VideoButton"));
        // Ads are ready from Game.Start, so the video adds 2000: 500 becomes 2500, and the label
        // gets a trailing space.
        Run("BusSelection ShowAd");
        Assert.Equal(2500, Pref("UserCash"));
        Assert.Equal("2500 ", TextOf("UserCash"));
        Assert.Contains("video ad shown", output.ToString());

        // Reset leaves ads uninitialized and prefs empty, with no MainMenu to write UserCash. So
        // the button is hidden and ShowAd writes no cash.
        Engine.Reset();
        Load("bus Selection");
        Assert.False(Active("VideoButton"));
        Run("BusSelection ShowAd");
        Assert.False(PlayerPrefs.HasKey("UserCash"));
    }

    [Fact]
    public void UnlockAllVehiclesOwnsEveryBus()
    {
        Load("bus Selection");
        // After unlocking, right shows Bus2 and Select stores 2 even though no purchase was made.
        Run("BusSelection unlockAllVehicles", "BusSelection rightButtonClicked", "BusSelection SelectButtonClicked");
        Assert.Equal(new[] { 1, 1, 1 }, new[] { Pref("Bus2Status"), Pref("Bus3Status"), Pref("Bus4Status") });
        Assert.Equal(2, Pref("SelectedBus"));
    }

    [Fact]
    public void LevelChoiceOpensTheUnlockedLevelsAndLoadsTheChosenOne()
    {
        // With totalLevels 3, Lock1 to Lock3 hide and Lock4 to Lock10 stay shown; Range(4, 7) is 4
        // through 10.
        PlayerPrefs.SetInt("totalLevels", 3);
        Load("LevelSlection");
        Assert.Equal(Enumerable.Range(4, 7), Enumerable.Range(1, 10).Where(i => Active("Lock" + i)));
        // Runs 31 frames, about a second, after which the Chartboost interstitial at Default has
        // printed. The stub prints only locations cached first.
        Run("wait 1");
        Assert.Contains("Chartboost: interstitial shown at Default", output.ToString());
        var loading = Find("Loading").GetComponent<Image>();
        Run("LevelSelection levelButtonClicked 3");
        Assert.True(loading.enabled);
        Assert.Equal(3, Pref("CurrentLevel"));
        Assert.Equal("Level3", Scene);

        Load("LevelSlection");
        Run("LevelSelection backButtonClicked");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void ALevelShowsTheSelectedTaxiAndCountsDownToGameOver()
    {
        PlayerPrefs.SetInt("SelectedBus", 3);
        Load("Level1");
        Assert.True(Active("Taxi3") && !Active("Taxi1") && Active("dumpster2(Clone)"));
        Assert.Same(Find("Taxi3").transform, Object.FindObjectOfType<RCC_Camera>().playerCar);
        // Two usage lines come from the bare wait and from "wait 1s". Timer holds only a Text, so
        // its no-receiver line goes to Console.Error and is not counted.
        Run("wait", "wait 1s", "Timer none x");
        Assert.Equal(2, output.ToString().Split("Usage").Length - 1);
        // Load took zero time, and the three lines above took one frame each. With wait 56's 1681
        // frames, about 56.13 s have passed and about 63.9 s of the 120 remain, shown as 1 : 03.
        Run("wait 56");
        Assert.Equal("1 : 03", TextOf("Timer"));
        Assert.False(Active("GameOver"));
        // Another 65 s passes the 120 s limit, so GameOver shows, time stops at scale 0 and an
        // interstitial prints.
        Run("wait 65");
        Assert.True(Active("GameOver"));
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("interstitial shown", output.ToString());
    }

    [Fact]
    public void ThePauseMenuStopsTheTimerAndKeepsTheControlChoice()
    {
        Load("Level1");
        Run("Gameplay pauseButtonClicked");
        Assert.True(Active("PauseMenu"));
        string time = TextOf("Timer");
        // While paused, two seconds of frames leave the timer text unchanged; steerClicked stores
        // 2 as Controllers.
        Run("wait 2", "PauseMenu steerClicked");
        Assert.Equal(time, TextOf("Timer"));
        Assert.Equal(2, Pref("Controllers"));
        Assert.True(Active("ButtonCheck") && !Active("SteerCheck"));
        Run("PauseMenu resumeButonClicked", "wait 2");
        Assert.False(Active("PauseMenu"));
        Assert.NotEqual(time, TextOf("Timer"));

        var before = Find("Gameplay");
        // Restart reloads Level1, so the old Gameplay object reads false. The new scene's mobile
        // buttons take controller 2 from the saved preference.
        Run("Gameplay pauseButtonClicked", "PauseMenu restartButtonClicked");
        Assert.False(before);
        Assert.Equal("Level1", Scene);
        Assert.Equal(2, Object.FindObjectOfType<RCC_MobileButtons>().controller);
        Run("Gameplay pauseButtonClicked", "PauseMenu homebuttonclicked");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void ThePickUpStopParksTheBusForItsPassenger()
    {
        Load("Level1");
        // Moving the stop to x 5, z 7 makes the later parking position checkable.
        Find("Stop").transform.position = new Vector3(5, 0, 7);
        var fill = Find("Stop").GetComponent<ParkingPositionScript>().parkingImage;
        // A passenger entering the stop shows no fill. A taxi held for half a second fills it
        // partway, and leaving resets it to 0 and hides it.
        Run("wait 1", "enter Stop Passenger", "wait 1");
        Assert.False(Active("StopFill"));
        Run("enter Stop Taxi1", "wait 0.5");
        Assert.InRange(fill.fillAmount, 0.2f, 0.8f);
        Run("exit Stop Taxi1");
        Assert.Equal(0, fill.fillAmount);
        Assert.False(Active("StopFill"));

        // A full second inside parks Taxi1 on the stop's x and z. It starts the passenger walking
        // with Ready set and points the arrow at FinalPosition.
        Run("enter Stop Taxi1", "wait 1");
        var taxi = Find("Taxi1").transform;
        Assert.True(Parked);
        Assert.Equal((5f, 7f), (taxi.position.x, taxi.position.z));
        Assert.True(Find("Passenger").GetComponent<SWS.splineMove>().enabled && Find("Passenger").GetComponent<Animator>().GetBool("Ready"));
        Assert.Equal("FinalPosition", ArrowTarget);
        // The taxi entering StopZone changes nothing. The passenger's arrival hides the passenger
        // and the stop, shows FinalPosition and unparks the taxi.
        Run("enter StopZone Taxi1");
        Assert.True(Active("Stop"));
        Run("enter StopZone Passenger");
        Assert.True(!Active("Passenger") && !Active("Stop") && Active("FinalPosition"));
        Assert.False(Parked);
    }

    [Fact]
    public void TheGateStopWaitsForThreePassengers()
    {
        Load("Level2");
        // On an even level, parking switches to the parking camera and offers OpenGate.
        Run("enter Stop Taxi1", "wait 1");
        Assert.True(Active("ParkingCamera") && !Active("MainCamera") && Active("OpenGate"));
        Assert.True(Parked);
        // Two of three passengers are not enough; the third restores the main camera and shows
        // FinalPosition.
        Run("enter StopZone Passenger1", "enter StopZone Passenger2");
        Assert.True(Active("ParkingCamera") && !Active("FinalPosition"));
        Run("enter StopZone Passenger3");
        Assert.True(Active("MainCamera") && !Active("ParkingCamera") && Active("FinalPosition") && !Active("Stop"));
        Assert.False(Parked);
        Assert.Equal("FinalPosition", ArrowTarget);
    }

    [Fact]
    public void TheDropOffCompletesTheLevel()
    {
        Load("Level1");
        // Picks up on Level1, then parks at FinalPosition for a second; the final walker and
        // Characters stay hidden at first.
        Run("wait 1", "enter Stop Taxi1", "wait 1", "enter StopZone Passenger", "enter FinalPosition Taxi1", "wait 1");
        var walker = Find("FinalPassenger").GetComponent<SWS.splineMove>();
        Assert.True(Parked && !walker.enabled && !Active("Characters"));
        // A further 1.5 s starts the final walker and shows Characters.
        Run("wait 1.5");
        Assert.True(walker.enabled && Active("Characters"));
        Run("enter FinalZone FinalPassenger");
        Assert.True(Active("GameComplete"));
        // The reward is 500, so cash goes from 500 to 1000, and both CurrentLevel and totalLevels
        // become 2.
        Assert.Equal("500", TextOf("RewardCash"));
        Assert.Equal(new[] { 1000, 2, 2 }, new[] { Pref("UserCash"), Pref("CurrentLevel"), Pref("totalLevels") });
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void TheLevelCompleteAndGameOverDialogsLeadOn()
    {
        PlayerPrefs.SetInt("CurrentLevel", 3);
        Load("Level3");
        // Next from Level3 with CurrentLevel 3 loads Level4 and restores time. From Level10 it
        // returns to MainMenu instead.
        Run("Gameplay ShowGameComplete", "GameComplete Next");
        Assert.Equal("Level4", Scene);
        Assert.Equal(1, Time.timeScale);
        PlayerPrefs.SetInt("CurrentLevel", 10);
        Load("Level10");
        Run("Gameplay ShowGameComplete", "GameComplete Next");
        Assert.Equal("MainMenu", Scene);

        Load("Level4");
        Run("Gameplay ShowGameComplete", "GameComplete restart");
        Assert.Equal("Level4", Scene);
        Assert.False(Active("GameComplete"));
        Run("Gameplay ShowGameComplete", "GameComplete Home");
        Assert.Equal("MainMenu", Scene);
        Assert.Contains("Chartboost: interstitial shown at Level Complete", output.ToString());

        Load("Level1");
        Run("Gameplay ShowGameOver", "GameOver Restart");
        Assert.Equal("Level1", Scene);
        Assert.False(Active("GameOver"));
        Run("Gameplay ShowGameOver", "GameOver Home");
        Assert.Equal("MainMenu", Scene);
        Assert.Equal(1, Time.timeScale);
    }

    [Theory]
    [InlineData("ShowGameComplete", "GameComplete", true)]
    [InlineData("ShowGameComplete", "GameComplete", false)]
    [InlineData("ShowGameOver", "GameOver", true)]
    [InlineData("ShowGameOver", "GameOver", false)]
    [InlineData("pauseButtonClicked", "PauseMenu", true)]
    [InlineData("pauseButtonClicked", "PauseMenu", false)]
    public void ExitShowsAVideoAdWhenOneIsReadyElseAnInterstitialAndQuits(string open, string dialog, bool adReady)
    {
        // Reset without Game.Start leaves ads uninitialized, so IsReady is false and the fallback
        // interstitial is expected.
        if (!adReady) Engine.Reset();
        Load("Level1");
        Run("Gameplay " + open);
        // Clears earlier output, so the comparison sees exactly the exit command's line.
        output.GetStringBuilder().Clear();
        Run(dialog + " exitbuttonclicked");
        Assert.Equal((adReady ? "Unity Ads: video ad shown" : "Google Mobile Ads: interstitial shown") + Environment.NewLine, output.ToString());
        Assert.True(Engine.quit);
    }

    [Fact]
    public void TheArrowTurnsSmoothlyTowardItsTarget()
    {
        Load("Level1");
        // The arrow sits at the origin and the stop lies along +x, a turn of 90 degrees about y.
        // Yaw reads that angle back from the pure-yaw quaternion.
        Find("Stop").transform.position = new Vector3(10, 0, 0);
        var arrow = Find("Arrow").transform;
        float Yaw() => 2 * MathF.Atan2(arrow.rotation.y, arrow.rotation.w) * 180 / MathF.PI;
        // wait 0 still runs Run's single frame, leaving the arrow only partway round: 10 to 30
        // degrees.
        Run("wait 0");
        Assert.InRange(Yaw(), 10f, 30f);
        Run("wait 2");
        Assert.InRange(Yaw(), 89f, 91f);
    }
}

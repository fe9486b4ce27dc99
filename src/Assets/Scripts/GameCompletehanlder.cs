/*
 * Runs the level complete screen. On start it freezes time, adds a 500 cash reward to the stored
 * UserCash, and caches a Chartboost interstitial that it shows a second later. Next loads the
 * scene named after the stored CurrentLevel, which GameplayScript.ShowGameComplete has already
 * advanced.
 */
using UnityEngine;
using UnityEngine.UI;
using ChartboostSDK;

public class GameCompletehanlder : MonoBehaviour
{
    int nextLevel;
    public Text userCashText;

    void Start()
    {
       
        Time.timeScale = 0;
        GetLevelWinPrice(500);
        
       
        Chartboost.cacheInterstitial(CBLocation.LevelComplete);
        Invoke("showChartboost", 1);
       
    }

    void showChartboost() {
        Chartboost.showInterstitial(CBLocation.LevelComplete);
    
    }

    void Update()
    {

    }
    public void Home()
    {
        showChartboost();
        Application.LoadLevel("MainMenu");
    }
    public void Next()
    {
        Time.timeScale = 1f;
        nextLevel = PlayerPrefs.GetInt("CurrentLevel");
        // A CurrentLevel above 10 means the last level was cleared, so play returns to the main
        // menu; otherwise, for example, 4 loads Level4.
        if (nextLevel>10)
        {
            Application.LoadLevel("MainMenu");

        }
        else
        Application.LoadLevel("Level" + nextLevel);
        print("Next Level is " + nextLevel);
    }
    public void restart()
    {
        // The reload is requested first and Time.timeScale is restored to 1, so the reloaded scene
        // does not start frozen.
        Application.LoadLevel(Application.loadedLevel);
        Time.timeScale = 1f;
    }
    void GetLevelWinPrice(int cashPrice)
    {
        // The label shows the reward amount, not the new total.
        userCashText.text = string.Empty+cashPrice;

        int userCash = PlayerPrefs.GetInt("UserCash");
        userCash = userCash + cashPrice;
        PlayerPrefs.SetInt("UserCash",userCash);
    }

    public void exitbuttonclicked()
    {
       
        // Tries a Unity Ads video first and falls back to the GoogleMobileAdsDemoScript
        // interstitial; Application.Quit is called right after either one.
        if (UnityEngine.Advertisements.Advertisement.IsReady("video"))
        {

            UnityEngine.Advertisements.Advertisement.Show("video");

        }
        else
        {
            FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();
        }
        Application.Quit();
    }

}

/*
 * Runs the level selection screen. It locks every level button, then unlocks the first totalLevels
 * of them; GameplayScript.ShowGameComplete raises that value. Picking a level stores CurrentLevel,
 * shows the loading image and loads LevelN, and a Chartboost interstitial is cached on start and
 * shown a second later.
 */
using UnityEngine;
using UnityEngine.UI;
using ChartboostSDK;

public class LevelHandlerScript : MonoBehaviour {

    public GameObject[] locks;


	void Start () {
        int music = PlayerPrefs.GetInt("Music", 0);
        if (music == 0)
        {
            GameObject.Find("BgMusic").GetComponent<AudioSource>().Play();

        }
        else{
            GameObject.Find("BgMusic").GetComponent<AudioSource>().Stop();
        }

        Time.timeScale = 1f;
        int levelsCount = PlayerPrefs.GetInt("totalLevels", 1);

        // Expects at least ten entries in locks; the unlock loop below is also limited by
        // locks.Length.
        for (int i = 0; i < 10; i++) {
            locks[i].SetActive(true);
        }


        // With the default totalLevels of 1 only locks[0] is hidden, while a value of 4 opens
        // indices 0 to 3.
        for (int j = 0; j < levelsCount && j < locks.Length; j++)
        {
            locks[j].SetActive(false);
        }

        Chartboost.cacheInterstitial(CBLocation.Default);
        Invoke("showChartboost", 1);
	}

    void showChartboost()
    {
        
        Chartboost.showInterstitial(CBLocation.Default);
        
    }

    public void levelButtonClicked(int levelNo)
    {
        PlayerPrefs.SetInt("CurrentLevel", levelNo);

        GameObject.Find("Loading").GetComponent<Image>().enabled = true;

        Application.LoadLevel("Level" + levelNo);
    }

    public void backButtonClicked() {
        FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();
        Application.LoadLevel("MainMenu");
    }

    
}

/*
 * Runs the pause menu. On start it clears the static isGamePaused flag, which GameplayScript reads
 * to stop its timer, and applies the stored Controllers choice to RCC_MobileButtons. Resume,
 * restart and home clear the flag and set Time.timeScale back to 1. The two controller handlers
 * store the choice so Start applies it again on the next load.
 */
using UnityEngine;

public class PauseMenuScript : MonoBehaviour {

    public static bool isGamePaused;
    public GameObject buttoncheck,steercheck;

	void  Start () {
        isGamePaused = false;
        // Controllers 1, the default, applies ChangeController(0) and shows steercheck, while 2
        // applies ChangeController(2) and shows buttoncheck; any other stored value changes
        // nothing.
        if (PlayerPrefs.GetInt("Controllers", 1) == 1)
        {
            FindObjectOfType<RCC_MobileButtons>().ChangeController(0);
            buttoncheck.SetActive(false);
            steercheck.SetActive(true);
        }
        if (PlayerPrefs.GetInt("Controllers", 1) == 2)
        {
            FindObjectOfType<RCC_MobileButtons>().ChangeController(2);
            buttoncheck.SetActive(true);
            steercheck.SetActive(false);
        }
	}

    public void resumeButonClicked() {

        gameObject.SetActive(false);
        Time.timeScale = 1f;
        gameObject.SetActive(false);

        isGamePaused = false;
    }

    public void restartButtonClicked() {

        Application.LoadLevel(Application.loadedLevel);
        Time.timeScale = 1f;
        // The static flag outlives the scene load, so it is cleared here along with the time
        // scale.
        isGamePaused = false;
    }

    public void homebuttonclicked()
    {
        FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();
        Application.LoadLevel("mainMenu");
        Time.timeScale = 1f;
        isGamePaused = false;
    }

    public void exitbuttonclicked() {

        // Tries a Unity Ads video first and falls back to the GoogleMobileAdsDemoScript
        // interstitial before quitting.
        if (UnityEngine.Advertisements.Advertisement.IsReady("video"))
        {

        UnityEngine.Advertisements.Advertisement.Show("video");
        
        }
        else {
            FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();
        }
        Application.Quit();
    }

    // Controllers

    public void buttonClicked()
    {
        // Stores the choice so that Start applies the same controller on the next load.
        PlayerPrefs.SetInt("Controllers", 1);
        FindObjectOfType<RCC_MobileButtons>().ChangeController(0);
        buttoncheck.SetActive(false);
        steercheck.SetActive(true);
    }
    public void steerClicked() {
        // Stores the choice so that Start applies the same controller on the next load.
        PlayerPrefs.SetInt("Controllers", 2);
        FindObjectOfType<RCC_MobileButtons>().ChangeController(2);
        buttoncheck.SetActive(true);
        steercheck.SetActive(false);
    }

}

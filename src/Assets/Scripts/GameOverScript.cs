/*
 * Runs the game-over screen. It freezes time and shows an interstitial on start. Home and Restart
 * set Time.timeScale back to 1 before loading a scene, and exit shows an ad before quitting.
 */
using UnityEngine;
using UnityEngine.UI;
public class GameOverScript : MonoBehaviour {

    public Text cashText;
	void  Start () {
        Time.timeScale = 0f;
      FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();
	}

    public void Home() {
  
        Time.timeScale = 1f;
        Application.LoadLevel("MainMenu");
    }

    public void Restart(){
        
        Time.timeScale = 1f;
        // Restart shows another interstitial before reloading the current scene.
        FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();
        Application.LoadLevel(Application.loadedLevel); 

    }


    public void exitbuttonclicked()
    {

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

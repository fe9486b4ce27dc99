using UnityEngine; 
using UnityEngine.UI;

public class MainMenuHandler : MonoBehaviour {
    int t;
	
	void Awake () {

   }
	// Use this for initialization
	void Start () {

        // Seeds starting cash only on first run, so an existing balance is kept.
        if (!PlayerPrefs.HasKey("UserCash"))
        PlayerPrefs.SetInt("UserCash", 500);
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    public void playButtonClicked(){
        
        Application.LoadLevel("bus Selection");
        FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();
        print("levelLoaded");


    }
}

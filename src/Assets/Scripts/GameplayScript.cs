/*
 * Runs a level. On start it activates the taxi chosen by SelectedBus and points the RCC_Camera at
 * it. Each frame it then counts LevelTime down while the game is not paused, showing the time as
 * minutes and seconds. Reaching zero shows the fail dialog, while FinalPositionScript calls
 * ShowGameComplete, which advances CurrentLevel and totalLevels. Both outcomes set isGameComplete
 * and freeze time.
 */
using UnityEngine; 
using UnityEngine.UI;
public class GameplayScript : MonoBehaviour {

    /// <summary>
    /// Static flags outlive scene loads, so Start resets both of them on every load.
    /// </summary>
    public static bool isGameStarted;
    public static bool isGameComplete;
    public Text TimeText;
    public GameObject pauseMenu; 
    public float LevelTime;
    float currentTime;
    public GameObject GameCompleteDialog;
    public GameObject GameFailDialog;
    public GameObject Taxi1,Taxi2,Taxi3,Taxi4;

    GameObject env;

    public void Awake(){
        // Spawns one copy of the dumpster2 prefab from Resources each time the scene loads.
        env = Instantiate(Resources.Load("dumpster2")) as GameObject;
      
        
    }

    void Start()
    {
     
        Time.timeScale = 1f;
        // Here 1, the default, turns the music on and 2 turns it off; any other stored value, such
        // as 0, leaves BgMusic as it is.
        if (PlayerPrefs.GetInt("Music", 1) == 1)
        {
            GameObject.Find("BgMusic").GetComponent<AudioSource>().Play();

        }
        if (PlayerPrefs.GetInt("Music", 1) == 2)
        {
            GameObject.Find("BgMusic").GetComponent<AudioSource>().Stop();
        }





        isGameStarted = true;
        isGameComplete = false;
        currentTime = LevelTime;

        // A value outside 1 to 4 activates no taxi and leaves the camera target unchanged.
        int selectedBus = PlayerPrefs.GetInt("SelectedBus",1);

        if (selectedBus == 1)
        {
            Taxi1.SetActive(true);
           
            FindObjectOfType<RCC_Camera>().playerCar = Taxi1.transform;
        }
        if (selectedBus == 2)
        {
            FindObjectOfType<RCC_Camera>().playerCar = Taxi2.transform;
            Taxi2.SetActive(true);
        }
        if (selectedBus == 3)
        {
            FindObjectOfType<RCC_Camera>().playerCar = Taxi3.transform;
            Taxi3.SetActive(true);
        }
        if (selectedBus == 4)
        {
            FindObjectOfType<RCC_Camera>().playerCar = Taxi4.transform;
            Taxi4.SetActive(true);
        }

        pauseMenu.SetActive(false);

    }

    public void pauseButtonClicked() {

        // Only the static flag stops the timer here; Time.timeScale is left unchanged.
        PauseMenuScript.isGamePaused = true;
        
        if (UnityEngine.Advertisements.Advertisement.IsReady("video"))
        {

            UnityEngine.Advertisements.Advertisement.Show("video");

        }
        else
        {
            FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();
        }
        pauseMenu.SetActive(true);
    
    }

	void Update () {
	
        // The timer runs only while the game has started, time is left and the game is not paused.
        // The else branch fires once, because ShowGameOver sets isGameComplete.
        if (isGameStarted &&  currentTime >0 && !PauseMenuScript.isGamePaused)
        {
            currentTime = currentTime - Time.deltaTime;
            TimeText.text = ToMinuteSeconds(currentTime);
        }


        else if (isGameStarted && !isGameComplete &&  currentTime <= 0 && !PauseMenuScript.isGamePaused)
        {
            ShowGameOver();
        }
	}

    public void ShowGameOver()
    {
        isGameComplete = true;
        GameFailDialog.SetActive(true);
        Time.timeScale = 0f;
    }

    public void ShowGameComplete() {
        
        // For example, a stored CurrentLevel of 3 becomes 4. totalLevels only grows, so replaying
        // an earlier level never lowers it.
        int nextLevel = PlayerPrefs.GetInt("CurrentLevel", 1) + 1;
        PlayerPrefs.SetInt("CurrentLevel", nextLevel);
        PlayerPrefs.SetInt("totalLevels", Mathf.Max(nextLevel, PlayerPrefs.GetInt("totalLevels", 1)));
        isGameComplete = true;
        GameCompleteDialog.SetActive(true);
        Time.timeScale = 0f;
    }

    /// <summary>
    /// Truncates to whole seconds and pads seconds below 10: 75.9 gives "1 : 15" and 65 gives "1 :
    /// 05".
    /// </summary>
    private string ToMinuteSeconds(float time)
    {
        int minute = (int)time / 60;
        int seconds = (int)time % 60;


        if (seconds < 10)
        {
            return minute + " : 0" + seconds;
        }
        else {
            return minute + " : " + seconds;
        }

       
    }
}

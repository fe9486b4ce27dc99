/*
 * Drives the vehicle selection screen. A 1-based counter tracks which of the four bus objects is
 * visible, and the arrow handlers swap the visible bus with wrap-around. After each move,
 * busStatus refreshes the price label and the buy or select button from the stored BusNStatus
 * flag. Buying goes through a confirmation dialog that hides the arrows and buy button until it is
 * answered, and a confirmed purchase writes the flag and deducts the price from the stored
 * UserCash. Selecting stores SelectedBus and loads the level selection scene; the gameplay and
 * parking scripts read that key to activate and find the chosen taxi.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;


public class BusSelectionHandler : MonoBehaviour {
    public GameObject leftButton, rightButton, bus1, bus2, bus3, bus4,bus5, buyButton,selectbutton;
    private int counter;
    public Text busPrice;
    /// <summary>
    /// Holds prices for buses 2 to 4 only, since bus 1 is free. Bus N uses index N-2, so bus 3
    /// reads busPrices[1].
    /// </summary>
    public int[] busPrices;
    public GameObject buyDialogue, NotEnoughCashDialog;
    public GameObject videoButton;
    /// <summary>
    /// Holds the last flag read by busStatus: 0 means locked and 1 means owned.
    /// </summary>
    private int status;
    public Text userCashText;
    public GameObject unlock;

    void Awake()
    {
    }

	void  Start () {

        // The counter is used directly in the BusNStatus key names, so it must stay within 1 to 4.
        counter = 1;
        // A stored Music value of 0, which is also the default when the key is unset, plays the
        // music; any other value stops it.
        int music = PlayerPrefs.GetInt("Music", 0);
        if (music == 0)
        {
            GameObject.Find("BgMusic").GetComponent<AudioSource>().Play();

        }
        else
        {
            GameObject.Find("BgMusic").GetComponent<AudioSource>().Stop();
        }

        // The reward video button is shown only if an ad is ready when the scene starts, and this
        // is not checked again later.
        if (Advertisement.IsReady())
        {
            videoButton.SetActive(true);
        }
        else {
            videoButton.SetActive(false);
        }

        // The level complete screen's Home path loads the main menu with Time.timeScale still at
        // 0, so it is reset to 1 here.
        Time.timeScale = 1f;

        // The defaults show the convention: bus 1 counts as owned, buses 2 to 4 as locked, and a
        // new player starts with 500 cash.
        int bus1Status = PlayerPrefs.GetInt("Bus1Status", 1);
        int bus2Status = PlayerPrefs.GetInt("Bus2Status", 0);
        int bus3Status = PlayerPrefs.GetInt("Bus3Status", 0);
        int bus4Status = PlayerPrefs.GetInt("Bus4Status", 0);
        int userCash = PlayerPrefs.GetInt("UserCash", 500);
        userCashText.text = userCash + " ";
    }
    /// <summary>
    /// Marks buses 2 to 4 as owned and switches the current view to the owned state, hiding the
    /// unlock button.
    /// </summary>
    public void unlockAllVehicles() {
        
         PlayerPrefs.GetInt("Bus1Status", 1);
         PlayerPrefs.SetInt("Bus2Status", 1);
         PlayerPrefs.SetInt("Bus3Status", 1);
         PlayerPrefs.SetInt("Bus4Status", 1);

        busPrice.text = "Owned";
        buyButton.SetActive(false);
        selectbutton.SetActive(true);
        unlock.SetActive(false);
    
    }

    /// <summary>
    /// The counter is not changed inside these blocks, so only the block for its current value
    /// runs, and 4 wraps to show bus 1.
    /// </summary>
    public void rightButtonClicked(){

        if (counter == 1)
        {
            bus1.SetActive(false);
            bus2.SetActive(true);
            
        }

        if (counter == 2)
        {
            bus2.SetActive(false);
            bus3.SetActive(true);
          
            
        }
        if (counter == 3)
        {
            bus3.SetActive(false);
            bus4.SetActive(true);

          

        }
        if (counter == 4)
        {
            bus4.SetActive(false);
            bus1.SetActive(true);
           

        }


        // Advances with wrap-around: 4 becomes 1, and any other value goes up by one, for example
        // 2 becomes 3.
        if (counter == 4)
        {
            counter = 1;
        }
        else {
            counter++;
        }

        busStatus(counter);

    }

    /// <summary>
    /// Works like rightButtonClicked in reverse: it hides the current bus, shows the previous one,
    /// and 1 wraps to 4.
    /// </summary>
    public void leftButtonClicked(){

        if (counter == 1)
        {
            bus1.SetActive(false);
            bus4.SetActive(true);
        }
        else if (counter == 2)
        {
            bus2.SetActive(false);
            bus1.SetActive(true);
        }
        else if (counter == 3)
        {
            bus3.SetActive(false);
            bus2.SetActive(true);
        }
        else if (counter == 4)
        {
            bus4.SetActive(false);
            bus3.SetActive(true);
        }

        if (counter == 1)
        {
            counter = 4;
        }
        else {
            counter--;
        }
        
        busStatus(counter);

    }

    /// <summary>
    /// A missing key reads as 0, so it counts as locked. Bus 1 ignores its flag and is always shown
    /// as owned. For other buses, a stored value other than 0 or 1 leaves the buttons unchanged.
    /// </summary>
    public void busStatus(int busNo)
    {
        status = PlayerPrefs.GetInt("Bus" + busNo + "Status");
        if (busNo != 1)
        {
            if (status == 0)
            {
                 buyButton.SetActive(true);
                 selectbutton.SetActive(false);
                 // For example, bus 2 shows busPrices[0] and bus 4 shows busPrices[2].
                 busPrice.text = busPrices[busNo-2]+string.Empty;

            }
            else if (status == 1)
            {
                buyButton.SetActive(false);
                busPrice.text = "Owned";
                selectbutton.SetActive(true);
            }

        }
        else if (busNo == 1) {
            buyButton.SetActive(false);
            selectbutton.SetActive(true);
            busPrice.text = "Owned";
           
        }

    }
    /// <summary>
    /// Compares the stored UserCash with the current bus's price and opens either the confirmation
    /// or the not-enough-cash dialog. Both paths hide the arrows and the buy button, so the
    /// carousel cannot move while a dialog is open. The counter-2 index expects a bus other than 1.
    /// </summary>
    public void buyButtonClicked() {

       int cashAmount = PlayerPrefs.GetInt("UserCash");
        if (cashAmount >= busPrices[counter-2])
        {
            buyDialogue.SetActive(true);
            hideLockedButtons();
        }
        else {
            NotEnoughCashDialog.SetActive(true);
            hideLockedButtons();
        }
    }

    public void hideLockedButtons()
    {
       buyButton.SetActive(false);
       leftButton.SetActive(false);
       rightButton.SetActive(false); 

    }
    private void ShowLockedButtons()
    {
         buyButton.SetActive(true);
         leftButton.SetActive(true);
         rightButton.SetActive(true); 

    }
    public void OkButtonNotEnoughCash() {

        NotEnoughCashDialog.SetActive(false);
        ShowLockedButtons();
    }
    /// <summary>
    /// Cancelling restores the arrows and the buy button and leaves the bus locked.
    /// </summary>
    public void NoButtonClickedBuyDialog(){
     buyDialogue.SetActive(false);
     ShowLockedButtons();
    }

    public void YesButtonClickedBuyDialog()
    {
        buyDialogue.SetActive(false);
        leftButton.SetActive(true);
        rightButton.SetActive(true);
        // A stored value of 1 is what busStatus and SelectButtonClicked later read as owned.
        PlayerPrefs.SetInt("Bus" + counter + "Status", 1);
        print("BUs"+counter+"unlocked");
        int cashAmount = PlayerPrefs.GetInt("UserCash");
        // For example, 1200 cash with a price of 1000 for bus 2 (busPrices[0]) stores 200.
        cashAmount = cashAmount - busPrices[counter-2];
        PlayerPrefs.SetInt("UserCash", cashAmount);
    }
   /// <summary>
   /// Bus 1 can be selected whatever its flag says. A locked bus goes to the buy flow instead of
   /// being selected.
   /// </summary>
   public void SelectButtonClicked() {
        
        int busStatus = PlayerPrefs.GetInt("Bus" + counter + "Status");
        
        if (busStatus == 1 || counter == 1)
        {
          
            PlayerPrefs.SetInt("SelectedBus", counter);
            print("Bus"+counter+"Selected");

            // GameplayScript reads SelectedBus to activate the matching taxi, and the parking
            // scripts use it to find the object named TaxiN.
            Application.LoadLevel("LevelSlection");
        }
        else {
            buyButtonClicked();
        }
    }

   /// <summary>
   /// Adds 2000 to the stored cash and updates the label right after calling Advertisement.Show.
   /// Nothing happens if no ad is ready.
   /// </summary>
   public void ShowAd(){
       if (Advertisement.IsReady()) { 
              Advertisement.Show();
            
              int cashAmount = PlayerPrefs.GetInt("UserCash");
              cashAmount = cashAmount+2000;
              PlayerPrefs.SetInt("UserCash", cashAmount);
              userCashText.text = cashAmount + " ";
            

        }
    }
   public void BackButtoClicked()
   {
       Application.LoadLevel("MainMenu");
   }
}

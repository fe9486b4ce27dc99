/*
 * Handles the last drop-off zone of a level. While the player's vehicle stays in this trigger, a
 * radial image fills. When it is full, the chosen taxi is snapped to this object's position and
 * rotation, frozen, and its passengers are released 1.5 seconds later. PassengerEndPositionFinal
 * increments the static PassengerCount as passengers arrive, and the first arrival completes the
 * level through GameplayScript.ShowGameComplete.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class FinalPositionScript : MonoBehaviour {

    bool isInParkingPosition;
    bool isReadyTostartParking;
    public Image parkingImage;
    private Rigidbody Bus;
    /// <summary>
    /// Static so that PassengerEndPositionFinal can increment it; Start resets it to 0 on every
    /// scene load.
    /// </summary>
    public static int PassengerCount;
    bool isPassengerIsInTheBus;
    public GameObject Characters;

    void Awake(){
       
        // The taxi is found by name one second later, so GameplayScript.Start must have activated
        // the taxi chosen by SelectedBus by then.
        Invoke("findBus", 1f);
    }

	void findBus(){

        Bus = GameObject.Find("Taxi"+PlayerPrefs.GetInt("SelectedBus", 1)).GetComponent<Rigidbody>();
    }

	void Start () {
        PassengerCount = 0;
      isPassengerIsInTheBus = false;
      isInParkingPosition = false;
      isReadyTostartParking = false;
	}
	
	void Update () {

        // fillAmount rises by Time.deltaTime per frame, so it fills in about one second of scaled
        // time. The first frame after it reaches 1 calls ActivateParking, and
        // isReadyTostartParking then keeps both branches off.
        if (isInParkingPosition && (parkingImage.fillAmount < 1) && !isReadyTostartParking)
        {
            parkingImage.fillAmount = parkingImage.fillAmount + Time.deltaTime;
        }
        else if (isInParkingPosition && !isReadyTostartParking)
        {
            ActivateParking();

        }

        // PassengerCount stays at 1 after the first arrival, so the flag is what keeps the level
        // from being completed again on every frame.
        if (PassengerCount == 1 &&  !isPassengerIsInTheBus)
        {

            DriveBusAgain();

        }
	}
    void DriveBusAgain() {
        isPassengerIsInTheBus = true;
        FindObjectOfType<GameplayScript>().ShowGameComplete();
        print("Reached");
    
    }


    void ActivateParking()
    {
        parkingImage.fillAmount = 0f;
        isReadyTostartParking = true;


            // Keeps the taxi's own height but takes this zone's x, z and rotation. isKinematic
            // stops physics from moving the taxi while passengers get off.
            Bus.transform.position = new Vector3(transform.position.x, Bus.transform.position.y, transform.position.z);
            Bus.transform.rotation = transform.rotation;
            Bus.isKinematic = true;

        // Hides the zone's first child once parking has started.
        transform.GetChild(0).gameObject.SetActive(false);
        Invoke("DoorOpenButtonClicked", 1.5f);

    }
    

    /// <summary>
    /// Enables Characters, then starts only the first child under the Passengers child: its
    /// splineMove is enabled and its Animator gets Ready set to true.
    /// </summary>
    public void DoorOpenButtonClicked() {

        Characters.SetActive(true);
        GameObject passengers = transform.FindChild("Passengers").gameObject;
        passengers.transform.GetChild(0).GetComponent<SWS.splineMove>().enabled = true;
        passengers.transform.GetChild(0).GetComponent<Animator>().SetBool("Ready", true);

    }



    /// <summary>
    /// Only colliders tagged Player start the fill.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Collider>().tag.Equals("Player"))
        {
            isInParkingPosition = true;
            parkingImage.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Leaving the zone resets the fill, so the driver has to stay inside for the whole second.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.GetComponent<Collider>().tag.Equals("Player"))
        {
            isInParkingPosition = false;
            parkingImage.fillAmount = 0f;
            parkingImage.gameObject.SetActive(false);
           

        }
    }
}

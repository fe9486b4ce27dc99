/*
 * Handles the first pickup stop. While the player's vehicle stays in this trigger, a radial image
 * fills. When it is full, the chosen taxi is snapped into place and frozen, and the first
 * passenger starts walking. PassengerEndPosition increments the static PassengerCount as
 * passengers arrive. The first arrival unfreezes the taxi, disables this stop, enables
 * FinalPosition and points LookAtTarget at it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ParkingPositionScript : MonoBehaviour {

    bool isInParkingPosition;
    bool isReadyTostartParking;
    public Image parkingImage;
    private Rigidbody Bus;
    /// <summary>
    /// Static and shared with PassengerEndPosition; Start resets it on every load.
    /// </summary>
    public static int PassengerCount;
    private GameObject finalPosition;
    bool isPassengerIsInTheBus;

    void Awake() {
        // GameObject.Find does not return inactive objects, so FinalPosition must be active when
        // this runs; Start hides it afterwards.
        finalPosition = GameObject.Find("FinalPosition");
    }

	void Start () {
        PassengerCount = 0;
        isPassengerIsInTheBus = false;
        finalPosition.SetActive(false);
      isInParkingPosition = false;
      isReadyTostartParking = false;
      
        // The taxi is looked up by name after one second, so GameplayScript.Start must have
        // activated it by then.
        Invoke("findBus", 1f);
	}
    void findBus()
    {
        Bus = GameObject.Find("Taxi"+PlayerPrefs.GetInt("SelectedBus",1)).GetComponent<Rigidbody>();
        print("Taxi No is Taxi" + PlayerPrefs.GetInt("SelectedBus", 1));
    }
	
	void Update () {

        if (isInParkingPosition && (parkingImage.fillAmount < 1) && !isReadyTostartParking)
        {
            parkingImage.fillAmount = parkingImage.fillAmount + Time.deltaTime;
        }
        else if (isInParkingPosition && !isReadyTostartParking)
        {
            ActivateParking();

        }

        // The flag makes the handoff run only once, even though PassengerCount stays at 1.
        if (PassengerCount==1 && !isPassengerIsInTheBus) { 
         
            DriveBusAgainforOtherPassengers();
        
        }
	}

    void DriveBusAgainforOtherPassengers() {

        isPassengerIsInTheBus = true;
            // Gives the taxi back to physics so the player can drive on. Deactivating this object
            // also stops its Update from running.
            Bus.GetComponent<Rigidbody>().isKinematic = false;
            gameObject.SetActive(false);
            finalPosition.SetActive(true);
    }


    void ActivateParking()
    {
        parkingImage.fillAmount = 0f;
        isReadyTostartParking = true;


            // Keeps the taxi's height but takes this stop's x, z and rotation, then freezes it
            // while passengers board.
            Bus.transform.position = new Vector3(transform.position.x, Bus.transform.position.y, transform.position.z);
            Bus.transform.rotation = transform.rotation;
            Bus.GetComponent<Rigidbody>().isKinematic = true;


        EnterPassengers();

        // Needs a LookAtTarget in the scene, because FindObjectOfType returns the first one it
        // finds.
        FindObjectOfType<LookAtTarget>().target = finalPosition.transform;

    }

    /// <summary>
    /// Starts only the first child under the Passengers child by setting its Animator's Ready flag
    /// and enabling its splineMove.
    /// </summary>
    public void EnterPassengers() { 

        GameObject passengers = transform.FindChild("Passengers").gameObject;
        passengers.transform.GetChild(0).GetComponent<Animator>().SetBool("Ready", true);
        passengers.transform.GetChild(0).GetComponent<SWS.splineMove>().enabled = true;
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
    /// Leaving the zone resets the fill, so the driver has to stay inside until the image is full.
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

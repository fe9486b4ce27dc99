/*
 * Handles a pickup stop that manages several bus objects and waits for three passengers. When the
 * fill image completes, every object in Buses is snapped to this stop and frozen, ParkingCamera
 * replaces the main camera, and OpenGateButton appears. PassengerEndPosition1 counts arrivals, and
 * at three the cameras switch back and the buses are unfrozen. FinalPosition is then enabled and
 * made the LookAtTarget target, and this stop is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ParkingPositionScript1 : MonoBehaviour {

    bool isInParkingPosition;
    bool isReadyTostartParking;
    bool driveForFinalPosition;
    public Image parkingImage;
	
    public GameObject MainCamera;
    public GameObject ParkingCamera;

    /// <summary>
    /// Every entry needs a Rigidbody, because both ActivateParking and DriveBusAgain call
    /// GetComponent&lt;Rigidbody&gt;() on each one.
    /// </summary>
    public GameObject[] Buses;

    public GameObject OpenGateButton;

    /// <summary>
    /// Static and shared with PassengerEndPosition1; Start resets it on every load.
    /// </summary>
    public static int PassengerCount;


    bool isPassengerIsInTheBus;

    public GameObject FinalPosition;

	void Start () {
        PassengerCount = 0;
        isPassengerIsInTheBus = false;
      isInParkingPosition = false;
      isReadyTostartParking = false;
      driveForFinalPosition = false;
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

        // The release needs exactly three arrivals, and the flag makes it run only once.
        if (PassengerCount==3 && !isPassengerIsInTheBus) { 
            
            print("Game Planet!!!!!!");
            DriveBusAgain();
            
        }
	}

    void DriveBusAgain() {

        driveForFinalPosition = true;
        isPassengerIsInTheBus = true;
        MainCamera.SetActive(true);
        ParkingCamera.SetActive(false);
        foreach (GameObject g in Buses) {
           
            g.GetComponent<Rigidbody>().isKinematic = false;
            
        }

        FinalPosition.SetActive(true);

        // Destroy takes effect after the current update loop, so the LookAtTarget line below still
        // runs.
        Destroy(gameObject);
        
        FindObjectOfType<LookAtTarget>().target = FinalPosition.transform;
    }


    void ActivateParking()
    {
        parkingImage.fillAmount = 0f;
        isReadyTostartParking = true;

        foreach (GameObject g in Buses)
        {
            // Each bus keeps its own height but takes this stop's x, z and rotation.
            g.transform.position = new Vector3(transform.position.x,g.transform.position.y, transform.position.z);
            g.transform.rotation = transform.rotation;
            g.GetComponent<Rigidbody>().isKinematic = true;
        }
        MainCamera.SetActive(false);
        ParkingCamera.SetActive(true);
        OpenGateButton.SetActive(true);
        // Hides the stop's first child once parking has started.
        transform.GetChild(0).gameObject.SetActive(false);

     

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

    public void Test() {
        print("DoorOpenedClicked");
    }
}

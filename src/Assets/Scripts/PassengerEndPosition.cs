/*
 * Counts arriving passengers for ParkingPositionScript: each collider tagged Passengers adds one
 * and is deactivated, so it is counted only once.
 */
using UnityEngine;

public class PassengerEndPosition : MonoBehaviour {

	void  Start () {
	}
	

    void Update()
    {
		
	}

    private void OnTriggerEnter(Collider other)
    {

        if (other.GetComponent<Collider>().tag.Equals("Passengers"))
        {
            
                ParkingPositionScript.PassengerCount++;
            
                other.gameObject.SetActive(false);
        }
    }



}

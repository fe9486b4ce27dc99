/*
 * Counts arrivals for ParkingPositionScript1, which waits for three passengers; each passenger is
 * deactivated after being counted.
 */
using UnityEngine;

public class PassengerEndPosition1 : MonoBehaviour {

	void  Start () {
	}
	

    void Update()
    {
		
	}

    private void OnTriggerEnter(Collider other)
    {

        if (other.GetComponent<Collider>().tag.Equals("Passengers"))
        {

            ParkingPositionScript1.PassengerCount++;

            other.gameObject.SetActive(false);
        }
    }



}

/*
 * Counts arrivals for FinalPositionScript, whose first counted passenger completes the level; each
 * passenger is deactivated after being counted.
 */
using UnityEngine;

public class PassengerEndPositionFinal : MonoBehaviour {

    public GameObject levelComplete;
	void  Start () {
	}

    private void OnTriggerEnter(Collider other)
    {

        if (other.GetComponent<Collider>().tag.Equals("Passengers"))
        {

            FinalPositionScript.PassengerCount++;

            other.gameObject.SetActive(false);
        }
    }



}

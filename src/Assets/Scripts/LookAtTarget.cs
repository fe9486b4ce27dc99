/*
 * Turns this object toward target after the frame's other updates, either with a damped Slerp or a
 * direct LookAt. The parking scripts retarget it to the final position once passengers have
 * boarded.
 */
using UnityEngine;

public class LookAtTarget : MonoBehaviour {

    public Transform target;

    float damping = 6;
    bool smooth = true;

    void LateUpdate()
    {

        if (target)
        {

            if (smooth)
            {
                
                Quaternion rotation = Quaternion.LookRotation(target.position - transform.position);
                // Covers Time.deltaTime * 6 of the remaining angle each frame, about a tenth at 60
                // fps, so the turn eases out.
                transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * damping);
            }
            else {

                transform.LookAt(target);
            }
        }
    }


	void Start () {
   
        // Freezing physics rotation keeps the Rigidbody from turning the object away from the
        // rotation set here.
        if(transform.GetComponent<Rigidbody>())
        transform.GetComponent<Rigidbody>().freezeRotation = true;
	
	}
	
}

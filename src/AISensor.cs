/*
 * Passes trigger contacts on to the AI. On entry it looks for UpTrigger, DownTrigger and
 * ObstacleTrigger components and forwards their timing or side data; on exit it clears the same
 * state. Each component is checked separately, so one collider can feed several calls.
 */
using UnityEngine;

public class AISensor : MonoBehaviour {

    public AI controller;

    public bool high = true;
    public bool low = true;
    	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider other)
    {
        UpTrigger utrigger = other.GetComponent<UpTrigger>();

        if (utrigger != null)
        {
            // The up marker is reported only when a uniform draw in 0..1 falls below its r value.
            if(Random.Range(0f, 1f) < utrigger.r)
            {
                controller.SetUpTrigger(true, utrigger.minTime, utrigger.maxTime);
            }
        }

        DownTrigger dtrigger = other.GetComponent<DownTrigger>();

        if (dtrigger != null)
        {
            controller.SetDownTrigger(true, dtrigger.minTime, dtrigger.maxTime);
        }

        ObstacleTrigger otrigger = other.GetComponent<ObstacleTrigger>();

        if (otrigger != null)
        {
            controller.SetAvoidanceParameters(true, otrigger.left, otrigger.right);
        }
    }

    void OnTriggerExit(Collider other)
    {
        UpTrigger utrigger = other.GetComponent<UpTrigger>();

        if (utrigger != null)
        {
            // Leaving the marker cancels the pending jump even if the random check on entry did
            // not pass.
            controller.SetUpTrigger(false, 0, 0);
        }

        DownTrigger dtrigger = other.GetComponent<DownTrigger>();

        if (dtrigger != null)
        {
            controller.SetDownTrigger(false, 0, 0);
        }
        
        ObstacleTrigger otrigger = other.GetComponent<ObstacleTrigger>();

        if (otrigger != null)
        {
            controller.SetAvoidanceParameters(false, false, false);
        }
    }
}

/*
 * Gives the controller the transform of any HandMatchHigh or HandMatchLow trigger it enters and
 * clears it on exit, so Jump can choose a climb or a vault.
 */
using UnityEngine;

public class Sensor : MonoBehaviour
{
	public ParkourController controller;

	void Start ()
	{
	
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnTriggerEnter(Collider other)
	{
		var matchHigh = other.GetComponent<HandMatchHigh> ();
		if (matchHigh != null) {
			controller.handMatchHigh = matchHigh.gameObject.transform;
		}

		var matchLow = other.GetComponent<HandMatchLow> ();
		if (matchLow != null) {
			controller.handMatchLow = matchLow.gameObject.transform;
		}
	}

	void OnTriggerExit(Collider other)
	{
		var matchHigh = other.GetComponent<HandMatchHigh>();
		if (matchHigh != null) {
			controller.handMatchHigh = null;
		}
		
		var matchLow = other.GetComponent<HandMatchLow>();
		if (matchLow != null) {
			controller.handMatchLow = null;
		}
	}
}

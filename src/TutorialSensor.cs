using UnityEngine;

public class TutorialSensor : MonoBehaviour {

	public int number;
	public bool last;
	public Tutorial tutorial;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	void OnTriggerEnter(Collider other)
		{
		// Reacts only to colliders under a ParkourController, then disables itself so it fires
		// once.
		ParkourController p = other.GetComponentInParent<ParkourController>();
		if (p != null){
			tutorial.Point (number, last);
			gameObject.SetActive (false);
		}
	}
}

using UnityEngine;

public class Finish : MonoBehaviour {

    public GameController gameController;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider other)
    {
        // InParent lets a hit on any child collider of the runner count as a finish.
        ParkourController player = other.GetComponentInParent<ParkourController>();
        if(player != null)
        {
            gameController.PlayerFinished(player);
        }
    }
}

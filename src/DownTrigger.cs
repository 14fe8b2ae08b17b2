using UnityEngine;

/// <summary>
/// Jump window in seconds, handed to AI.SetDownTrigger, which widens it by the AI's stupidity.
/// </summary>
public class DownTrigger : MonoBehaviour {

    public float minTime;
    public float maxTime;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

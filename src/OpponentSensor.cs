using UnityEngine;

/// <summary>
/// A trigger at one side of a runner. Another runner entering it is handed to the controller as
/// that side's opponent, so that Left() or Right() refuses its lane. Leaving hands null.
/// </summary>
public class OpponentSensor : MonoBehaviour
{
	public ParkourController controller;
	public bool left;

	void OnTriggerEnter(Collider other)
	{
		var opponent = other.GetComponent<ParkourController> ();
		if (opponent != null) {
			SetOpponent (opponent);
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.GetComponent<ParkourController> () != null) {
			SetOpponent (null);
		}
	}

	void SetOpponent(ParkourController opponent)
	{
		if (left) {
			controller.SetLeftOpponent (opponent);
		} else {
			controller.SetRightOpponent (opponent);
		}
	}
}

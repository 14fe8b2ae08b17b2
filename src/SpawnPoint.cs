using UnityEngine;

/// <summary>
/// A runner that passes this point comes back here after a fall or a stall.
/// </summary>
public class SpawnPoint : MonoBehaviour {

	void OnTriggerEnter(Collider other)
	{
		ParkourController player = other.GetComponentInParent<ParkourController>();
		if(player != null)
		{
			player.lastSpawnPoint = this;
		}
	}
}

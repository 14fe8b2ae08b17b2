using UnityEngine;

/// <summary>
/// An obstacle that a bot dodges, to the left or right where those are free.
/// </summary>
public class ObstacleTrigger : MonoBehaviour {

    public bool left;
    public bool right;
}

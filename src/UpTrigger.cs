using UnityEngine;

/// <summary>
/// Tells a bot to jump: it takes this with chance r, after minTime to maxTime seconds.
/// </summary>
public class UpTrigger : MonoBehaviour {

    public float r = 1;
    public float minTime;
    public float maxTime;
}

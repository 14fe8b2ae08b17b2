using UnityEngine;

/// <summary>
/// Nicks for the players that the server does not name.
/// </summary>
public class GMANickDB : MonoBehaviour {

    private static readonly string[] nicks = {
        "Jumper", "RoofCat", "Dash", "Skyline", "Vaulter", "Flip", "Zoomer", "Rooftop", "Blaze", "Hopper",
        "Swift", "Ghost", "Rocket", "Nimbus", "Sprinter", "Bolt", "Echo", "Falcon", "Drift", "Comet"
    };

    public string GetRandomNick()
    {
        return nicks[Random.Range(0, nicks.Length)];
    }
}

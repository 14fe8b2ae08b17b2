/*
 * Marks a collider as an AI's bonus sensor for Bonus lookups.
 */
using UnityEngine;

public class BonusSensor : MonoBehaviour {

    public AI controller;
    
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A piece of the course. LevelGenerator pools it by type and lays pieces end to end by length;
/// bonuses go on its bonus places.
/// </summary>
public class Building : MonoBehaviour {

	public int type;
	public float length;
	public List<Transform> bonusPlaces = new List<Transform>();
}

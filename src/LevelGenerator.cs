/*
 * Builds an endless track along +z from pooled block prefabs, with scenery pieces on both sides
 * and bonus objects on each block. Awake fills one pool per prefab. Generate takes pieces from the
 * pools and lays three blocks per call from a given z. SetMinPos returns pieces that fall far
 * enough behind a given z to their pools. The range of block types widens as the run goes on, and
 * in single-player mode the type comes from a generator seeded by the level.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelGenerator : MonoBehaviour
{
	public int rnd = 30;
	public Building[] blockPrefs;

	private float blockLength;

	private List<Building> blocks;
	/// <summary>
	/// One inner list per prefab index; each piece's type field holds that index, so RemoveBuilding
	/// and RemoveSide put it back in the matching list.
	/// </summary>
	private List<List<Building>> blockPool;

	/// <summary>
	/// The z where the oldest block still in blocks starts; SetMinPos advances it by each freed
	/// block's length.
	/// </summary>
	private float minPos;

	public GameObject bonusPrefab;

	public Building[] sidesPrefs;

	private List<Building> sidesL;
	private List<Building> sidesR;

	private List<List<Building>> sidesPool;

	public bool freeRun;

	public bool singlePlayer;
	public bool multiPlayer;

	public int level;
	private System.Random rand;

	private bool firstTime = true;

	float leftSideDist;
	float rightSideDist;

	int numGenerated;

	void Awake()
	{
		blocks = new List<Building> ();
		blockPool = new List<List<Building>> ();
		for (int i = 0; i < blockPrefs.Length; i++) {
			blockPool.Add (new List<Building> ());
			for (int j = 0; j < 3; j++) {
				var block = Instantiate (blockPrefs [i]);
				block.type = i;
				block.gameObject.SetActive (false);
				blockPool [i].Add (block);
			}
		}

		sidesL = new List<Building> ();
		sidesR = new List<Building> ();
		sidesPool = new List<List<Building>> ();
		for (int i = 0; i < sidesPrefs.Length; i++) {
			sidesPool.Add (new List<Building> ());
			for (int j = 0; j < 3; j++) {
				var block = Instantiate (sidesPrefs [i]);
				block.type = i;
				block.gameObject.SetActive (false);
				sidesPool [i].Add (block);
			}
		}
	}

	// Use this for initialization
	void Start ()
	{
		minPos = 0f;
		if (rand == null) {
			rand = new System.Random (level+1);
		}
	}

	/// <summary>
	/// Pops the most recently returned piece of this type, or instantiates a new one when the pool
	/// is empty, so a pool can grow past the three made in Awake.
	/// </summary>
	private Building GetBuilding(int type)
	{
		int count = blockPool [type].Count;
		if (count > 0) {
			Building b = blockPool [type] [count - 1];
			blockPool [type].RemoveAt (count - 1);
			b.gameObject.SetActive (true);
			return b;
		}
		Building bb = Instantiate (blockPrefs [type]);
		bb.type = type;
		return bb;
	}

	private void RemoveBuilding(Building block)
	{
		// Bonuses are destroyed before deactivation because GetComponentsInChildren skips inactive
		// objects by default. Afterwards they would not be found, and the reused block would still
		// carry them.
		RemoveBonuses (block);
		block.gameObject.SetActive (false);
		blockPool [block.type].Add (block);
	}

	private Building GetSide(int type)
	{
		int count = sidesPool [type].Count;
		if (count > 0) {
			Building b = sidesPool [type] [count - 1];
			sidesPool [type].RemoveAt (count - 1);
			b.gameObject.SetActive (true);
			return b;
		}
		Building bb = Instantiate (sidesPrefs [type]);
		bb.type = type;
		return bb;
	}

	private void RemoveSide(Building side)
	{
		side.gameObject.SetActive (false);
		sidesPool [side.type].Add (side);
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	public float Generate(float from)
	{
		int n = 3;
		int mn = 1;

		Debug.Log ("Generate " + multiPlayer + " " + singlePlayer + " " + freeRun);

		for (int i = 0; i < n; i++) {
			// Only the very first block of a run is limited to types 0-2. After that the range
			// grows: level 2 with 5 blocks generated gives 3 + 1 + 1 = 5 types, capped by the
			// prefab count. Free run ignores the level and gains a type every 4 blocks, and
			// multiplayer uses all types.
			if (!firstTime) {
				mn = blockPrefs.Length;
				if (freeRun) {
					mn = Mathf.Min(mn, 3 + numGenerated/4);
				} else {
					mn = Mathf.Min(mn, 3 + level/2 + numGenerated/3);
				}
				if (multiPlayer) {
					mn = blockPrefs.Length;
				}
			} else {
				mn = 3;
			}
			if (mn >= blockPrefs.Length) {
				mn = blockPrefs.Length;
			}

			int type = Random.Range (0, mn);
			if (singlePlayer) {
				// The seeded generator repeats the same sequence of block types for a given level,
				// while the side pieces and bonuses still use UnityEngine.Random.
				type = PseudoRandom (0, mn);
			}
			var block = GetBuilding (type);
			block.transform.position = new Vector3 (0, 0, from);
			block.gameObject.SetActive (true);
			AddBonuses(block);
			from += block.length;
			blocks.Add (block);
			firstTime = false;

			numGenerated++;

			type = Random.Range (0, sidesPrefs.Length);
			var side = GetSide (type);
			side.transform.localRotation = Quaternion.Euler (0f, 0f, 0f);
			side.transform.position = new Vector3 (-20f, 7f, leftSideDist);
			// Side z positions advance independently of from, each piece followed by a 2-unit gap.
			leftSideDist += side.length + 2f;
			sidesL.Add (side);

			type = Random.Range (0, sidesPrefs.Length);
			side = GetSide (type);
			side.transform.localRotation = Quaternion.Euler (0f, 180f, 0f);
			side.transform.position = new Vector3 (5f, 7f, rightSideDist + side.length);
			rightSideDist += side.length + 2f;
			sidesR.Add (side);
		}

		return from;
	}

	/// <summary>
	/// Frees blocks that start more than 50 units behind pos. With minPos 0, two blocks 30 long and
	/// pos 90, the check 50 &lt; 90 frees one and makes minPos 30, then 80 &lt; 90 frees another,
	/// and 110 stops the loop.
	/// </summary>
	public void SetMinPos(float pos)
	{
		float minLeftSidePos = minPos;
		float minRightSidePos = minPos;

		int ind = 0;
		while (minPos + 50f < pos) {
			minPos += blocks [ind].length;
			RemoveBuilding (blocks [ind]);
			ind++;
		}
		blocks.RemoveRange (0, ind);

		ind = 0;
		// Side pieces use a 70-unit margin and start from minPos as it was on entry.
		while (minLeftSidePos + 70f < pos && ind < sidesL.Count) {
			minLeftSidePos += sidesL [ind].length + 2f;
			RemoveSide (sidesL [ind]);
			ind++;
		}
		sidesL.RemoveRange (0, ind);
		ind = 0;
		while (minRightSidePos + 70f < pos && ind < sidesR.Count) {
			minRightSidePos += sidesR [ind].length + 2f;
			RemoveSide (sidesR [ind]);
			ind++;
		}
		sidesR.RemoveRange (0, ind);
	}

	public void AddBonuses(Building block)
	{
		var bonusPlaces = new List<Transform> (block.bonusPlaces);

		// A non-negative rnd is the maximum number of bonuses, further limited by the block's
		// places. A negative rnd gives one bonus with a chance of 1 in (-rnd + 1): for rnd = -3,
		// Random.Range(0, 4) must return 3.
		int n = rnd;
		if (n < 0) {
			if (Random.Range (0, (-n) + 1) == (-n)) {
				n = 1;
			} else {
				n = 0;
			}
		}

		Vector3 add = new Vector3(0, 1f, 2.5f);
		while (bonusPlaces.Count > 0 && n > 0) {
			n--;
			int ind = Random.Range (0, bonusPlaces.Count);
			var bonus = Instantiate (bonusPrefab);
			bonus.name = "Bonus";
			bonus.transform.position = bonusPlaces[ind].transform.position + add;
			// Parenting makes the bonus move with the block and lets RemoveBonuses find it when
			// the block is pooled.
			bonus.transform.SetParent (block.transform);
			// The used place is dropped from this call's copy, so that no place gets two bonuses in
			// one call and the block keeps all its places for the next time it is placed.
			bonusPlaces.RemoveAt (ind);
		}
	}

	private void RemoveBonuses(Building block)
	{
		var bonuses = block.GetComponentsInChildren<Bonus> ();
		for (int i = 0; i < bonuses.Length; i++) {
			Destroy (bonuses[i].gameObject);
		}
	}

	/// <summary>
	/// Swaps reversed bounds and returns a value from from inclusive to to exclusive; rand is
	/// created here if Start has not run yet.
	/// </summary>
	int PseudoRandom(int from, int to)
	{
		if (rand == null) {
			rand = new System.Random (level+1);
		}

		if (from > to) {
			int t = from;
			from = to;
			to = t;
		}
		
		return rand.Next (from, to);
	}
}

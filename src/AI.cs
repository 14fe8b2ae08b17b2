/*
 * Steers a computer runner by calling a ParkourController. AISensor reports jump markers and
 * obstacles through SetUpTrigger, SetDownTrigger and SetAvoidanceParameters, while Bonus registers
 * itself as a wanted object and unwanted or near objects arrive through the matching Set calls.
 * Update turns this state into moves: a pending jump waits on decisionTimer, and lane choices wait
 * on laneDecisionTimer and run only while no jump is pending and the near list is empty. Both
 * timers count down by reaction times the frame time, so SetReaction scales how quickly the runner
 * responds.
 */
using UnityEngine;
using System.Collections.Generic;

public class AI : MonoBehaviour {

    public ParkourController controller;
    /// <summary>
    /// Flags for the jump waiting on decisionTimer; when both are set, Update picks one of the two
    /// jumps at random.
    /// </summary>
    private bool upTrigger;
    private bool downTrigger;
    /// <summary>
    /// Seconds until the pending jump fires; zero or less means no jump is pending and lane
    /// decisions may run.
    /// </summary>
    private float decisionTimer;
    /// <summary>
    /// Widens the random delay range on both sides in SetUpTrigger and SetDownTrigger.
    /// </summary>
    public float stupidity;
    public bool log;

    /// <summary>
    /// Set from obstacle markers; stays true while every sideways move it asks for is refused.
    /// </summary>
    private bool shouldAvoid;
    private bool canLeft;
    private bool canRight;
    /// <summary>
    /// Lane indices rebuilt from desGOs and undesGOs at each lane decision.
    /// </summary>
    private List<int> desirablePositions = new List<int>();
    private List<int> undesirablePositions = new List<int>();

    /// <summary>
    /// Counts down to the next lane decision; each decision adds 0.2 s, so a move that set 0.5
    /// leaves 0.7 s.
    /// </summary>
    private float laneDecisionTimer = 0.2f;

    public bool searchBonuses = true;
    public bool avoidHighs = true;
    /// <summary>
    /// Scale on both countdowns: 1 is real time, 2 makes decisions come twice as fast.
    /// </summary>
    private float reaction = 1;

    private List<GameObject> desGOs = new List<GameObject>();
    private List<GameObject> undesGOs = new List<GameObject>();

	// Use this for initialization
	void Start () {
	    // Without a controller the component removes itself, so Update never runs against a null
	    // controller.
	    if(controller == null)
        {
            Destroy(this);
            return;
        }

        decisionTimer = 0;
	}
	
	// Update is called once per frame
	void Update () {

        // Below an average speed of 1, every timer is frozen and nothing is decided.
        if (controller.averageSpeed < 1) return;

        if(decisionTimer > 0)
        {
            decisionTimer -= reaction * Time.deltaTime;

            // The jump fires on the frame the countdown crosses zero; both flags and the timer are
            // then cleared so the next marker starts fresh.
            if(decisionTimer <= 0)
            {
                if(upTrigger && !downTrigger)
                {
                    controller.Jump(1);
                }

                if(downTrigger && !upTrigger)
                {
                    controller.Jump(2);
                }

                if(upTrigger && downTrigger)
                {
                    if(Random.Range(0f, 1f) < 0.5f)
                    {
                        controller.Jump(1);
                    }
                    else
                    {
                        controller.Jump(2);
                    }
                }

                upTrigger = false;
                downTrigger = false;
                decisionTimer = 0;
            }
        }

        if(laneDecisionTimer < 0 && decisionTimer <= 0)
        {
            desirablePositions.Clear();
            // Walking backwards lets destroyed objects, which compare equal to null in Unity, be
            // removed without skipping entries.
            for (int i = desGOs.Count - 1; i >= 0; i--) {
                if (desGOs[i] == null) {
                    desGOs.RemoveAt(i);
                } else {
                    // Maps x to a lane about 2 units wide whose index grows as x falls, with the
                    // cast truncating toward zero: x = -5 gives -1.75, minus 0.5 is -2.25,
                    // truncated to -2, negated to lane 2; x = 1 gives 0.75, which is lane 0.
                    desirablePositions.Add(-(int)(-0.5f + (desGOs[i].transform.position.x + 1.5f) / 2));
                }
            }
            
            undesirablePositions.Clear();
            for (int i = undesGOs.Count - 1; i >= 0; i--){
                if (undesGOs[i] == null) {
                    undesGOs.RemoveAt(i);
                } else {
                    // Unwanted objects are shifted 0.3 toward lower x before the same mapping.
                    undesirablePositions.Add(-(int)(-0.5f + (undesGOs[i].transform.position.x - 0.3f + 1.5f) / 2));
                }
            }

            for (int i = nearTriggers.Count - 1; i >= 0; i--) {
                if (nearTriggers[i] == null) {
                    nearTriggers.RemoveAt(i);
                }
            }

            if (nearTriggers.Count == 0)
            {
                int pos = - (int)(-0.5f + (transform.position.x + 1.5f) / 2);

                if (avoidHighs && undesirablePositions.Contains(pos) && !desirablePositions.Contains(pos))
                {
                    // dir is -1 or +1 with equal chance; the lane it names is tried first and the
                    // opposite lane second, and only lanes 0 to 6 count.
                    int dir = 2 * Random.Range(0, 2) - 1;

                    if (pos + dir >= 0 && pos + dir < 7 && !undesirablePositions.Contains(pos + dir))
                    {
                        // Here Left() moves toward a higher index and Right() toward a lower one.
                        // A true return counts as a move and sets a 0.5 s pause; if the preferred
                        // call returns false, the other side is tried.
                        if (dir == 1)
                        {
                            if (controller.Left())
                            {
                                laneDecisionTimer = 0.5f;
                            }
                            else if (controller.Right())
                            {
                                laneDecisionTimer = 0.5f;
                            }
                        }
                        else if (controller.Right() || controller.Left())
                        {
                            laneDecisionTimer = 0.5f;
                        }
                    }
                    else if (pos - dir >= 0 && pos - dir < 7 && !undesirablePositions.Contains(pos - dir))
                    {
                        if (dir == 1)
                        {
                            if (controller.Right())
                            {
                                laneDecisionTimer = 0.5f;
                            }
                            else if (controller.Left())
                            {
                                laneDecisionTimer = 0.5f;
                            }
                        }
                        else if (controller.Left() || controller.Right())
                        {
                            laneDecisionTimer = 0.5f;
                        }
                    }
                }

                // With an 80 percent chance per decision, a runner that is not on a wanted lane
                // heads for the nearest one.
                if (searchBonuses && !desirablePositions.Contains(pos) && Random.Range(0, 100) < 80)
                {
                    // -7 is farther from every lane in 0 to 6 than any real entry, so the first
                    // entry always replaces it; if it is still -7, nothing was found and no move
                    // is made. On a tie the entry found first is kept.
                    int closest = -7;
                    for (int i = 0; i < desirablePositions.Count; i++)
                    {
                        if (Mathf.Abs(desirablePositions[i] - pos) < Mathf.Abs(closest - pos))
                        {
                            closest = desirablePositions[i];
                        }
                    }

                    if (closest >= 0)
                    {
                        if (closest > pos && controller.Left())
                        {
                        	laneDecisionTimer = 0.5f;
                        }

                        if (closest < pos && controller.Right())
                        {
                        	laneDecisionTimer = 0.5f;
                        }

                    }
                }
            }

            laneDecisionTimer += 0.2f;
        }
        else
        {
            laneDecisionTimer -= reaction*Time.deltaTime;
        }

        // A refused move leaves shouldAvoid true, so the move is tried again next frame; if
        // neither side is allowed, it stays true and nothing happens.
        if(shouldAvoid)
        {
            if(canLeft && !canRight)
            {
                shouldAvoid = !controller.Left();
            }

            if(canRight && !canLeft)
            {
                shouldAvoid = !controller.Right();
            }

            if(canLeft && canRight)
            {
                if (Random.Range(0f, 1f) < 0.5f)
                {
                    shouldAvoid = !controller.Left();
                }
                else
                {
                    shouldAvoid = !controller.Right();
                }
            }
        }
	}

    /// <summary>
    /// Each physics step has a 0.1 percent chance of a nudge to each side, so runners drift now and
    /// then.
    /// </summary>
    void FixedUpdate()
    {
        float r = Random.Range(0f, 1f);

        if (r > 0.999f)
            controller.Right();

        if (r < 0.001f)
            controller.Left();
    }

    /// <summary>
    /// b false comes from a marker exit and cancels the pending jump. Otherwise one call in 100
    /// records a down jump instead, and the delay restarts; minT 0.2, maxT 0.4 and stupidity 0.1
    /// give a delay between 0.101 and 0.501.
    /// </summary>
    public void SetUpTrigger(bool b, float minT, float maxT)
    {
        if (!b)
        {
            decisionTimer = 0;
            upTrigger = false;
            return;
        }

        if (Random.Range(0, 100) == 25)
        {
            downTrigger = true;
        }
        else
        {
            upTrigger = true;
        }

        decisionTimer = Random.Range(0.001f + minT - stupidity, 0.001f + maxT + stupidity);
    }

    /// <summary>
    /// Unlike SetUpTrigger, a call that arrives while a jump is pending keeps its timer and only
    /// adds the down flag. Otherwise one call in 50 records an up jump.
    /// </summary>
    public void SetDownTrigger(bool b, float minT, float maxT)
    {
        if (!b)
        {
            decisionTimer = 0;
            downTrigger = false;
            return;
        }

        if (decisionTimer > 0)
        {
            downTrigger = true;
            return;
        }

        if (Random.Range(0, 50) == 25)
        {
            upTrigger = true;
        }
        else
        {
            downTrigger = true;
        }

        decisionTimer = Random.Range(0.001f + minT - stupidity, 0.001f + maxT + stupidity);
    }

    public void SetAvoidanceParameters(bool shouldAvoid, bool canLeft, bool canRight)
    {
        this.shouldAvoid = shouldAvoid;
        this.canLeft = canLeft;
        this.canRight = canRight;
    }

    /// <summary>
    /// Entries may repeat; each Unset call removes one occurrence, and destroyed objects are pruned
    /// in Update.
    /// </summary>
    public void SetDesPos(GameObject go)
    {
        desGOs.Add(go);
    }

    public void UnsetDesPos(GameObject go)
    {
        if (desGOs.Contains(go))
        {
            desGOs.Remove(go);
        }
    }

    public void SetUndesPos(GameObject go)
    {
        undesGOs.Add(go);
    }

    public void UnsetUndesPos(GameObject go)
    {
        if (undesGOs.Contains(go))
        {
            undesGOs.Remove(go);
        }
    }

    /// <summary>
    /// While this list holds any object, Update makes no lane decision.
    /// </summary>
    private List<GameObject> nearTriggers = new List<GameObject>();

    public void SetNearTrigger(GameObject go)
    {
        nearTriggers.Add(go);
    }

    public void UnsetNearTrigger(GameObject go)
    {
        if (log)
        {
            Debug.Log("Unset near trigger " + go, go);
        }
        if (nearTriggers.Contains(go))
        {
            nearTriggers.Remove(go);
        }
    }

    public void SetReaction(float r)
    {
        reaction = r;
    }
}

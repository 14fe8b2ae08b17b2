/*
 * A spinning pickup that both guides and rewards runners. When an AI's BonusSensor enters, it
 * registers itself with that AI as a wanted position and remembers the AI. When a
 * ParkourController body enters, that runner gets SpeedUp(5), every remembered AI forgets the
 * pickup, and it is destroyed. OnDestroy repeats the forgetting for any AI still listed.
 */
using UnityEngine;
using System.Collections.Generic;

public class Bonus : MonoBehaviour {

    List<AI> ais = new List<AI>();

	// Use this for initialization
	void Start () {
        // Made a trigger on the Bonus layer, so runners pass through it and only trigger callbacks
        // fire.
        gameObject.GetComponent<BoxCollider>().isTrigger = true;
        gameObject.layer = LayerMask.NameToLayer("Bonus");
	}
	
	// Update is called once per frame
	void Update () {
        gameObject.transform.Rotate(0, 100 * Time.deltaTime, 0);
	}
    
    void OnTriggerEnter(Collider other)
    {
        BonusSensor bsensor = other.GetComponent<BonusSensor>();

        if (bsensor != null)
        {
            AI ai =bsensor.controller;

            if(!ais.Contains(ai))
            {
                ais.Add(ai);
            }

            ai.SetDesPos(gameObject);
            // Returning here keeps a sensor collider from also counting as a pickup.
            return;
        }

        ParkourController player = other.GetComponentInParent<ParkourController>();

        if (player != null)
        {
            player.SpeedUp(5);
            for(int i = 0; i < ais.Count; i++)
            {
                var ai = ais[i];
                if (ai != null)
                {
                    ai.UnsetDesPos(gameObject);
                }
            }
            ais.Clear();
            Destroy(gameObject);
        }
    }

    void OnTriggerExit(Collider other)
    {
        BonusSensor bsensor = other.GetComponent<BonusSensor>();

        if (bsensor != null)
        {
            AI ai =bsensor.controller;

            if(ais.Contains(ai))
            {
                ais.Remove(ai);
            }

            ai.UnsetDesPos(gameObject);
            return;
        }
    }

    void OnDestroy()
    {
        for(int i = 0; i < ais.Count; i++)
        {
            var ai = ais[i];
            if(ai != null)
            {
                ai.UnsetDesPos(gameObject);
            }
        }
    }
}

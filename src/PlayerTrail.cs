/*
 * Spawns a tail object at this position every 0.15 seconds. Each run of createTrail schedules the
 * next run before it instantiates a tail.
 */
using UnityEngine;
using System.Collections;

public class PlayerTrail : MonoBehaviour {

    public GameObject tail;

	// Use this for initialization
	void Start () {
        StartCoroutine("createTrail");
	}	

    public void StartTrail()
    {
        StartCoroutine("createTrail");
    }

    IEnumerator createTrail()
    {
        yield return new WaitForSeconds(0.15f);

        StartCoroutine("createTrail");
        Instantiate(tail, transform.position, Quaternion.identity); 
    }
}

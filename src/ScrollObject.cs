using UnityEngine;

public class ScrollObject : MonoBehaviour {
    public bool bRecycle;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void FixedUpdate () {
        GameController gameController = GameObject.FindWithTag("GameController").GetComponent<GameController>();

        // The speed is in units per physics step, not per second.
        transform.Translate(0, -gameController.curScrollSpeed, 0);
	}
}

using UnityEngine;

public class Recycle : MonoBehaviour {

    public Transform pattern;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Below y=-15 it respawns 25 units higher, so y=-15.1 becomes 9.9.
        if (transform.position.y < -15)
        {
            Vector3 pos = transform.position + new Vector3 (0,25f,0);
            Instantiate(pattern,pos,Quaternion.identity);
            Destroy(gameObject);
        }
	}
}

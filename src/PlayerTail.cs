/*
 * Leaves a shrinking afterimage behind the player. It takes the player block's color at 0.3 alpha
 * and starts at 1.1 times the player's scale, or 0.8 if no Player is found.
 */
using UnityEngine;

public class PlayerTail : MonoBehaviour {
    float scale;
	// Use this for initialization
	void Start () {
		GameObject block = GameObject.Find ("player_block");
		if (block) {
			Color col = block.GetComponent<ColorChangeByPoint>().color;
			col.a = 0.3f;
			transform.GetChild (0).GetComponent<SpriteRenderer> ().color = col;
		}

        scale = 0.8f;
        GameObject playerObject = GameObject.Find("Player");
        Player player = playerObject ? playerObject.GetComponent<Player>() : null;
        if(player)
        {
            scale = player.playerScale * 1.1f;
        }

        transform.localScale = new Vector3(scale, scale, scale);        
	}
	
	// Update is called once per frame
	void FixedUpdate () {
        // From 0.99 (player scale 0.9), the afterimage reaches -0.01 on the 50th step and is
        // destroyed.
        scale -= 0.02f;
        if (scale < 0.00f)
        {
            Destroy(gameObject);
        }

        transform.localScale = new Vector3(scale,scale,scale);        
        transform.Translate (0f,-0.05f,0);
	}
}

using UnityEngine;

public class Pattern : MonoBehaviour {

    // The section's height: the next section is stacked this far above it.
    public float length;
}

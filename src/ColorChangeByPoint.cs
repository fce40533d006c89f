using UnityEngine;

public class ColorChangeByPoint : MonoBehaviour {

    public int point;
    public Color color;

    // Red at 0 points turns to green by maxPoint, and stays green above it.
    const int maxPoint = 30;

    public void updateColor()
    {
        float t = point >= maxPoint ? 1f : (float)point / maxPoint;
        color = new Color(1f - t, t, 0f, 1f);
        GetComponent<SpriteRenderer>().color = color;
    }
}

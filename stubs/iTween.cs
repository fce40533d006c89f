// A small working replacement for the iTween animation library, which no registry serves: only
// ScaleTo, which takes an object's localScale to a scale over some seconds of frame time.
using UnityEngine;

public class iTween : MonoBehaviour {
    Vector3 from, to;
    float time, elapsed;

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        // One tween an object: a new ScaleTo replaces the one that is running.
        iTween tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
        tween.from = target.transform.localScale;
        tween.to = scale;
        tween.time = time;
        tween.elapsed = 0f;
    }

    void Update()
    {
        if (elapsed >= time)
            return;
        elapsed += Time.deltaTime;
        transform.localScale = from + (to - from) * System.Math.Min(elapsed / time, 1f);
    }
}

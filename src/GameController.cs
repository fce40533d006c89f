using UnityEngine;

public class GameController : MonoBehaviour {

    public int gameScore;
    // Units per physics step: at 50 steps a second a 20-unit section passes in 4 s.
    public float curScrollSpeed = 0.1f;

    bool isPlaying = true;

    public bool IsPlaying()
    {
        return isPlaying;
    }

    // Called when the player's life reaches 0. Play ends for good.
    public void SetStateResult()
    {
        isPlaying = false;
    }

    public void IncreaseScore(int point)
    {
        gameScore += point;
    }
}

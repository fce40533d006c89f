/*
 * Moves the player block sideways by mouse drag and tracks its life, which is shown both as text
 * and as a color. FixedUpdate runs only while the game is playing and the player is alive. It
 * turns the mouse x into a scaled value and moves the block by the change since the last step,
 * clamped to the screen bounds. IncreaseLife and DecreaseLife keep life between 0 and 999 and
 * refresh the text and color. Reaching zero spawns the destroy effect, deactivates the player and
 * sends GameController to its result state. Any other decrease adds the lost points to the score.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Player : MonoBehaviour {

    public Text textLife;
    public ColorChangeByPoint script;
    public GameObject destroyEffect;

    public int life = 10;
    public float speed = 0.1f;
    public float playerScale = 0.9f;
    
    public bool isDead;

    float prevPos;
    GameController gameController;

    bool bPressed;
	// Use this for initialization
	void Start () {
        gameController = GameObject.Find("GameController").GetComponent<GameController>();

        transform.localScale = new Vector3(playerScale, playerScale, playerScale);
        updateColor();
        updateLifeText();
    }
	
	// Update is called once per frame
	void FixedUpdate () {
        if (!gameController.IsPlaying())
        {
            return;
        }
        if(isDead)
        {
            return;
        }

        // The mouse x is a fraction of the screen width scaled by orthographicSize. With a size of
        // 5 and the mouse at mid-screen, this gives 2.5.
        float pos = Input.mousePosition.x / Screen.width * Camera.main.orthographicSize;

        if (Input.GetMouseButtonDown(0))
        {
            // The first frame of a press only records the position, so the block does not jump
            // toward where the touch began.
            prevPos = pos;
            bPressed = true;
        }
        else if (Input.GetMouseButton(0))
        {
            if (bPressed)
            {
                SetPlayerPos(pos);
            }
            else
            {
                // The button is held but no press was recorded, for example when the press began
                // before this code ran. This frame is used as the starting point instead of
                // moving.
                prevPos = pos;
                bPressed = true;
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {            
            bPressed = false;
        }
        else
        {
            bPressed = false;
        }
    }

    void SetPlayerPos(float curTouchPos)
    {
        // For example, a change of 0.1 with deltaTime 0.02 gives 0.1 × 55 × 0.02 × 1.7 = 0.187
        // units.
        float dist = (curTouchPos - prevPos) * 55f * Time.deltaTime * 1.7f;
      
        prevPos = curTouchPos;

        // With orthographicSize 5, the block is limited to ±2.3.
        float moveBoundry = (Camera.main.orthographicSize * 0.5f) - 0.2f;        
        Vector3 pos = transform.position;
        
        if (-moveBoundry > transform.position.x + dist)
        {
            transform.position = new Vector3(-moveBoundry, pos.y, -1f);
        }
        else if (moveBoundry < transform.position.x + dist)
        {
            transform.position = new Vector3(moveBoundry, pos.y, -1f);
        }
        else
        {
            transform.Translate(dist, 0, 0);
        }
    }

    public void IncreaseLife(int point)
    {
        // IncreaseLife fetches GameController by tag instead of using the field set in Start.
        GameController gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
        if (!gameController.IsPlaying())
        {
            return;
        }
        life += point;

        if (life > 999)
            life = 999;

        updateLifeText();
        updateColor();

        // A coroutine cannot be started on an inactive object. Stopping the pulse first makes
        // repeated gains restart it instead of overlapping.
        if (this.gameObject.activeSelf)
        {
            StopCoroutine("effectIncreaseLife");
            StartCoroutine("effectIncreaseLife");
        }
    }

    public void DecreaseLife(int point)
    {
        GameController gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
        if (!gameController.IsPlaying())
        {
            return;
        }
        // Returning at zero ensures the death branch below runs only once.
        if (life == 0)
            return;

        life -= point;

        if (life < 0)
            life = 0;

        updateLifeText();
        updateColor();

        if(life==0)
        {
            GameObject destroy = Instantiate(destroyEffect, transform.position, Quaternion.identity);
            Destroy(destroy, 0.5f);

            this.gameObject.SetActive(false);
            gameController.SetStateResult();
        }
        else
        {
            gameController.IncreaseScore(point);
        }
    }

    void updateLifeText()
    {
        textLife.text = string.Format("{0}", life);      
    }

    public void updateColor()
    {
        script.point = life;
        script.updateColor();
    }


    IEnumerator effectIncreaseLife()
    {
        float time = 0.1f;
        // Grows the block by 0.1 over 0.1 seconds and then shrinks it back. The z scale is set to
        // 0.
        iTween.ScaleTo(gameObject, new Vector3(playerScale + 0.1f, playerScale + 0.1f, 0), time);
        yield return new WaitForSeconds(time);

        iTween.ScaleTo(gameObject, new Vector3(playerScale, playerScale, 0), time);
    }
}

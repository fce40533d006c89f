/*
 * Spawns level pattern prefabs in a vertical chain and destroys them once they have scrolled below
 * the screen. Start picks a pool, places the first pattern at startPos, then stacks two more, each
 * placed at the top of the previous one using its Pattern length. The UpdateList coroutine runs
 * every 0.1 seconds: it destroys at most one expired pattern and appends a new one whenever fewer
 * than three remain. Outside test mode, each appended pattern's pool comes from the current order
 * array, which is re-chosen by score each time it runs out. In test mode every pattern is drawn
 * from testPatterns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PatternManager : MonoBehaviour {

    public bool isTestMode;
    public Vector3 startPos = new Vector3(0f,10f,0f);
    public GameObject[] testPatterns = new GameObject[1];
    public GameObject[] startPatterns = new GameObject[1];
    public GameObject[] pathPatterns0 = new GameObject[1];
    public GameObject[] pathPatterns1 = new GameObject[1];
    public GameObject[] pathPatterns2 = new GameObject[1];
    public GameObject[] easyPatterns = new GameObject[1];
    public GameObject[] dangerPatterns = new GameObject[1];
    public GameObject[] trapPatterns = new GameObject[1];
    public GameObject[] rarePatterns = new GameObject[1];
    public GameObject[] deathPatterns = new GameObject[1];
    public GameObject[] deathPatterns1 = new GameObject[1];
    /// <summary>
    /// Live patterns, ordered bottom to top. AddPatternToLast stacks onto the last node, so new
    /// patterns are only ever added at the end.
    /// </summary>
    public LinkedList<GameObject> patternList = new LinkedList<GameObject>();
    /// <summary>
    /// The pool the next AddPattern draws from. SetCurPatterns replaces it before each append.
    /// </summary>
    private GameObject[] patterns;

    /// <summary>
    /// Maps the integers in the patternOrder arrays to pools, for example 4 selects pathPatterns1
    /// and 10 selects deathPatterns1.
    /// </summary>
    private enum PatternName { Start=1,Easy=2, Path2=3, Path1=4, Path0=5, Trap=6, Danger=7, Death=8,Rare=9, Death1=10};
    /// <summary>
    /// Each order array is a sequence of PatternName values read one per appended pattern.
    /// SetPatternOrder picks arrays 1 to 5 for low scores and arrays 18 to 20 for the highest
    /// scores.
    /// </summary>
    private int[] patternOrder1 = new int[] { 1,3,3,2,3,6,2,4,5,9,4,3,6,4,7,4,8,4,6,2,4,7,5,9,9,2,5,8,6,6};
    private int[] patternOrder2 = new int[] { 1,4,4,3,6,6,8,4,5,2,5,8,6,4,7,9,9,4,6,6,5,7,5,9,4,2,5,3,6,4 };
    private int[] patternOrder3 = new int[] { 1,3,6,2,9,6,8,4,5,2,5,9,9,4,7,4,2,4,6,2,5,9,5,8,8,2,5,3,7,3 };
    private int[] patternOrder4 = new int[] { 1,3,3,6,9,5,9,4,5,4,4,9,6,5,7,4,3,5,9,9,8,8,5,4,2,2,2,3,7,4 };
    private int[] patternOrder5 = new int[] { 1,3,5,2,5,6,4,3,9,4,9,3,6,5,7,5,8,4,6,2,4,7,3,8,3,2,2,9,9,4 };
    private int[] patternOrder6 = new int[] { 2,3,3,6,7,2,8,3,4,5,10,9,3,5,6,2,9,7,1,8,6,6,10,10,4,6,7,6,9,8};
    private int[] patternOrder7 = new int[] { 9,8,3,2,6,6,7,10,6,5,7,7,3,8,7,4,2,6,4,4,6,10,7,1,9,9,5,2,5,10};
    private int[] patternOrder8 = new int[] { 6,6,4,7,9,9,4,6,4,7,9,9,4,10,2,3,6,8,10,5,3,8,8,7,2,3,10,3,6,4};
    private int[] patternOrder9 = new int[] { 5,2,10,9,9,10,6,10,6,10,7,10,2,9,9,2,2,6,4,4,6,10,9,10,7,10,8,8,7,2};
    private int[] patternOrder10 = new int[] { 8,4,5,10,9,9,5,6,10,7,10,2,8,8,9,10,4,5,2,10,9,10,10,8,8,9,4,5,10,2};
    private int[] patternOrder11 = new int[] { 6,7,10,6,8,3,4,5,10,10,2,8,9,4,5,1,2,8,4,2,9,2,10,9,10,10,10,6,10,6 };
    private int[] patternOrder12 = new int[] { 7,10,2,8,8,9,10,10,8,9,10,4,6,10,8,8,9,8,10,2,10,10,9,10,10,10,7,8,7,2 };
    private int[] patternOrder13 = new int[] { 6,10,10,10,8,10,9,10,2,9,9,2,10,3,8,10,10,8,10,10,10,2,8,10,8,8,9,4,9,2 };
    private int[] patternOrder14 = new int[] { 10,8,10,10,8,10,10,2,8,10,10,10,7,10,5,2,10,7,10,3,10,10,10,2,8,9,4,9,10,10 };
    private int[] patternOrder15 = new int[] { 6,10,10,10,8,10,10,8,9,10,4,6,10,3,10,4,10,10,10,7,10,2,9,10,9,10,7,10,3,8 };
    private int[] patternOrder16 = new int[] { 2,9,10,10,8,2,10,7,7,10,10,10,3,2,9,6,6,10,10,3,8,10,10,8,3,9,8,8,7,2 };
    private int[] patternOrder17 = new int[] { 10,8,9,10,10,10,7,10,2,10,10,10,9,2,9,10,9,6,2,10,2,2,10,9,9,10,6,10,10,7 };
    private int[] patternOrder18 = new int[] { 10,9,10,10,6,2,10,8,8,10,9,9,10,10,10,7,7,10,10,10,9,2,10,10,6,10,10,10,3,8 };
    private int[] patternOrder19 = new int[] { 10,10,7,10,10,2,6,6,10,10,10,8,10,9,10,10,3,10,8,9,9,10,10,10,10,2,8,3,10,10 };
    private int[] patternOrder20 = new int[] { 10,8,10,10,4,6,10,10,10,10,9,10,10,5,6,9,8,10,10,10,2,9,10,10,8,3,10,4,10,10 };
    private int[] curPatternOrder;
    /// <summary>
    /// Index of the next entry to read in curPatternOrder. It is reset to 0 whenever a new order is
    /// chosen.
    /// </summary>
    private int curPatternOrderIndex = 0;

	// Use this for initialization
	void Start () {
		// In test mode SetPatternOrder is skipped, so curPatternOrder stays null. SetCurPatterns
		// returns before reading it.
		if(isTestMode) {
			patterns = testPatterns;
		} else {
            patterns = startPatterns;
            SetPatternOrder();
		}
		
		// The list must hold a pattern before AddPatternToLast runs, because that method reads
		// patternList.Last.
		AddPattern (startPos);
		
		// Two passes give three starting patterns, which matches the minimum that UpdateList
		// keeps.
		for (int i=0; i<2; i++) {
			SetCurPatterns();			
			AddPatternToLast ();
		}

        StartCoroutine("UpdateList");
	}

    IEnumerator UpdateList()
    {
        yield return new WaitForSeconds(0.1f);

        // Removing a node invalidates this foreach enumerator, so the break right after the
        // removal is required. It also limits each tick to one removal.
        foreach (GameObject pattern in patternList)
        {
            Pattern patternInfo = pattern.GetComponent<Pattern>();
            // The top edge of a pattern is its y plus its length. For example, y = -35 with length
            // 20 gives -15, which is below -10, so that pattern is removed.
            if (pattern.transform.position.y + patternInfo.length < -10f)
            {
                patternList.Remove(pattern);
                Destroy(pattern);
                break;
            }
        }
        if(patternList.Count < 3)
        {
            SetCurPatterns();
            AddPatternToLast();
        }
        // Starting a fresh coroutine at the end keeps the check repeating every 0.1 seconds.
        StartCoroutine("UpdateList");
    }

    void SetPatternOrder()
    {
        GameController gameController = GameObject.Find("GameController").GetComponent<GameController>();
        // Score bands are up to 300, 301–700, 701–900 and above 900. The GameController is looked
        // up by object name on each call.
        if (gameController.gameScore <= 300)
        {
            // Random.Range with integer arguments excludes the maximum, so this returns 1 to 5.
            // For a score of 500, Range(1, 7) gives 1 to 6, which selects patternOrder6 to
            // patternOrder11.
            int rand = Random.Range(1, 6);
            switch (rand)
            {
                case 1:
                    curPatternOrder = patternOrder1;
                    break;
                case 2:
                    curPatternOrder = patternOrder2;
                    break;
                case 3:
                    curPatternOrder = patternOrder3;
                    break;
                case 4:
                    curPatternOrder = patternOrder4;
                    break;
                case 5:
                    curPatternOrder = patternOrder5;
                    break;
            }
        }
        else if (gameController.gameScore >= 301 && gameController.gameScore <= 700)
        {
            int rand = Random.Range(1, 7);
            switch (rand)
            {
                case 1:
                    curPatternOrder = patternOrder6;
                    break;
                case 2:
                    curPatternOrder = patternOrder7;
                    break;
                case 3:
                    curPatternOrder = patternOrder8;
                    break;
                case 4:
                    curPatternOrder = patternOrder9;
                    break;
                case 5:
                    curPatternOrder = patternOrder10;
                    break;
                case 6:
                    curPatternOrder = patternOrder11;
                    break;
            }
        }
        else if (gameController.gameScore >= 701 && gameController.gameScore <= 900)
        {
            int rand = Random.Range(1, 7);
            switch (rand)
            {
                case 1:
                    curPatternOrder = patternOrder12;
                    break;
                case 2:
                    curPatternOrder = patternOrder13;
                    break;
                case 3:
                    curPatternOrder = patternOrder14;
                    break;
                case 4:
                    curPatternOrder = patternOrder15;
                    break;
                case 5:
                    curPatternOrder = patternOrder16;
                    break;
                case 6:
                    curPatternOrder = patternOrder17;
                    break;
            }
        }
        else
        {
            // Range(1, 4) returns 1 to 3, which selects one of the three highest-score orders.
            int rand = Random.Range(1, 4);
            switch (rand)
            {
                case 1:
                    curPatternOrder = patternOrder18;
                    break;
                case 2:
                    curPatternOrder = patternOrder19;
                    break;
                case 3:
                    curPatternOrder = patternOrder20;
                    break;
            }
        }
    }

    void  SetCurPatterns(){
        if (isTestMode)
        {
            return;
        }
        // The entry is read before the index advances. With a 30-entry order, reading index 29
        // moves the index to 30. That triggers a new order chosen by the current score, and the
        // index returns to 0.
        int patternNumber = curPatternOrder[curPatternOrderIndex];
        curPatternOrderIndex++;

        if (curPatternOrderIndex >= curPatternOrder.Length)
        {
            SetPatternOrder();
            curPatternOrderIndex = 0;
        }
        
        
		// The value read is cast to PatternName, and only the matching pool replaces patterns.
		switch((PatternName)patternNumber) {
		case PatternName.Start:
			patterns = startPatterns;
			break;
		case PatternName.Easy:
			patterns = easyPatterns;
			break;
        case PatternName.Path2:
            patterns = pathPatterns2;
            break;
		case PatternName.Path1:
			patterns = pathPatterns1;
			break;
		case PatternName.Path0:
			patterns = pathPatterns0;
			break;
		case PatternName.Trap:
			patterns = trapPatterns;
			break;		
		case PatternName.Danger:
			patterns = dangerPatterns;
			break;		
        case PatternName.Death:
            patterns = deathPatterns;
            break;
        case PatternName.Rare:
            patterns = rarePatterns;
            break;
        case PatternName.Death1:
            patterns = deathPatterns1;
            break;
        }
	}

	void AddPattern(Vector3 pos){
		// The integer Range excludes the maximum, so any index of the current pool can be drawn.
		int rand = Random.Range (0, patterns.Length);
		GameObject pattern = Instantiate (patterns [rand], pos, Quaternion.identity);
		patternList.AddLast(pattern);
	}

	void AddPatternToLast(){
		GameObject pattern = patternList.Last.Value;
		Pattern patternInfo = pattern.GetComponent<Pattern> ();
		// The new pattern's bottom sits at the previous pattern's position plus its length. For
		// example, a last pattern at y = 10 with length 20 places the next one at y = 30.
		Vector3 pos = pattern.transform.position + new Vector3(0f,patternInfo.length,0f);

		AddPattern (pos);
	}
}

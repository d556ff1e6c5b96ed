/*
 * Scoreboard pop-up for the batsman on strike, showing runs, balls, strike rate and a wagon wheel
 * of their scoring shots. checkAvailability picks the striker from the GameManager singleton,
 * fills the text labels, and reports whether the striker's runs exceed the batsman's info_runs.
 * showAddonItem rebuilds the wagon wheel lines under groundObj, then activates the object and
 * plays the show animation. hideAddonItem calls updateInfoRuns on the batsman, plays the hide
 * animation and deactivates the object one second later. Meanwhile Update grows every line's fill
 * each frame, so the lines animate outward.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class NewBallBatsmanInfo : MonoBehaviour, AddOnItem
{
    /// <summary>
    /// Filled by checkAvailability, which runs before showAddonItem.
    /// </summary>
    public Text batsmanNameLabel;
    public Text batsmanRunsLabel;
    public Text batsmanBallsLabel;
    public Text batsmanStrikeRateLabel;
    /// <summary>
    /// Per-shot counts for 1s, 2s, 3s, 4s and 6s, written by updateWagoonWheel; other run values
    /// get no label.
    /// </summary>
    public Text runs_1_label, runs_2_label,runs_3_label,runs_4_label,runs_6_label;
  
    //wagoon wheel
    public Transform groundObj;
    /// <summary>
    /// Cloned once per wagon wheel point as a child of groundObj; the clone's Image and
    /// RectTransform are used for colour and length.
    /// </summary>
    public GameObject wagonWheelLineRef;
    public Vector2 testingPoint;
    public float calculatedRotation;

    /// <summary>
    /// Line colours by run value; run_0_color also covers any value other than 1, 2, 3, 4 or 6.
    /// </summary>
    public Color run_1_color, run_2_color, run_3_color, run_4_color, run_6_color, run_0_color;

    /// <summary>
    /// Its Animator's integer parameter anim_id is set to 1 to show and 0 to hide.
    /// </summary>
    public GameObject infoObj;

    /// <summary>
    /// Added to each line's fillAmount every frame, so growth depends on frame rate: at 0.01 a line
    /// goes from 0 to 1 in 100 frames, after which Unity clamps it at 1.
    /// </summary>
    public float increaseOffset = 0.01f;

    void Start ()
    {
       
    }
	

	/// <summary>
	/// Touches every child including child 0, which updateWagoonWheel keeps, so each child must
	/// carry an Image component.
	/// </summary>
	void Update ()
    {
        for (int i = 0; i < groundObj.childCount; i++)
        {
            groundObj.GetChild(i).GetComponent<Image>().fillAmount += increaseOffset;
        }
    }


    public void showInfo()
    {
       
    }

    /// <summary>
    /// Besides its boolean result, this also writes the name, runs, balls and strike-rate labels as
    /// a side effect.
    /// </summary>
    public bool checkAvailability()              //checks whether the batsman has scored new runs recently
    {
        bool available = false;
        // A playerId of -1 marks an empty batsman slot; currentStrikeId 0 selects slot 0 and any
        // other value selects slot 1.
        int firstBatsmanId = GameManager.getInstance().batsman.batsmanInfo[0].playerId;
        int secondBatsmanId = GameManager.getInstance().batsman.batsmanInfo[1].playerId;
        int currentStrikeId = GameManager.getInstance().batsman.currentStrikeId;
        int runs = 0, balls = 0;
        // info_runs comes from the batsman info object, while runs below come from playersStats,
        // so the two are compared across different sources.
        int info_runs = GameManager.getInstance().batsman.getCurrentBatsmanInfo().info_runs;

        List<PlayerStats.WagonWheelPoint> wagonWheelPointRef = new List<PlayerStats.WagonWheelPoint>();

        // If either slot is empty, runs and balls stay 0 and the name label keeps its previous
        // text, so the result is true only when info_runs is negative.
        if (firstBatsmanId > -1 && secondBatsmanId > -1)
        {
            // Selects userTeamStats or aiTeamStats; the same id indexes both the stats and the
            // players' name data.
            if (GameManager.getInstance().isUserBatting)
            {
                if (currentStrikeId == 0)
                {
                    runs = GameManager.getInstance().playersStats.userTeamStats[firstBatsmanId].runsScored;
                    balls = GameManager.getInstance().playersStats.userTeamStats[firstBatsmanId].ballsPlayed;
                    batsmanNameLabel.text = GameManager.getInstance().userTeamPlayersData[firstBatsmanId].playerName;

                    wagonWheelPointRef = GameManager.getInstance().playersStats.userTeamStats[firstBatsmanId].wagonWheelPoint;
                }
                else
                {
                    runs = GameManager.getInstance().playersStats.userTeamStats[secondBatsmanId].runsScored;
                    balls = GameManager.getInstance().playersStats.userTeamStats[secondBatsmanId].ballsPlayed;
                    batsmanNameLabel.text = GameManager.getInstance().userTeamPlayersData[secondBatsmanId].playerName;
                
                    wagonWheelPointRef = GameManager.getInstance().playersStats.userTeamStats[secondBatsmanId].wagonWheelPoint;
                }
            }
            else
            {
                if (currentStrikeId == 0)
                {
                    runs = GameManager.getInstance().playersStats.aiTeamStats[firstBatsmanId].runsScored;
                    balls = GameManager.getInstance().playersStats.aiTeamStats[firstBatsmanId].ballsPlayed;
                    batsmanNameLabel.text = GameManager.getInstance().aiTeamPlayersData[firstBatsmanId].playerName;

                    wagonWheelPointRef = GameManager.getInstance().playersStats.aiTeamStats[firstBatsmanId].wagonWheelPoint;
                }
                else
                {
                    runs = GameManager.getInstance().playersStats.aiTeamStats[secondBatsmanId].runsScored;
                    balls = GameManager.getInstance().playersStats.aiTeamStats[secondBatsmanId].ballsPlayed;
                    batsmanNameLabel.text = GameManager.getInstance().aiTeamPlayersData[secondBatsmanId].playerName;

                    wagonWheelPointRef = GameManager.getInstance().playersStats.aiTeamStats[secondBatsmanId].wagonWheelPoint;
                }
            }
          
        }

        batsmanRunsLabel.text = runs + "   Runs";
        batsmanBallsLabel.text = balls+ "   Balls";
        
        // Guards against dividing by zero; with no balls faced, the strike-rate label keeps its
        // old text. Example: 45 runs off 30 balls gives 150.00.
        if (balls > 0)
        {
            float strikeRate = ((float)runs / balls) * 100.0f;

            batsmanStrikeRateLabel.text = "Strike Rate   " + strikeRate.ToString("F2");
        }

        // Strictly greater, so equal runs do not re-offer the pop-up; hideAddonItem calls
        // updateInfoRuns after a showing.
        if (runs > info_runs)
        {
            available = true;
        }
        return available;
    }

    /// <summary>
    /// Repeats checkAvailability's striker selection; if either slot is empty, the list stays
    /// empty, no lines are drawn and every count label shows 0.
    /// </summary>
    void updateWagoonWheel()
    {
        int firstBatsmanId = GameManager.getInstance().batsman.batsmanInfo[0].playerId;
        int secondBatsmanId = GameManager.getInstance().batsman.batsmanInfo[1].playerId;
        int currentStrikeId = GameManager.getInstance().batsman.currentStrikeId;
      
        List<PlayerStats.WagonWheelPoint> wagonWheelPointRef = new List<PlayerStats.WagonWheelPoint>();

        if (firstBatsmanId > -1 && secondBatsmanId > -1)
        {
            if (GameManager.getInstance().isUserBatting)
            {
                if (currentStrikeId == 0)
                {
                    wagonWheelPointRef = GameManager.getInstance().playersStats.userTeamStats[firstBatsmanId].wagonWheelPoint;
                }
                else
                {
                    wagonWheelPointRef = GameManager.getInstance().playersStats.userTeamStats[secondBatsmanId].wagonWheelPoint;
                }
            }
            else
            {
                if (currentStrikeId == 0)
                {
                    wagonWheelPointRef = GameManager.getInstance().playersStats.aiTeamStats[firstBatsmanId].wagonWheelPoint;
                }
                else
                {
                    wagonWheelPointRef = GameManager.getInstance().playersStats.aiTeamStats[secondBatsmanId].wagonWheelPoint;
                }
            }
        }

        int count = groundObj.childCount;
        // Walks backwards and stops before index 0, so the first child survives as a fixed
        // element. Destroy is deferred to the end of the frame, so the old lines still count as
        // children until then.
        for(int i = count - 1; i > 0; i--)
        {
            Destroy(groundObj.GetChild(i).gameObject);
        }

        // Half the ground rect size; points are mapped into the range minus-half to plus-half on
        // each axis.
        Vector2 groundSize = groundObj.GetComponent<RectTransform>().rect.size *0.5f;
        // The stored pointX and pointY values are treated as lying between minus and plus
        // boundarySize.
        Vector2 boundarySize = GameManager.getInstance().boundarySize;

        int oneCount = 0, twoCount = 0, threeCount = 0, fourCount = 0, sixCount = 0;

        for (int i = 0; i < wagonWheelPointRef.Count; i++)
        {
            Vector2 actualPos = new Vector2();
            // Remaps each coordinate from the boundary range to the ground range using
            // CricketUtils.getValueInRange.
            actualPos.x = CricketUtils.getValueInRange(wagonWheelPointRef[i].pointX, -1.0f * boundarySize.x, boundarySize.x, -1.0f * groundSize.x, groundSize.x);
            actualPos.y = CricketUtils.getValueInRange(wagonWheelPointRef[i].pointY, -1.0f * boundarySize.y, boundarySize.y, -1.0f * groundSize.y, groundSize.y);

            // Parented to groundObj, so the clone's localPosition is the start point that the line
            // is measured and rotated from.
            GameObject line = Instantiate(wagonWheelLineRef, groundObj);

            // getRotation's result is treated as radians and converted to degrees.
            float rotation = CricketUtils.getRotation(line.transform.localPosition, actualPos) * Mathf.Rad2Deg;
            // Shifts negative angles by 180; the check below adds another 180 when the mapped
            // point lies below the origin.
            if (rotation < 0.0f)
                rotation = 180.0f + rotation;

            // Example: a raw -45 degrees becomes 135; if the mapped point is also below the line's
            // start, it becomes 315.
            if (actualPos.y < line.transform.localPosition.y)
            {
                rotation = 180.0f + rotation;
            }
            // This sets world-space Z rotation, so any rotation on groundObj's ancestors is
            // overridden rather than added to.
            line.transform.eulerAngles = new Vector3(0.0f, 0.0f, rotation);

            // Length is the local distance from the line's start to the mapped point; thickness is
            // fixed at 8 units.
            line.GetComponent<RectTransform>().sizeDelta = new Vector2(Vector2.Distance(actualPos, line.transform.localPosition), 8.0f);

          

            // A 5 or 0 falls through to run_0_color and is not counted in any label.
            if (wagonWheelPointRef[i].runs == 1)
            {
                line.GetComponent<Image>().color = run_1_color;
                oneCount++;
            }
            else if (wagonWheelPointRef[i].runs == 2)
            {
                line.GetComponent<Image>().color = run_2_color;
                twoCount++;
            }
            else if (wagonWheelPointRef[i].runs == 3)
            {
                line.GetComponent<Image>().color = run_3_color;
                threeCount++;
            }
            else if (wagonWheelPointRef[i].runs == 4)
            {
                line.GetComponent<Image>().color = run_4_color;
                fourCount++;
            }
            else if (wagonWheelPointRef[i].runs == 6)
            {
                line.GetComponent<Image>().color = run_6_color;
                sixCount++;
            }
            else
            {
                line.GetComponent<Image>().color = run_0_color;
            }
        }

        runs_1_label.text = string.Empty + oneCount;
        runs_2_label.text = string.Empty + twoCount;
        runs_3_label.text = string.Empty + threeCount;
        runs_4_label.text = string.Empty + fourCount;
        runs_6_label.text = string.Empty + sixCount;
    }

    /// <summary>
    /// Rebuilds the lines before activation so the first visible frame already shows the current
    /// wheel.
    /// </summary>
    public void showAddonItem()
    {
        updateWagoonWheel();
        this.gameObject.SetActive(true);
        infoObj.GetComponent<Animator>().SetInteger("anim_id", 1);    
    }
    public void hideAddonItem()
    {
        // Skipped when already hidden: updateInfoRuns then stays uncalled, and no coroutine is
        // started on an inactive object, which Unity would refuse.
        if (this.gameObject.activeInHierarchy)
        {
            GameManager.getInstance().batsman.updateInfoRuns();

            infoObj.GetComponent<Animator>().SetInteger("anim_id", 0);
            StartCoroutine(onAnimationDone());
        }
    }

    IEnumerator onAnimationDone()
    {
        // Waits one second of scaled time for the hide animation; with Time.timeScale at 0 the
        // object never deactivates.
        yield return new WaitForSeconds(1.0f);
        this.gameObject.SetActive(false);
    }
    public bool getIsActive()
    {
        return this.gameObject.activeInHierarchy;
    }
}

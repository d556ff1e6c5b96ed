/*
 * Slides the wicket keeper sideways toward a target x and switches between child objects used as
 * animation poses. moveKeeper sets the target and a velocity, and startKeeping enables the
 * component and swaps child 1 for child 2. Update then moves the keeper each frame and disables
 * itself near the target. resetKeeper puts the keeper back on the side given by the batsman's hand
 * and re-shows child 0. updateJersey recolours children 1 and 2 with the fielding team's colours,
 * one per frame.
 */
using UnityEngine;
using System.Collections;

public class WicketKeeper : MonoBehaviour {

    public int wicketKeeperId = 0;

    /// <summary>
    /// Units per second along x, set by moveKeeper; the sign gives the direction.
    /// </summary>
    private float keeperVelocity;
    private float targetPosition;

    public float moveAnimationTime = 0.02f;
    public float keeperOffsetDist = 0.7f;

    public float keeperStartTime;
    public float keeperReachTime;

    public bool isAnimationPlayed = false; //(reset this after every delivery)

    public int totalAnimations;
    public int currentAnimationIndex = 0;
    private bool isLoadingDone = false;


    void Start () {

    }
	
    void Update ()
    {

        // Working in a Vector2 writes z back as 0 when assigned to position.
        Vector2 pos = transform.position;

        pos.x += keeperVelocity * Time.deltaTime;


        gameObject.transform.position = pos;


        // Stops once within two frames of travel of the target, whichever way the keeper moves.
        if (Mathf.Abs((pos.x - targetPosition)) < (Mathf.Abs(keeperVelocity) * Time.deltaTime * 2f))
        {
            this.enabled = false;
        }
	}

    public void playKeeperAnimation(int animationId)
    {
        // Shows the requested child and hides child 0; any other visible child stays on.
        transform.GetChild(animationId).gameObject.SetActive(true);
        transform.GetChild(0).gameObject.SetActive(false);
    }

    public void moveKeeper(float targetPoint , float time)
    {
        keeperReachTime = time;

        // Distance is measured from the keeper's x minus keeperOffsetDist, and the whole distance
        // is covered in moveAnimationTime. A target of 1.0 from x 0.5 with offset 0.7 gives 1.2 /
        // 0.02 = 60 units per second; time is only stored in keeperReachTime.
        float dist = targetPoint - (gameObject.transform.position.x - keeperOffsetDist);

        targetPosition = targetPoint;
        keeperVelocity = dist / moveAnimationTime;
    }

    public void startKeeping()
    {       
        // moveKeeper alone does not start motion; enabling the component lets Update run.
        this.enabled = true;

        transform.GetChild(1).gameObject.SetActive(false);
        transform.GetChild(2).gameObject.SetActive(true);

        isAnimationPlayed = true;
    }

    public void resetKeeper()
    {

        Vector2 startingPos = transform.position;
        // A right-handed batsman puts the keeper at x = -0.5, a left-handed one at 0.5.
        startingPos.x = GameManager.getInstance().batsman.getCurrentBatsmanInfo().isRightHand ? -0.5f : 0.5f;

        gameObject.transform.position = startingPos;

        // Disabled so Update does no movement until startKeeping.
        this.enabled = false;

        foreach (Transform animation in gameObject.transform)
        {
            animation.gameObject.SetActive(false);
        }

        gameObject.transform.GetChild(0).gameObject.SetActive(true);
        isAnimationPlayed = false;
        keeperStartTime = float.MaxValue;
    }

   public void updateJersey()
    {
        isLoadingDone = false;
        totalAnimations = 2;
        currentAnimationIndex = 0; 

        StartCoroutine(changeFrameColors());

    }

    private IEnumerator changeFrameColors()
    {

        // The keeper wears the fielding side's colours, so the opponent's team is used when the
        // user bats.
        TournamentManager.TournamentTeamIds teamId;

        if (GameManager.getInstance().isUserBatting)
        {
            teamId = GameManager.getInstance().opponentTeamId;
        }
        else
        {       
            teamId = GameManager.getInstance().userTeamId;
        }

        int hueValue = CricketTeamInfo.getTeamInfo(teamId).HueValue;
        int stripeValue = CricketTeamInfo.getTeamInfo(teamId).stripeValue;


        transform.GetChild(1).GetComponent<TextureColorManager>().changeColor(transform.GetChild(1).gameObject.name, hueValue, stripeValue);
        currentAnimationIndex++;

        // Yielding spreads the two recolours over separate frames; isLoadingDone turns true only
        // after both, when currentAnimationIndex has reached totalAnimations.
        yield return null;

        transform.GetChild(2).GetComponent<TextureColorManager>().changeColor(transform.GetChild(2).gameObject.name, hueValue, stripeValue);
        currentAnimationIndex++;

        yield return null;

        isLoadingDone = true;

    }
}

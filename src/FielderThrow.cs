/*
 * Flies the ball from a fielder to the nearer of the bowler and keeper along an arc, then reports
 * either a completed run or a run out. throwBall sets the target, flight time and arc, and enables
 * the component so that Update advances the flight.
 */
using UnityEngine;

public class FielderThrow : MonoBehaviour {
    public float minThrowHeight = 0.1f;
    public float maxThrowHeight = 5f;
    public float maxDistance = 40f;
    public float minReachTime = 0.05f;
    public float maxReachTime = 2.0f;

    private float ballReachTime;

    public Transform keeperPositionRef;
    public Transform bowlerPositionRef;
    public float minDistance;
    Vector2 targetPosition;
    float gravity;

    float updateTime;
    Vector2 ballVelocity;
    
    private bool canEnableResume;
    void Start () {
		
	}

	void Update () {

        // The height at time updateTime comes from vertical speed and gravity and is applied to
        // child 0's local y, while the parent slides toward the target at constant horizontal
        // speed.
        float heightOffset = ballVelocity.y * updateTime - 0.5f * gravity * updateTime * updateTime;
        transform.position = Vector2.MoveTowards(transform.position, targetPosition, ballVelocity.x*Time.deltaTime);

        Vector2 ballPositionHeight = transform.GetChild(0).transform.localPosition;
        ballPositionHeight.y = heightOffset;
        transform.GetChild(0).localPosition = ballPositionHeight;
        updateTime += Time.deltaTime;
        if (updateTime > ballReachTime)
        {
            // The flight ends once updateTime passes ballReachTime; it is a run out when
            // isAtSafePosition is false.
            this.enabled = false;
            if (GameManager.getInstance()._pitchRunning.isAtSafePosition ){
                GameManager.getInstance().onRunsScored();
            }
            else
            {
                GameManager.getInstance().lastBallOutStatus = PlayerStats.OutType.OUT_RUN_OUT;
                GameManager.getInstance().stopBall();
                GameManager.getInstance().onRunsScored();
            }
        }
    }

    public void throwBall()
    {

        updateTime = 0;

        float _distKeeper =  Vector2.Distance(transform.position, keeperPositionRef.position);
        float _distBowler = Vector2.Distance(transform.position, bowlerPositionRef.position);
        float _dist;
        if (_distBowler < _distKeeper)
        {
            targetPosition = bowlerPositionRef.position;
            _dist = _distBowler;
        }
        else
        {
            targetPosition = keeperPositionRef.position;
            _dist = _distKeeper;
        }

        // Height and time grow linearly with distance and extrapolate beyond maxDistance. Example
        // with the defaults at distance 20: height 2.55, time 1.025.
        float maxHeight = ((maxThrowHeight - minThrowHeight) / (maxDistance)) * (_dist )+ minThrowHeight;
        
        ballReachTime = ((maxReachTime - minReachTime) / (maxDistance)) * (_dist ) + minReachTime;
        
        // Gravity is chosen so the arc peaks at maxHeight halfway through and is back at zero at
        // the end. Vertical speed reduces to 4*height/time, about 9.95 here, and horizontal speed
        // is 20/1.025, about 19.51.
        gravity = 2 * maxHeight / ((ballReachTime * ballReachTime) * 0.25f);
        ballVelocity.y = (maxHeight + 0.5f * gravity * ballReachTime * ballReachTime * 0.25f) / (ballReachTime * 0.5f);
        ballVelocity.x = (_dist * 1) / ballReachTime;
        
        this.enabled = true;
    }
    public void pauseThrowBall()
    {
        // The enabled state is saved so that resume restores it instead of starting an idle ball.
        canEnableResume = this.enabled;
        this.enabled = false;
    }
    public void resumeThrowBall()
    {
        this.enabled = canEnableResume;
    }
}

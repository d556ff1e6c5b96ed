/*
 * Simulates one bowled delivery in a top-down view: the transform moves along the pitch on world y
 * and sideways on x, while the child tennisBall's local y carries the height above the ground.
 * initiateCricketBall must run first to fetch the bowling controls. throwBall then sets the
 * release point, speed, gravity, swing and spin, predicts the ball at the batsman, keeper and
 * wicket lines, and enables the component so FixedUpdate steps the flight and its bounces. Each
 * delivery's sampled points go into ballPaths, which the end-of-over screen reads until
 * onOverCompleted clears them.
 */
using System.Collections.Generic;
using UnityEngine;

public class CricketBall : MonoBehaviour
{
    public GameObject tennisBall;

    private Vector3 ballPosition;
    private Vector3 ballInitialPosition;
    public float updateTime = 0.0f;
    public float projectileUpdateTime = 0.0f;
    /// <summary>
    /// Length of the current arc in seconds: the time to the first bounce after throwBall, then the
    /// airtime of each rebound.
    /// </summary>
    public float timeToReach = 0.0f;
    /// <summary>
    /// Height of the current arc relative to ballInitialHeight, recomputed each step from
    /// projectileUpdateTime.
    /// </summary>
    public float ballCurrentHeight = 0.0f;
    Vector3 ballDirection;
    /// <summary>
    /// Vertical acceleration in the height formula; throwBall makes it negative, so the ball drops
    /// from its release height to zero exactly at timeToReach.
    /// </summary>
    public float gravity;
    
    public Vector3 ballVelocity;
    Vector3 ballInitialVelocity;
    public float ballInitialHeight = 0.0f;
    /// <summary>
    /// Release height captured once in Awake from the child's starting local y; every throw and
    /// reset restores it.
    /// </summary>
    private float ballBaseHeight = 0.0f;
    /// <summary>
    /// World y past which the delivery is over: FixedUpdate disables the ball and reports it, and
    /// throwBall measures the spin window up to this line.
    /// </summary>
    public float resetPositionY = 2.5f;

    AudioSource _audio;

    /// <summary>
    /// One list of sampled points per delivery of the current over; the last entry is the same list
    /// object that FixedUpdate appends to.
    /// </summary>
    public List<List<Vector3>> ballPaths;
    List<Vector3> currentBallPath;
    bool canSaveBallPath = false;
    int currentBallIndex = 0;
    /// <summary>
    /// Extra sideways speed added once at the first bounce, then zeroed.
    /// </summary>
    float spinVelocity = 0.0f;
    BowlingCotrols _controls;

    public float overTheWicketOffset = 0.5f;
    public float aroundTheWicketOffset = 1.0f;

    public bool isTossBall = false;

    public Vector2 ballPerfectPosition;
    
    public float swingOffsetDistance = 0.5f;
    public float swingVelocity = 0.0f;
    public float swingAcceleration = 0.1f;
    /// <summary>
    /// Sign applied to the swing offset; with 1 the ball bends toward negative x.
    /// </summary>
    public int swingDirection = 1;
    /// <summary>
    /// Origin of the sideways motion, first the release point and then the bounce point, because x
    /// is recomputed from it each step rather than accumulated.
    /// </summary>
    Vector3 ballStartPosition;
    float swingTime;
    float swingLimitTime;

    float startTime = 0.0f;

    public AudioClip[] ballHitClips;

    private void Awake()
    {
        // The ball starts disabled so FixedUpdate does nothing before a throw; the velocity and
        // gravity set below are only defaults that throwBall overwrites.
        enableCricketBall(false);
        updateTime = 0.0f;
        timeToReach = 0.0f;
        float initialSpeed = 4.0f;
        ballInitialVelocity = new Vector3(initialSpeed * Mathf.Cos(5.0f * Mathf.Deg2Rad), initialSpeed * Mathf.Sin(5.0f * Mathf.Deg2Rad), 0.0f);
        ballVelocity = ballInitialVelocity;
        ballPosition = tennisBall.transform.localPosition;
        ballInitialPosition = transform.position;
        _audio = GetComponent<AudioSource>();
        ballPaths = new List<List<Vector3>>();
        currentBallPath = new List<Vector3>();
        // The child's starting height is both the first arc's start height and the base height
        // used for every release.
        ballInitialHeight = ballPosition.y;
        ballCurrentHeight = 0.0f;
        ballBaseHeight = ballInitialHeight;
        projectileUpdateTime = 0.0f;
        gravity = 0.04f;
    }

    private void Start()
    {

    }

    private void FixedUpdate()
    {
        Vector3 pos = transform.position;
        // The pitch runs along world y and is driven by the z part of the velocity, integrated per
        // step.
        pos.y += ballVelocity.z * Time.fixedDeltaTime;

        pos.x = ballStartPosition.x + ballVelocity.x * projectileUpdateTime;

        // Swing is a constant-deceleration offset; with the values set in throwBall it peaks at
        // swingOffsetDistance halfway to the bounce and ends there, as the predictions assume.
        float offset = swingVelocity * swingTime - 0.5f * swingAcceleration * swingTime * swingTime;
        pos.x -= offset * swingDirection;
        // swingTime advances after the offset is used, so the first step applies no swing.
        swingTime += Time.fixedDeltaTime;
        // Past swingLimitTime all swing terms are zeroed, so the offset stays 0 for the rest of
        // the delivery.
        if (swingTime > swingLimitTime)
        {
            swingTime = 0.0f;
            swingVelocity = 0.0f;
            swingAcceleration = 0.0f;
        }

        transform.position = pos;

        // With negative gravity this falls as time grows; e.g. release height 1 and a 0.5 s bounce
        // give gravity -8, so at 0.5 s the offset is -1 and the ball sits at 0.
        ballCurrentHeight = ballVelocity.y * projectileUpdateTime + 0.5f * gravity * projectileUpdateTime * projectileUpdateTime;

        Vector3 ballPos = tennisBall.transform.localPosition;
        ballPos.y = ballInitialHeight + ballCurrentHeight;
        tennisBall.transform.localPosition = ballPos;

        // Bounce: the vertical speed at impact, vy + g·t, is reversed and scaled by 0.46, e.g. -4
        // becomes 1.84 upward, and the arc restarts from ground height; later rebounds repeat the
        // same rule.
        if (projectileUpdateTime > timeToReach)
        {
            ballVelocity.y = Mathf.Abs((ballVelocity.y + gravity * projectileUpdateTime) * 0.46f);
            projectileUpdateTime = 0.0f;
            ballInitialHeight = 0.0f;
            ballDirection *= 0.5f;
            // Airtime after the bounce: the height vy·t + ½g·t² is back at zero after 2·vy/|g|.
            timeToReach = Mathf.Abs(2.0f * ballVelocity.y / gravity);


            // Spin only applies after the first bounce, added to the sideways speed once, as the
            // predictions in throwBall assume.
            ballVelocity.x += spinVelocity;
            spinVelocity = 0.0f;
            // Moving the sideways origin to the bounce point keeps x continuous, since the new vx,
            // spin included, now counts from zero time.
            ballStartPosition = transform.position;
        }

        if (canSaveBallPath)
        {
            // Stores the ground position with the height folded into y as a flattened trace for
            // the end-of-over lines; the Vector2 is stored with z 0.
            currentBallPath.Add(new Vector2(pos.x, pos.y + ballPos.y));
        }

        // Disabling here stops further steps, so each throw reports runs through this line at most
        // once.
        if (transform.position.y > resetPositionY)
        {
            enableCricketBall(false);
            GameManager.getInstance().onRunsScored();
        }

        // updateTime counts the whole delivery, projectileUpdateTime only the current arc.
        updateTime += Time.fixedDeltaTime;
        projectileUpdateTime += Time.fixedDeltaTime;
    }

    public float getUpdateTime()
    {
        return updateTime;
    }

    /// <summary>
    /// Needs _controls from initiateCricketBall. Each prediction below uses the FixedUpdate model:
    /// a straight line to the bounce, then target x plus (vx + spin)·Δt and the first rebound arc.
    /// </summary>
    public void throwBall()
    {
        // The new list is registered before the flight, so the samples FixedUpdate records land in
        // this delivery's entry.
        currentBallPath = new List<Vector3>();
        ballPaths.Add(currentBallPath);

        // Release side: a right-hander uses -overTheWicketOffset over the wicket and
        // +aroundTheWicketOffset around it, and a left-hander mirrors both signs.
        if (GameManager.getInstance().bowler.isRightHandBowler)
        {
            if(GameManager.getInstance().bowler.isOverTheWicket)
            {
                ballInitialPosition.x = -overTheWicketOffset;
            }else
            {
                ballInitialPosition.x = aroundTheWicketOffset;
            }
            
        }else
        {
           if(GameManager.getInstance().bowler.isOverTheWicket)
            {
                ballInitialPosition.x = overTheWicketOffset;
            }else
            {
                ballInitialPosition.x = -aroundTheWicketOffset;
            }
        }

    
        ballStartPosition = ballInitialPosition;

        Vector3 targetPosition = GameManager.getInstance().pitchPointer.transform.position;

        float releaseSpeed = _controls.speedValue;

        spinVelocity = _controls.spinValue;

        setSaveBallPath(true);

        float releaseAngle = 0.0f;

        // releaseAngle is zero, so all speed goes to z and the initial vertical velocity is
        // zero.
        ballInitialVelocity = new Vector3(0.0f, releaseSpeed * Mathf.Sin(releaseAngle * Mathf.Deg2Rad), releaseSpeed * Mathf.Cos(releaseAngle * Mathf.Deg2Rad));


        transform.position = ballInitialPosition;
        tennisBall.transform.localPosition = new Vector3(0, ballBaseHeight, 0);
        ballDirection = targetPosition - transform.position;
        ballDirection.Normalize();
        ballVelocity = ballInitialVelocity;
        
        ballInitialHeight = ballBaseHeight;

        // Bounce time is the pitch length on y over the forward speed, and vx is set so the ball
        // lands on the pointer's x; e.g. start x -0.5, target x 0.3, distance 10 and speed 20 give
        // 0.5 s and vx 1.6.
        float pitchDistance = Mathf.Abs(targetPosition.y - transform.position.y);
        timeToReach = pitchDistance / ballVelocity.z;
        ballVelocity.x = (targetPosition.x - ballInitialPosition.x) / timeToReach;

        swingLimitTime = timeToReach;
        swingTime = 0.0f;
        // Acceleration 8d/T² and velocity 4d/T make v·t - ½a·t² reach d at T/2 and return to 0 at
        // T; e.g. d 0.5 and T 1 give acceleration 4 and velocity 2, offsets 0.5 at 0.5 s and 0 at
        // 1 s.
        swingAcceleration = (2 * swingOffsetDistance) / (swingLimitTime * swingLimitTime * 0.25f);
        swingVelocity = Mathf.Sqrt(2.0f * swingAcceleration * swingOffsetDistance);

        // Solves h0 + vy·T + ½g·T² = 0 for g so the height reaches zero at the bounce; with vy 0,
        // h0 1 and T 0.5 this gives -8.
        gravity = 2 * (ballVelocity.y * timeToReach - ballInitialHeight) / (timeToReach * timeToReach);

        updateTime = 0.0f;
        projectileUpdateTime = 0.0f;
        startTime = Time.fixedTime;

        // Time for the ball to reach the batsman's y at forward speed, published on GameManager.
        float ballReachTime = Mathf.Abs(GameManager.getInstance().batPosition.transform.position.y - transform.position.y) / ballVelocity.z;

        GameManager.getInstance().ballReachTimeToBatsman = ballReachTime;

        //add spininng effect on the ball
        float totalSpin = _controls.spinValue;
        // Spin is spread over the flight from the bounce to resetPositionY so the total sideways
        // drift equals spinValue; e.g. 0.6 with 1 s to the reset line and a 0.5 s bounce gives 1.2
        // per second. A ball that passes that line before bouncing gets none.
        float totalDistance = Mathf.Abs(resetPositionY - transform.position.y);
        float totalTime = totalDistance / ballVelocity.z;
        if (totalTime < timeToReach)
            spinVelocity = 0;
        else
            spinVelocity = totalSpin / (totalTime - timeToReach);

        //find ball position at the time the batsman hits the ball
        if (timeToReach <= ballReachTime)
        {
            ballPerfectPosition.x = targetPosition.x;
            // Bounced before the batsman: x moves on from the pitch point and y is the height on
            // the first rebound arc, with the same 0.46 factor FixedUpdate uses.
            float timeDiff = ballReachTime - timeToReach;

            ballPerfectPosition.x += timeDiff * (ballVelocity.x + spinVelocity); 

            float peakVelocity = Mathf.Abs((ballVelocity.y + gravity * timeToReach) * 0.46f);

            ballPerfectPosition.y = peakVelocity * timeDiff + 0.5f * gravity * timeDiff * timeDiff;
        }
        else
        {
            // Reaches the batsman before bouncing: the release-to-bounce formulas apply directly
            // and the ball is marked a full toss, a flag only resetBall clears.
            ballPerfectPosition.x = ballInitialPosition.x + ballVelocity.x * ballReachTime;
            ballPerfectPosition.y = ballInitialHeight + ballVelocity.y * ballReachTime + 0.5f * gravity * ballReachTime * ballReachTime;
            isTossBall = true;
        }


        //find ball position with respect to keeper

        float keeperReachTime = Mathf.Abs(GameManager.getInstance()._keeper.transform.position.y - transform.position.y) / ballVelocity.z;
        // Same prediction at the keeper's y; only the x and the reach time are passed to the
        // keeper.
        Vector2 ballKeeperPos = Vector2.zero;

        if (timeToReach <= keeperReachTime)
        {
            ballKeeperPos.x = targetPosition.x;
            float timeDiff = keeperReachTime - timeToReach;

            ballKeeperPos.x += timeDiff * (ballVelocity.x + spinVelocity);

            float peakVelocity = Mathf.Abs((ballVelocity.y + gravity * timeToReach) * 0.46f);

            ballKeeperPos.y = peakVelocity * timeDiff + 0.5f * gravity * timeDiff * timeDiff;
        }
        else
        {
            ballKeeperPos.x = ballInitialPosition.x + ballVelocity.x * keeperReachTime;
            ballKeeperPos.y = ballInitialHeight + ballVelocity.y * keeperReachTime + 0.5f * gravity * keeperReachTime * keeperReachTime;
        }


        //make keeper ready to catch the ball
        GameManager.getInstance()._keeper.moveKeeper(ballKeeperPos.x, keeperReachTime);
        // The keeper's start time comes from GameManager's clock, not this ball's updateTime.
        GameManager.getInstance()._keeper.keeperStartTime = GameManager.getInstance().updateTime;

        //find direction of the ball, whether it's going to hit the wicket or not
        float wicketPosY = GameManager.getInstance().wicketPositionY;
        // Same prediction at the wicket line; the ball counts as hitting when its x is within 0.1
        // of the wickets' x.
        float wicketReachTime = Mathf.Abs(wicketPosY - transform.position.y) / ballVelocity.z;
        Vector2 wicketBallPos = Vector2.zero;
        if (timeToReach <= wicketReachTime)
        {
            wicketBallPos.x = targetPosition.x;
            float timeDiff = wicketReachTime - timeToReach;
            wicketBallPos.x += timeDiff * (ballVelocity.x + spinVelocity);
            float peakVelocity = Mathf.Abs((ballVelocity.y + gravity * timeToReach) * 0.46f);
            wicketBallPos.y = peakVelocity * timeDiff + 0.5f * gravity * timeDiff * timeDiff;
        }
        else
        {
            wicketBallPos.x = ballInitialPosition.x + ballVelocity.x * wicketReachTime;
            wicketBallPos.y = ballInitialHeight + ballVelocity.y * wicketReachTime + 0.5f * gravity * wicketReachTime * wicketReachTime;
        }

        if (Mathf.Abs(wicketBallPos.x - GameManager.getInstance().wickets.transform.position.x) < 0.1f)
            GameManager.getInstance().canBallHitWicket = true;
        else
            GameManager.getInstance().canBallHitWicket = false;

        //find whether the ball is outside the batsman's line, to check for a wide
        if (GameManager.getInstance().getGameMode() == GameManager.GameModes.NET_PRACTICE)
            GameManager.getInstance().canCheckWide = false;
        else if(GameManager.getInstance().batsman.getCurrentBatsmanInfo().isRightHand)
        {
            // For a right-hander the wide check is armed when the ball crosses the wicket line
            // left of -1 or right of 0.5, and a left-hander uses the mirrored bounds; e.g. x 0.7
            // arms it only for a right-hander.
            if (wicketBallPos.x < -1.0f || wicketBallPos.x > 0.5f)
            {
                GameManager.getInstance().canCheckWide = true;
            }
            else
            {
                GameManager.getInstance().canCheckWide = false;
            }
        }else
        {
            if (wicketBallPos.x > 1.0f || wicketBallPos.x < -0.5f)
            {
                GameManager.getInstance().canCheckWide = true;
            }
            else
            {
                GameManager.getInstance().canCheckWide = false;
            }
        }

        // The object is activated and the component enabled only after all predictions are stored,
        // and batting controls open last.
        gameObject.SetActive(true);
        enableCricketBall(true);
        GameManager.getInstance().batsman._controls.enableBattingControls();
    }

    /// <summary>
    /// Drops the most recent path so a wide is not drawn; with no paths it does nothing.
    /// </summary>
    public void setAsWideBall()
    {
        if(ballPaths.Count > 0)
        {
            //remove the last ball, because its not a ball, its a wide, so no need to draw its path
            ballPaths.RemoveAt(ballPaths.Count - 1);
        }
    }

    /// <summary>
    /// Returns the ball to the last release point and base height and deactivates the object; the
    /// component's enabled flag is left unchanged.
    /// </summary>
    public void resetBall()
    {
        isTossBall = false;
        transform.position = ballInitialPosition;
        tennisBall.transform.localPosition = new Vector3(0, ballBaseHeight, 0);
        gameObject.SetActive(false);
    }

    public void setSaveBallPath(bool save)
    {
        canSaveBallPath = save;
    }

    public void incrementBallIndex()
    {
        currentBallIndex += 1;
    }

    public void resetCurrentBallIndex()
    {
        currentBallIndex = 0;
    }

    public List<List<Vector3>> getBallsPaths()
    {
        return ballPaths;
    }

    /// <summary>
    /// ballPaths.Clear only drops the list references, so currentBallPath, which is also held
    /// there, is emptied separately.
    /// </summary>
    public void onOverCompleted()
    {
        if (ballPaths != null)
        {
            ballPaths.Clear();
        }

        if (currentBallPath != null)
        {
            currentBallPath.Clear();
        }
    }

    public void playBatHitSound()
    {
        // Integer Random.Range excludes the upper bound, so any index of ballHitClips can be
        // picked.
        _audio.clip = ballHitClips[Random.Range(0, ballHitClips.Length)];
        _audio.Play();
    }

    public void enableCricketBall(bool enable)
    {
        // Unity calls FixedUpdate only on enabled components, so this starts or stops the flight
        // without hiding the ball.
        enabled = enable;
    }

    public void initiateCricketBall()
    {
        // Must run before throwBall: it fetches the BowlingCotrols that supply speed and spin,
        // then resets the ball and index.
        _controls = GameManager.getInstance().GetComponent<UIController>().bowlingControls.GetComponent<BowlingCotrols>();

        resetBall();
        resetCurrentBallIndex();
    }

    /// <summary>
    /// Holds the enabled state seen by the last pause; a resume with no pause before it leaves the
    /// ball disabled.
    /// </summary>
    bool canEnableResume = false;
    public void pauseCricketBall()
    {
        canEnableResume = enabled;
        enabled = false;
    }

    public void resumeCricketBall()
    {
        enabled = canEnableResume;
    }
}

/*
 * Models a batted ball: playShot precomputes its whole flight, bounces and any boundary crossing,
 * and FixedUpdate replays the stored points against elapsed time. Each path point holds ground
 * position in x and z, height in y and the time since the shot; playback maps x and z to the
 * transform and y to the child's local height. FixedUpdate awards the boundary at the crossing
 * point, scores a defensive shot after one second, or at ballFieldingTime starts a catch or throw
 * animation chosen by the first recorded bounce. resetFieldBall must clear the path before the
 * next playShot, which only appends to it.
 */
using System.Collections.Generic;
using UnityEngine;

public class FieldBall : MonoBehaviour
{
    /// <summary>
    /// Horizontal speed removed at each bounce.
    /// </summary>
    public float retardation = 0.05f;
    public float retardationDrag = 0.05f;
    /// <summary>
    /// Replaced in Awake by calculateGravity.
    /// </summary>
    public float gravity = 0.45f;
    /// <summary>
    /// Shot direction in radians on the ground plane.
    /// </summary>
    public float ballDirection;
    /// <summary>
    /// x is the speed along ballDirection on the ground, y the vertical speed.
    /// </summary>
    public Vector2 ballVelocity;
    private GameObject ballObject;
    private float idleRetardation = 0.0f;
    private float idleRetardationDrag = 0.0f;
    public GameObject ballTestingObj;
    public bool isSteppedOnTheGround = false;
    public bool isDiffensiveShot = false;
    public float ballTravelDistance;
    public float viewSwitchingDistance = 2.0f;

    public float projectileUpdateTime = 0.0f;
    public float timeToReach = 0.0f;
    Vector2 initialPosition;
    float ballHeight;
    float ballInitialHeight;

    /// <summary>
    /// Time at which a fielder takes the ball; float.MaxValue after playShot until setFieldingTimet
    /// supplies it.
    /// </summary>
    public float ballFieldingTime;
    /// <summary>
    /// Seconds since the shot during playback, compared with each point's stored time.
    /// </summary>
    public float totalBallTime;
    int ballPathIndex;
    public int ballThrowIndex;

    public float boundaryReachTime;

    public float sixDistance;

    public float minSixDistance;
    public float maxSixDistance;

    [System.Serializable]
    public struct BallPathPoint
    {
        public Vector3 position;
        public float time;
    }

    /// <summary>
    /// Times and points of each landing, plus the boundary crossing if there is one, in the order
    /// reached.
    /// </summary>
    public List<float> bouncingTimes;
    public List<Vector3> bouncingPoints;
    public List<BallPathPoint> ballPath;

    /// <summary>
    /// Index of the point where the boundary was crossed, or int.MaxValue when it was not.
    /// </summary>
    public int boundaryPointIndex;
    public int boundaryRuns;

    int firstBounceIndex;

    private void Awake()
    {
        calculateGravity();
        ballObject = transform.GetChild(0).gameObject;
        idleRetardation = retardation;
        idleRetardationDrag = retardationDrag;
        bouncingTimes = new List<float>();
        bouncingPoints = new List<Vector3>();
        ballPath = new List<BallPathPoint>();
    }

    public float maxHeight;
    public float maxHeightTime;
    public float maxVelocity;

    private void FixedUpdate()
    {
        if (ballPathIndex < ballPath.Count)
        {
            // When playback time passes the current point, the index jumps to the last point
            // already due, so a long step does not fall behind; that point is shown and the index
            // moves past it.
            if (totalBallTime > ballPath[ballPathIndex].time)
            {
                bool canIncrement = false;
                int runningIndex = ballPathIndex + 1;
                do
                {
                    if (runningIndex < ballPath.Count)
                    {
                        if (totalBallTime > ballPath[runningIndex].time)
                        {
                            ballPathIndex = runningIndex;
                            runningIndex += 1;
                            canIncrement = true;
                        }
                        else
                        {
                            canIncrement = false;
                        }
                    }else
                    {
                        canIncrement = false;
                    }
                }while (canIncrement);

                transform.position = new Vector2(ballPath[ballPathIndex].position.x, ballPath[ballPathIndex].position.z);
                transform.GetChild(0).localPosition = new Vector2(0.0f,ballPath[ballPathIndex].position.y);
                ballPathIndex++;

                // Reaching the boundary point stops the ball and passes boundaryRuns to the
                // running display; net practice resets the game manager instead of scoring.
                if (ballPathIndex >= boundaryPointIndex)
                {
                    GameManager.getInstance().stopBall();
                    GameManager.getInstance().GetComponent<UIController>().batsmanRunningObj.GetComponent<BatsmanRunning>().setBoundary(boundaryRuns);
                    if (GameManager.getInstance().getGameMode() != GameManager.GameModes.NET_PRACTICE)
                    {
                        GameManager.getInstance().onRunsScored();
                        GameManager.getInstance()._fielderManager.resetFielderManager();
                    }
                    else
                    {
                        GameManager.getInstance().resetGameManager();
                    }
                }
            }
        }

        // Fielding outcomes apply only outside net practice.
        if (GameManager.getInstance().getGameMode() != GameManager.GameModes.NET_PRACTICE)
        {
            if (isDiffensiveShot)
            {
                // A defensive shot ends with runs scored after one second of ball time.
                if (totalBallTime > 1.0f)
                {
                    GameManager.getInstance().onRunsScored();
                    GameManager.getInstance().stopBall();
                }
            }else if(bouncingTimes.Count > 0)
            {
                // A ball fielded no later than its first landing, which may be the boundary
                // crossing, is a catch unless it is a no-ball or free hit; otherwise the fielder
                // throws. E.g. first bounce 2.1 s and fielding time 1.8 s give a catch at 1.8 s.
                // With the default float.MaxValue neither branch fires.
                if (bouncingTimes[0] >= ballFieldingTime && !GameManager.getInstance().isNoBall && !GameManager.getInstance().isFreeHit)
                {
                    if (totalBallTime >= ballFieldingTime)
                    {
                        enabled = false;
                        GameManager.getInstance()._fielderManager.playCatchAnimation();
                    }
                }
                else
                {
                    if (totalBallTime >= ballFieldingTime)
                    {
                        enabled = false;
                        GameManager.getInstance()._fielderManager.playThrowAnimation();
                    }
                }
            }
        }

        totalBallTime += Time.fixedDeltaTime;
    }

    public void playShot()
    {
        // Sentinels: no boundary, no landing and no fielding time yet.
        boundaryPointIndex = int.MaxValue;
        firstBounceIndex = int.MaxValue;
        boundaryReachTime = float.MaxValue;
        boundaryRuns = 0;
        ballPathIndex = 0;
        BattingControls _controls = GameManager.getInstance().batsman._controls;
        ballDirection = GameManager.getInstance().batsman._controls.shotDirection * Mathf.Deg2Rad;
        ballFieldingTime = float.MaxValue;
        totalBallTime = 0.0f;
        projectileUpdateTime = 0.0f;
        // Bat speed is split by heightAngle; e.g. speed 10 at 30° gives 8.66 along the ground and
        // 5 upward.
        ballVelocity = new Vector2(_controls.velocity * Mathf.Cos(_controls.heightAngle * Mathf.Deg2Rad), _controls.velocity * Mathf.Sin(_controls.heightAngle * Mathf.Deg2Rad));

        ballInitialHeight = ballObject.transform.localPosition.y;


        // For AI batting with a playable shot other than id 15, the ground speed is replaced by
        // the distance to the step point over expectedTime, and the vertical speed is rebuilt from
        // the start height, gravity and expectedTime.
        if (!GameManager.getInstance().isUserBatting && _controls.battingShotId != 15 && _controls.canBatsmanHitShot)
        {
            _controls.makeAiShot();

            Vector2 stepPoint = _controls.stepPointRef.transform.position;
            float expectedTime = _controls.expectedTime;
            ballVelocity.x = (Vector2.Distance(stepPoint, transform.position) / expectedTime);
            ballVelocity.y = (ballInitialHeight + 0.5f * gravity * expectedTime * expectedTime) / expectedTime;
            ballVelocity.y = Mathf.Abs(ballVelocity.y - gravity * expectedTime);
        }


        // Time to reach the ground: 2vy/g returns the ball to its start height and extraTime is
        // the further drop to zero; e.g. vy 2, g 1 and h0 1.5 give 4 + 0.65 ≈ 4.65 s.
        timeToReach = 2.0f * ballVelocity.y/gravity;
        float extraTime = (-ballVelocity.y + Mathf.Sqrt(ballVelocity.y * ballVelocity.y - 2 * gravity * -1 * ballInitialHeight)) / (1 * gravity);
        timeToReach += extraTime;

        initialPosition = transform.position;
        ballTravelDistance = 0.0f;
        bool isRunning = true;

        ballTravelDistance = 0.0f;
        bouncingTimes.Clear();
        bouncingPoints.Clear();
        bool boundaryReached = false;
        isSteppedOnTheGround = false;

        int pathIndex = 0;

        float totalTime = 0.0f;
        Vector2 boundarySize = GameManager.getInstance().boundarySize;
        // Each step advances distance and time by Time.deltaTime and stores one point; the loop
        // ends at rest, at the boundary or once ballPath holds more than 1000 points.
        do
        {         
            ballTravelDistance += ballVelocity.x * Time.deltaTime;
            totalTime += Time.deltaTime;

            // Clamping makes the last sample of an arc fall exactly at ground level.
            if (projectileUpdateTime >= timeToReach)
            {
                projectileUpdateTime = timeToReach;
            }

            Vector3 ballPath_ = Vector3.zero;
            ballPath_.x = initialPosition.x + ballTravelDistance * Mathf.Cos(ballDirection);
            ballPath_.z = initialPosition.y + ballTravelDistance * Mathf.Sin(ballDirection);

            ballHeight = ballInitialHeight + ballVelocity.y * projectileUpdateTime - 0.5f * gravity * projectileUpdateTime * projectileUpdateTime;
            
            // Stored heights never drop below 0.05.
            if (ballHeight < 0.05f)
            {
                ballHeight = 0.05f;
            }

            ballPath_.y = ballHeight;
            BallPathPoint _pathPoint;
            _pathPoint.position = ballPath_;
            _pathPoint.time = totalTime;
            ballPath.Add(_pathPoint);

            if (ballPath.Count > 1000)
            {
                isRunning = false;
            }

            // Landing: it is logged, 40% of the vertical speed is kept and a new arc starts from
            // the ground, e.g. 5 becomes 2, then 0.8; very short or NaN arcs are stretched to one
            // step.
            if (projectileUpdateTime >= timeToReach)
            {
                bouncingTimes.Add(totalTime);
                bouncingPoints.Add(ballPath_);

                ballInitialHeight = 0.0f;
                ballHeight = 0.0f;
                ballVelocity.y *= 0.4f;
                projectileUpdateTime = 0.0f;
                timeToReach = (2.0f * ballVelocity.y / gravity);
                if(timeToReach < Time.fixedDeltaTime || float.IsNaN(timeToReach))
                {
                    timeToReach = Time.deltaTime;
                }

                //reDuce the ball velocity due to the retardation offset
                if(Mathf.Abs(ballVelocity.x) > retardation)
                {
                    // E.g. 8 becomes 7.95 with retardation 0.05.
                    ballVelocity.x -= retardation;
                }else
                {
                    ballVelocity.x = 0.0f;
                }

                isSteppedOnTheGround = true;

                if(firstBounceIndex == int.MaxValue)
                {
                    firstBounceIndex = pathIndex;
                }
            }

            projectileUpdateTime += Time.deltaTime;


            // The ball is at rest once both speeds fall below their thresholds.
            if (Mathf.Abs(ballVelocity.x) < retardation && Mathf.Abs(ballVelocity.y) < 0.1f)
            {
                ballVelocity = Vector2.zero;
                isRunning = false;

            }

            Vector2 pitch = new Vector2(ballPath_.x, ballPath_.z);
            // boundarySize gives the semi-axes of an ellipse centred on the origin, and x²/a² +
            // z²/b² > 1 means outside. Only the first crossing counts: 4 runs if the ball had
            // landed, 6 if not, and the loop stops there.
            float elipse = ((pitch.x * pitch.x) / (boundarySize.x * boundarySize.x)) + ((pitch.y * pitch.y) / (boundarySize.y * boundarySize.y));
            if (elipse > 1.0f && !boundaryReached)
            {
                boundaryReached = true;
                bouncingTimes.Add(totalTime);
                bouncingPoints.Add(ballPath_);

                if (isSteppedOnTheGround)
                {
                    boundaryRuns = 4;
                }
                else
                {
                    boundaryRuns = 6;
                }

                boundaryPointIndex = pathIndex;
                isRunning = false;
                boundaryReachTime = totalTime;
               
            }

            pathIndex++;

        } while (isRunning);

        enabled = true;

        // Shots under 3 units of travel, shot ids 15 and 0, or a ball the batsman could not hit
        // are treated as defensive.
        if (ballTravelDistance < 3.0f || GameManager.getInstance().batsman._controls.battingShotId == 15 || GameManager.getInstance().batsman._controls.battingShotId == 0 || !_controls.canBatsmanHitShot)
        {
            isDiffensiveShot = true;
        }
        else
        {
            isDiffensiveShot = false;
        }

        if (bouncingPoints.Count > 0)
        {
            // Maps the first landing's distance from the wickets linearly, 70 at boundarySize.y
            // and 60 at boundarySize.x; e.g. with 50 and 40, a 45 landing gives 65.
            float firstBounceDist = Vector2.Distance(GameManager.getInstance().wickets.transform.position, new Vector2(bouncingPoints[0].x, bouncingPoints[0].z));

            sixDistance = (firstBounceDist - boundarySize.y) / (boundarySize.x - boundarySize.y) * (-10) + 70;
        }
    }

    public void setFieldingTimet(float fieldTime)
    {
        ballFieldingTime = fieldTime;
    }

    void calculateGravity()
    {
        // Chooses gravity so that h = v·t - ½g·t² holds at the given peak, g = 2(v·t - h)/t²; e.g.
        // v 10, t 2 and h 12 give 4.
        gravity = 2 * (maxVelocity * maxHeightTime - maxHeight) / (maxHeightTime * maxHeightTime);
    }

    public void resetFieldBall()
    {
        // Empties the stored path that playShot appends to and stops playback.
        ballPath.Clear();
        enabled = false;
    }

    /// <summary>
    /// pause records whether playback was running; resume restores it and stays off if no pause
    /// came first.
    /// </summary>
    bool canEnableResume = false;
    public void pauseFieldBall()
    {
        canEnableResume = enabled;
        enabled = false;
    }

    public void resumeFieldBall()
    {
        enabled = canEnableResume;
    }
}

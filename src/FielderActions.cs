/*
 * Moves one fielder sprite across the ground and switches between its running, throwing and
 * catching animation sets. Awake caches three child groups, and startRunning aims the fielder at a
 * ball point with a constant velocity. While the state is FIELDER_RUN, FixedUpdate adds that
 * velocity to fielderPosition and Update copies it to the transform. playCatchAnimation and
 * playThrowAnimation swap the visible group; a catch is reported to GameManager after a one second
 * delay, and a throw goes through FielderThrow. Pause and resume freeze the current Animator and
 * component, and resume reports a catch whose delay ended while paused.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class FielderActions : MonoBehaviour
{
    private Vector2 resetPosition;
    private Vector2 targetPosition;
    private float velocity;
    public int fielderId;
    public float reachTime;
    private Animator _animator;
    private FielderThrow _throwBall;
    GameObject runningObj;
    GameObject catchObj;
    GameObject throwObj;
    /// <summary>
    /// Ground-plane units per second, chosen so the fielder covers the gap to targetPosition in
    /// exactly the reach time given to startRunning.
    /// </summary>
    Vector2 fielderRunningVelocity;
    public GameObject[] throwDirections;
    PlayDirection runningDirection;
    FielderState currentFieldingState;
    public TextMesh fielderName;
    /// <summary>
    /// Position advanced at the fixed time step and copied to the transform each frame, so the run
    /// speed follows fixedDeltaTime rather than the frame rate.
    /// </summary>
    Vector2 fielderPosition;
    private bool canEnableResume;
    /// <summary>
    /// Set when the one second catch delay ends; if the fielder is paused at that moment, the catch
    /// stays pending here until resumeFielder reports it.
    /// </summary>
    private bool canResumeCatch;
    private bool isFielderPaused;
    private void Awake()
    {
        resetPosition = transform.localPosition;
        // Child order is relied on everywhere: 0 is the running set, 1 the throw set, 2 the catch
        // set, and each holds one child per direction id from calculateDirection (0 to 4).
        runningObj = transform.GetChild(0).gameObject;
        throwObj = transform.GetChild(1).gameObject;
        catchObj = transform.GetChild(2).gameObject;
        currentFieldingState = FielderState.FIELDER_IDLE;
    }
    public void grabThrowBall()
    {
        _throwBall = GameManager.getInstance()._cricketBall.GetComponent<FielderThrow>();
    }

    void Start() {
    }

    void Update()
    {

        // The transform follows fielderPosition only while running, so catch and throw animations
        // play from wherever the run left the fielder.
        if(currentFieldingState != FielderState.FIELDER_RUN)
        {
            return;
        }
        transform.position = fielderPosition;
    }

    void FixedUpdate()
    {
        if (currentFieldingState != FielderState.FIELDER_RUN)
        {
            return;
        }

        fielderPosition.x += fielderRunningVelocity.x*Time.fixedDeltaTime;
        fielderPosition.y += fielderRunningVelocity.y*Time.fixedDeltaTime;
    }

    public void startRunning(Vector3 position,float vel,float reachTime)
    {
        // The component has to be enabled again because resetFielder and the manager's catch and
        // throw calls disable it, and disabled components get no Update or FixedUpdate.
        this.enabled = true;
        velocity = vel;
        targetPosition.x = position.x;
        // Ball points are 3D with the ground in x and z, so the fielder's 2D y takes the ball's z.
        targetPosition.y = position.z;
        catchObj.SetActive(false);
        throwObj.SetActive(false);
        runningObj.SetActive(true);
        // Every direction child is hidden first so that only the one picked below is visible.
        foreach (Transform child in runningObj.transform)
        {
            child.gameObject.SetActive(false);

        }
        runningDirection = calculateDirection(transform.position,targetPosition);
        runningObj.transform.GetChild(runningDirection.directionId).gameObject.SetActive(true);

        Vector2 runScale = runningObj.transform.GetChild(runningDirection.directionId).localScale;
        // A directionScale of -1 mirrors the sprite horizontally, so left-facing directions reuse
        // a right-facing child; Abs stops repeated calls from flipping it back.
        runScale.x = Mathf.Abs(runScale.x) * runningDirection.directionScale;
        runningObj.transform.GetChild(runningDirection.directionId).localScale = runScale;

        // Example: from (0,0) to (6,8) with reachTime 2 gives (3,4), so the fielder arrives after
        // two seconds. The vel argument is stored but does not drive motion, and this reachTime
        // parameter hides the public field of the same name. A reachTime of zero gives infinite
        // components.
        fielderRunningVelocity = new Vector2((targetPosition.x - transform.position.x) / reachTime, (targetPosition.y - transform.position.y) / reachTime);
        
        _animator = runningObj.transform.GetChild(runningDirection.directionId).GetComponent<Animator>();

        setCurrentFieldingState(FielderState.FIELDER_RUN);
        // fielderPosition is seeded from the current position so that the integration starts where
        // the fielder stands.
        fielderPosition = transform.position;
    }

    public void resetFielder()
    {
        canResumeCatch = false;
        isFielderPaused = false;
        // resetPosition comes from Awake or from the latest setFielderPosition call.
        transform.localPosition = resetPosition;
        fielderPosition = transform.localPosition;
        this.enabled = false;
        // The running group stays active while the catch and throw children are hidden; its
        // children keep whichever direction was last shown.
        runningObj.SetActive(true);
        foreach (Transform child in catchObj.transform)
        {
            child.gameObject.SetActive(false);

        }
        foreach (Transform child in throwObj.transform)
        {
            child.gameObject.SetActive(false);

        }
        // With the animator cleared, pause and resume skip animation until a later call picks a
        // new one.
        _animator = null;
        setCurrentFieldingState(FielderState.FIELDER_IDLE);
    }
    public void playThrowAnimation()
    {

        catchObj.SetActive(false);
        throwObj.SetActive(true);
        runningObj.SetActive(false);
        foreach (Transform child in throwObj.transform)
        {
            child.gameObject.SetActive(false);

        }

        // The throw faces whichever of the bowler and keeper references is closer, with ties going
        // to the keeper. FielderThrow.throwBall uses the same rule, so the pose matches where the
        // ball flies.
        float _distKeeper = Vector2.Distance(transform.position, GameManager.getInstance()._cricketBall.GetComponent<FielderThrow>().keeperPositionRef.position);
        float _distBowler = Vector2.Distance(transform.position, GameManager.getInstance()._cricketBall.GetComponent<FielderThrow>().bowlerPositionRef.position);

        float throwDist;
        if (_distBowler < _distKeeper)
        {
            targetPosition = GameManager.getInstance()._cricketBall.GetComponent<FielderThrow>().bowlerPositionRef.position;
            throwDist = _distBowler;
        }
        else
        {
            targetPosition = GameManager.getInstance()._cricketBall.GetComponent<FielderThrow>().keeperPositionRef.position;
            throwDist = _distKeeper;
        }

        // targetPosition has to be assigned before this call, because calculateDirection's left
        // and below tests read that field.
        PlayDirection throwDirection = calculateDirection(transform.position, targetPosition);

        throwObj.transform.GetChild(throwDirection.directionId).gameObject.SetActive(true);

        Vector2 throwScale = throwObj.transform.GetChild(throwDirection.directionId).localScale;
        throwScale.x = Mathf.Abs(throwScale.x) * throwDirection.directionScale;
        throwObj.transform.GetChild(throwDirection.directionId).localScale = throwScale;

        _animator = throwObj.transform.GetChild(throwDirection.directionId).GetComponent<Animator>();
        setCurrentFieldingState(FielderState.FIELDER_THROW);
    }
    public void playCatchAnimation()
    {
        catchObj.SetActive(true);
        runningObj.SetActive(false);
        throwObj.SetActive(false);

        // The catch reuses runningDirection from the last startRunning, so the fielder catches
        // facing the way he ran.
        catchObj.transform.GetChild(runningDirection.directionId).gameObject.SetActive(true);
        Vector2 catchScale = catchObj.transform.GetChild(runningDirection.directionId).localScale;
        catchScale.x = Mathf.Abs(catchScale.x) * runningDirection.directionScale;
        catchObj.transform.GetChild(runningDirection.directionId).localScale = catchScale;
        _animator = catchObj.transform.GetChild(runningDirection.directionId).GetComponent<Animator>();
        setCurrentFieldingState(FielderState.FIELDER_CATCH);

        StartCoroutine(onCatchCompleted());
    }

    IEnumerator onCatchCompleted()
    {
        // WaitForSeconds counts scaled game time.
        yield return new WaitForSeconds(1.0f);
        canResumeCatch = true;
        // If the fielder is paused when the delay ends, canResumeCatch stays true and
        // resumeFielder makes the same three calls later.
        if (!isFielderPaused)
        {
            GameManager.getInstance().lastBallOutStatus = PlayerStats.OutType.OUT_CATCH;
            GameManager.getInstance().stopBall();
            GameManager.getInstance().onRunsScored();
            canResumeCatch = false;
        }
    }

    public void ballThrow()
    {
        // The FielderThrow on the ball is looked up once and then cached.
        if (_throwBall == null)
        {
            grabThrowBall();
        }
        _throwBall.throwBall();
    }
    public void setFielderPosition(Vector2 position)
    {
        // Only the reset point changes; the fielder moves there on the next resetFielder.
        resetPosition = position;
    }
    private PlayDirection calculateDirection(Vector2 fromPos, Vector2 toPos)
    {
        PlayDirection _pd;
        // Atan gives -90 to 90 degrees. Negative angles are shifted 180 degrees into the upper
        // half, a zero angle becomes 180 when the target is to the left, and 180 is added when the
        // target is below, giving 0 to 360 anticlockwise from the right. The left and below tests
        // read targetPosition and the transform, which equal the arguments at both call sites.
        // Example: (-1,-1) from the origin gives 45, then 225, which is Left_Down, id 3.
        float angle = Mathf.Atan((toPos.y - fromPos.y) / (toPos.x - fromPos.x));
        if (angle < 0) {
            angle = Mathf.PI + angle;
        }
        else if (angle == 0) {
            if (targetPosition.x < transform.position.x)
            {
                angle = Mathf.PI;
            }
        }

        if (targetPosition.y < transform.position.y)
        {
            angle = Mathf.PI +angle ;
        }

        angle = Mathf.Rad2Deg * angle;

        // Ids 1 and 3 are diagonal sprites shared by both sides through the mirror scale. For
        // example, (1,-1) gives -45, then 135, then 315, which is Right_Down, id 3 mirrored.
        if (angle < 30)
        {
            //right
            _pd.directionId = 0;
            _pd.directionScale = 1;
        }
        else if (angle < 60)
        {
            //Right_Up
            _pd.directionId = 1;
            _pd.directionScale = 1;
        }
        else if (angle < 120)
        {
            //up
            _pd.directionId = 2;
            _pd.directionScale = 1;
        }
        else if (angle < 150)
        {
            //Left_Up
            _pd.directionId = 1;
            _pd.directionScale = -1;
        }
        else if (angle < 210)
        {
            //Left
            _pd.directionId = 0;
            _pd.directionScale = -1;
        }
        else if (angle < 250)
        {
            //Left_Down
            _pd.directionId = 3;
            _pd.directionScale = 1;
        }
        else if (angle < 290)
        {
            //back
            _pd.directionId = 4;
            _pd.directionScale = 1;
        }
        else if (angle < 330)
        {
            //Right_Dowm
            _pd.directionId = 3;
            _pd.directionScale = -1;
        }
        else
        {
            //right
            _pd.directionId = 0;
            _pd.directionScale = 1;
        }
        return _pd;
    }
    public void pauseFielder()
    {
        if(_animator != null)
        {
            _animator.enabled = false;
        }
        // The enabled state is saved so that resume does not switch on a fielder that was idle.
        canEnableResume = this.enabled;
        this.enabled = false;

        isFielderPaused = true;
    }

    public void resumeFielder()
    {

        if (_animator != null)
        {
            _animator.enabled = true;
        }
        this.enabled = canEnableResume;
        // A catch whose delay ended during the pause is reported now with the same calls as
        // onCatchCompleted.
        if (canResumeCatch)
        {
            GameManager.getInstance().lastBallOutStatus = PlayerStats.OutType.OUT_CATCH;
            GameManager.getInstance().stopBall();
            GameManager.getInstance().onRunsScored();
            canResumeCatch = false;
        }
        isFielderPaused = false;
    }
    private void setCurrentFieldingState(FielderState state)
    {
        currentFieldingState = state;
    }

    struct PlayDirection
    {
        public int directionId;
        public int directionScale;

    }
    private enum FielderState
    {
        FIELDER_IDLE,
        FIELDER_RUN,
        FIELDER_CATCH,
        FIELDER_THROW
    };
}

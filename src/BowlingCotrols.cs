/*
 * Two-tap bowling input. Update first sweeps currentSpeedFactor between 0 and 1 on speedIndicator.
 * The first mouse release locks the speed and starts swinging spinIndicator between angle bounds,
 * and the second release calls setBowling. setBowling turns the speed factor into a velocity for
 * the bowler's type, flags a no-ball above 0.75, and turns the needle angle into spinValue. It
 * then switches the game to the bowling state and sends all delivery parameters to the opponent.
 * enableBowlingControls must run before each delivery to reset both phases and set the spin bounds
 * for the bowler type.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Globalization;

public class BowlingCotrols : MonoBehaviour
{
    public float spinValue;
    /// <summary>
    /// x and y are the lowest and highest displayed km/h. They map the whole velocity span from
    /// minSpinVel to maxSpeedVel, so each bowler type shows only its own slice of it.
    /// </summary>
    public Vector2 bowlingSpeeds;


    public float speedValue = 2.0f;

    public float minSpeedVel = 1.75f;
    public float maxSpeedVel = 2.5f;
    public float minMediumVel = 1.5f;
    public float maxMediumVel = 2.1f;
    public float minSpinVel = 1.0f;
    public float maxSpinVel = 2.0f;

    public float maxSpeed_Spin = 15f;
    public float maxSpin_Spin = 30f;

    /// <summary>
    /// Speed-bar step per frame; it is not scaled by Time.deltaTime.
    /// </summary>
    public float deltaSpeed = 0.05f;
    public float maxSpinRange = 1f;

    private bool isSpeedSelected;
    public Image speedIndicator;
    public GameObject spinIndicator;

    private float currentSpeedFactor;
    public float currentSpinFactor;

    /// <summary>
    /// controlDirection is +1 or -1 for the speed sweep; spinDirection is the same for the needle.
    /// </summary>
    private int controlDirection;
    private int spinDirection;
    /// <summary>
    /// Half-width in degrees of the needle's swing either side of zero; setBowling also divides by
    /// it to scale spin.
    /// </summary>
    public float spinMaxValue;

    private float spin_left_max;
    private float spin_right_max;

    public GameObject overTheWicketBtn;
    public GameObject aroundTheWicketBtn;

    /// <summary>
    /// Cleared by the wicket-side buttons so that a release in that frame is not taken as a bowling
    /// tap. Update sets it again at the end of every frame.
    /// </summary>
    private bool isTouchActive;
    public float currentBallSpeed;

    /// <summary>
    /// Set to 999 once a delivery is sent and back to 0 by resetBowlingControls.
    /// </summary>
    public int ballParamsstatus;
    private float updateTime;

    public RectTransform noBallIndicator;
    public RectTransform noBallBg;

    public Text speedLabel;

    private float speedUpdateTime;
    public float speedUpdateOffset;

    private bool canEnableResume;
    private bool isVisibleBeforePause;

    private bool isOverTheWicket;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (isSpeedSelected)
        {
            // Needle phase: 0.75 degrees per frame. Euler z stays in 0..360, so the allowed arc
            // wraps through 0. With spinMaxValue 30 and the bounds from enableBowlingControls, the
            // needle swings from 330 through 0 to 30. On overshooting into the gap it is snapped
            // back to the bound and reversed.
            Quaternion tempAngle = spinIndicator.transform.localRotation;
            Vector3 tempEulerAngle = tempAngle.eulerAngles;
            tempEulerAngle.z += 0.75f * spinDirection;
            tempAngle.eulerAngles = tempEulerAngle;
            spinIndicator.transform.localRotation = tempAngle;
            if (Mathf.Abs(tempEulerAngle.z) > spin_left_max && spinDirection == 1 && Mathf.Abs(tempEulerAngle.z) < spin_right_max)
            {
                spinDirection = -1;
                tempAngle = spinIndicator.transform.localRotation;
                tempEulerAngle.z = spin_left_max;
                tempAngle.eulerAngles = tempEulerAngle;
                spinIndicator.transform.localRotation = tempAngle;
            }
            if (Mathf.Abs(tempEulerAngle.z) < spin_right_max && spinDirection == -1 && Mathf.Abs(tempEulerAngle.z) > spin_left_max)
            {
                spinDirection = 1;
                tempAngle = spinIndicator.transform.localRotation;
                tempEulerAngle.z = spin_right_max;
                tempAngle.eulerAngles = tempEulerAngle;
                spinIndicator.transform.localRotation = tempAngle;
            }
            // Stores the raw angle in 0..360; setBowling turns it into a signed spin.
            currentSpinFactor = tempEulerAngle.z;
        }
        else
        {
            // Speed phase, a ping-pong. With deltaSpeed 0.05 the factor reaches 1.05 after 21
            // frames, is clamped to 1 and starts back down.
            currentSpeedFactor += (deltaSpeed * controlDirection);
            if (currentSpeedFactor > 1f || currentSpeedFactor < 0f)
            {
                controlDirection *= -1;
                currentSpeedFactor = Mathf.Clamp(currentSpeedFactor, 0f, 1f);
            }
            speedIndicator.fillAmount = currentSpeedFactor;
        }

        // The first release locks the speed and the second commits the delivery.
        if (Input.GetMouseButtonUp(0) && isTouchActive)
        {
            if (isSpeedSelected)
            {
                setBowling();
            }
            else
            {
                isSpeedSelected = true;
            }
            updateTime = 0;
        }
        // In multiplayer the delivery is committed on its own after 10 seconds without a release.
        if (updateTime > 10 && GameManager.getInstance().getGameMode() == GameManager.GameModes.MULTIPLAYER)
        {
            setBowling();
            updateTime = 0;
        }
        updateTime += Time.deltaTime;
        isTouchActive = true;

        float maxVel;
        float minVel;
        if (GameManager.getInstance().bowler.currentBowlerType == Bowler.BowlerType.BOWLER_SPIN ||
            GameManager.getInstance().bowler.currentBowlerType == Bowler.BowlerType.BOWLER_OFF_SPIN)
        {
            maxVel = maxSpinVel;
            minVel = minSpinVel;
        }
        else if (GameManager.getInstance().bowler.currentBowlerType == Bowler.BowlerType.BOWLER_MEDIUM)
        {
            maxVel = maxMediumVel;
            minVel = minMediumVel;
        }
        else
        {
            maxVel = maxSpeedVel;
            minVel = minSpeedVel;

        }
        // Live preview of the speed. For a fast bowler with factor 0.5, the velocity is 1.75 + 0.5
        // × 0.75 = 2.125. That lies (2.125 − 1.0) / 1.5 = 0.75 of the way along the bowlingSpeeds
        // range.
        float tempSpeedValue = currentSpeedFactor * (maxVel - minVel) + minVel;

        currentBallSpeed = ((tempSpeedValue - minSpinVel) / (maxSpeedVel - minSpinVel)) * (bowlingSpeeds.y - bowlingSpeeds.x) + bowlingSpeeds.x;
        // The label refreshes only every speedUpdateOffset seconds, to keep the number readable.
        if (speedUpdateTime > speedUpdateOffset)
        {
            speedLabel.text = currentBallSpeed.ToString("F2") + " Kmph";
            speedUpdateTime = 0;
        }
        speedUpdateTime += Time.deltaTime;
    }

    private void setBowling()
    {
        // Disabling stops Update, so no further taps can change the delivery.
        enabled = false;

        float maxVel;
        float minVel;
        if (GameManager.getInstance().bowler.currentBowlerType == Bowler.BowlerType.BOWLER_SPIN ||
            GameManager.getInstance().bowler.currentBowlerType == Bowler.BowlerType.BOWLER_OFF_SPIN)
        {
            maxVel = maxSpinVel;
            minVel = minSpinVel;
        }
        else if (GameManager.getInstance().bowler.currentBowlerType == Bowler.BowlerType.BOWLER_MEDIUM)
        {
            maxVel = maxMediumVel;
            minVel = minMediumVel;
        }
        else
        {
            maxVel = maxSpeedVel;
            minVel = minSpeedVel;

        }
        speedValue = currentSpeedFactor * (maxVel - minVel) + minVel;

        // A factor above 0.75 is a no-ball, which matches the marker that enableBowlingControls
        // places at 75% of the bar.
        if (currentSpeedFactor > 0.75)
        {
            GameManager.getInstance().isNoBall = true;
        }
        // Angles up to spinMaxValue give a negative spin and angles from 330 a positive one. With
        // spinMaxValue 30 and maxSpinRange 1, an angle of 15 gives -0.5 and 345 gives 0.5. An
        // angle in neither range leaves spinValue as it was.
        if (currentSpinFactor <= spinMaxValue)
        {
            spinValue = (currentSpinFactor / spinMaxValue * maxSpinRange) * -1f;
        }
        else if (currentSpinFactor >= 330)
        {
            spinValue = ((360 - currentSpinFactor) / spinMaxValue * maxSpinRange);
        }

        currentBallSpeed = ((speedValue - minSpinVel) / (maxSpeedVel - minSpinVel)) * (bowlingSpeeds.y - bowlingSpeeds.x) + bowlingSpeeds.x;

        // Resets the GameManager timer as the game enters the bowling state.
        GameManager.getInstance().updateTime = 0;
        GameManager.getInstance().setGameState(GameManager.GameState.GAME_STATE_BOWLING);

        ballParamsstatus = 999;
        // Field order for the opponent: pitch x, pitch y, speed, spin, right-hand flag,
        // over-the-wicket flag, field setting, no-ball flag. The receiver must parse them in this order.
        string messageString = MultiplayerController.MessageIds.MULTIPLAYER_BOWLING_PARAMS
            + ":" + GameManager.getInstance().pitchPointer.transform.position.x.ToString(CultureInfo.InvariantCulture)
            + "," + GameManager.getInstance().pitchPointer.transform.position.y.ToString(CultureInfo.InvariantCulture)
            + "," + speedValue.ToString(CultureInfo.InvariantCulture)
            + "," + spinValue.ToString(CultureInfo.InvariantCulture)
            + "," + (GameManager.getInstance().bowler.isRightHandBowler ? "1" : "0")
            + "," + (GameManager.getInstance().bowler.isOverTheWicket ? "1" : "0")
            + "," + GameManager.getInstance().GetComponent<UIController>().fieldSettings.GetComponent<FieldSettings>().currentFieldSetting
            + "," + (GameManager.getInstance().isNoBall ? "1" : "0")
            ;
        // Sends the parameters, then shows the committed speed at once rather than waiting for the
        // refresh interval.
        GameManager.getInstance()._mpManager.sendMultiplayerData(messageString);
        speedLabel.text = currentBallSpeed.ToString("F2") + " Kmph";
        speedLabel.gameObject.SetActive(true);
    }

    public void setAiBowlingParams()
    {
        // The AI draws a speed factor up to 0.8, so roughly the top sixth of its range is a
        // no-ball. The spin angle is left at whatever the needle last held.
        currentSpeedFactor = Random.Range(0f, 0.8f);
        setBowling();
    }

    public void enableBowlingControls()
    {
        updateTime = 0;
        isTouchActive = true;
        isSpeedSelected = false;
        currentSpeedFactor = 0;
        enabled = true;
        gameObject.SetActive(true);
        // The speed bar starts empty and sweeping upwards.
        controlDirection = 1;

        currentSpinFactor = 0;
        Quaternion tempAngle = spinIndicator.transform.localRotation;
        Vector3 tempEulerAngle = tempAngle.eulerAngles;
        // Fast and medium bowlers swing symmetrically from 0. Off spin starts at 360 moving down
        // with a left bound of 5, giving the arc 330..5. Spin starts at 5 moving up with a right
        // bound of 355, giving the arc 355..30.
        switch (GameManager.getInstance().bowler.currentBowlerType)
        {
            case Bowler.BowlerType.BOWLER_FAST:
                spin_left_max = spinMaxValue;
                spin_right_max = 360 - spinMaxValue;
                tempEulerAngle.z = 0;
                spinDirection = 1;
                break;
            case Bowler.BowlerType.BOWLER_MEDIUM:
                spin_left_max = spinMaxValue;
                spin_right_max = 360 - spinMaxValue;
                tempEulerAngle.z = 0;
                spinDirection = 1;
                break;
            case Bowler.BowlerType.BOWLER_OFF_SPIN:
                spin_left_max = 5f;
                spin_right_max = 360 - spinMaxValue;
                tempEulerAngle.z = 360;
                spinDirection = -1;
                break;
            case Bowler.BowlerType.BOWLER_SPIN:
                spin_left_max = spinMaxValue;
                spin_right_max = 355f;
                tempEulerAngle.z = 5;
                spinDirection = 1;
                break;
        }
        tempAngle.eulerAngles = tempEulerAngle;
        spinIndicator.transform.localRotation = tempAngle;
        Vector2 offset = noBallIndicator.anchoredPosition;
        // Places the no-ball marker at 75% of the bar's height, matching the 0.75 threshold in
        // setBowling.
        offset.y = noBallBg.rect.height * 0.75f;

        noBallIndicator.anchoredPosition = offset;
    }

    public void pauseBowlingControls()
    {
        // Remembers whether input was running and visible, so resuming restores exactly that
        // state.
        canEnableResume = enabled;
        enabled = false;
        isVisibleBeforePause = gameObject.activeInHierarchy;
        gameObject.SetActive(false);
    }

    public void resumeBowlingControls()
    {
        enabled = canEnableResume;
        if (isVisibleBeforePause)
        {
            gameObject.SetActive(true);
        }
    }

    public void onOverTheWicket()
    {
        // Ignores any release in this frame, then moves the bowler to the chosen side before the
        // buttons are swapped.
        isTouchActive = false;
        GameManager.getInstance().bowler.setOverTheWicket(true);
        isOverTheWicket = true;
        updateWicketSide();
    }

    public void onAroundTheWicket()
    {
        isTouchActive = false;
        GameManager.getInstance().bowler.setOverTheWicket(false);
        isOverTheWicket = false;
        updateWicketSide();
    }

    /// <summary>
    /// Shows only the button for the other side, so the two buttons work as one toggle.
    /// </summary>
    private void updateWicketSide()
    {
        if (isOverTheWicket)
        {
            overTheWicketBtn.SetActive(false);
            aroundTheWicketBtn.SetActive(true);
        }
        else
        {
            overTheWicketBtn.SetActive(true);
            aroundTheWicketBtn.SetActive(false);
        }
    }

    public void resetBowlingControls()
    {
        // Resets the sent flag and shows the speed label again for the next delivery.
        ballParamsstatus = 0;
        speedLabel.gameObject.SetActive(true);
    }
}

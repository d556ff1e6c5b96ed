/*
 * Turns the user's touch input into a batting shot, and chooses shots for the computer-controlled
 * batsman. While shot input is off, a press-and-drag slides the batsman sideways and a tap nudges
 * him. After enableBattingControls, a release computes the swipe angle, timing, shot id, speed and
 * elevation, sends them to the multiplayer manager and disables the component until reset. For the
 * computer, decideAiBattingShot picks a direction and shot id, and makeAiShot then aims the ball
 * at a point fielders cannot reach in time. Both paths keep a three-entry shot history that
 * initializeBattingControls must allocate first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.UI;

public class BattingControls : MonoBehaviour {

	public Image powerBtnImage;
	public Sprite powerEnableSprite;
	public Sprite powerDisableSprite;

	public Vector3 startPos;
	public Vector3 endPos;
	/// <summary>
	/// Swipe angle in degrees, from 0 to 360, counter-clockwise from screen right.
	/// calculateBattingShotId mirrors it for left-handers before choosing an id.
	/// </summary>
	public float shotDirection;
	public float shotStartTime;
	public bool canBatsmanHitShot;
	public bool canPlayAnimation;
	public int battingShotId;
	/// <summary>
	/// Holds the signed offset from perfect timing when first computed, then is replaced by its
	/// absolute value in calculateControls.
	/// </summary>
	public float currentShotTiming;
	bool isPowerShot;
	public bool canCheckPadCollision;
	/// <summary>
	/// Base half-width, in seconds, of the timing window that counts as a hit.
	/// </summary>
	public float maxTimeDiffOffset = 0.1f;
	/// <summary>
	/// Per-shot tables indexed by battingShotId; the AI path indexes them with ids up to 15.
	/// </summary>
	public float[] shotVelocities;
	public float[] shotElevations;
	public float velocity = 10f;
	public float heightAngle = 5f;
	/// <summary>
	/// Last three shot ids, newest at index 0; 15 is stored when the bat could not hit.
	/// </summary>
	int[] userPlayedShots;
	bool canCalculateBattingShot;
	/// <summary>
	/// Power-shot ids start after this count: with 8, they run from 9 to 14.
	/// </summary>
	public int totalStrikeShots = 8;
	public int totalLoftShots = 6;
	public bool isMultiplayerShotValuesReceived;
	public int multiplayerShotStatus;

	bool isDragging;
	Vector2 dragPosition;

	/// <summary>
	/// Per-shot (x, y) flight-time pairs indexed by battingShotId; makeAiShot uses x as the flight
	/// time to the boundary.
	/// </summary>
	public List<Vector2> shotTimings_H;
	public List<Vector2> shotTimings_V;

	public GameObject stepPointRef;
	/// <summary>
	/// GameObjects that makeAiShot destroys and clears on every call; ballPathPoints holds the
	/// sampled landing points.
	/// </summary>
	public List<GameObject> ballPathPoins;
	public List<FieldingPointTime> ballPathPoints;
	public float expectedTime;

	/// <summary>
	/// Only the x components are read, as section limits for the AI shot direction.
	/// </summary>
	public Vector2 ai_shot_region_Left = new Vector2 (-1f, 0f);
	public Vector2 ai_shot_region_right = new Vector2 (1f, 0f);

	bool canEnableResume; 

	void Awake () {
	
	}

	void Start () {
		shotStartTime = 0;
	}

	void Update () {
		// A press starts a drag only while shot input is off, so a press begun before
		// enableBattingControls stays a drag and cannot trigger a shot on release.
		if (Input.GetMouseButtonDown (0)) {
			startPos = Input.mousePosition;
			dragPosition = Input.mousePosition;
			if (!canCalculateBattingShot) {
				isDragging = true;
			}
		}
		if (Input.GetMouseButtonUp (0)) {
			endPos = Input.mousePosition;
			// isTap is true for a tap or a near-vertical swipe (under 20 pixels sideways), which
			// nudges the batsman toward the tapped half of the screen.
			bool isTap = Mathf.Abs (startPos.x - endPos.x) < 20f;
			if (canCalculateBattingShot && !isDragging) {
				calculateControls ();

			} else if (isTap) {
				if (endPos.x < Screen.width / 2) {
					GameManager.getInstance ().batsman.moveBatsman (-0.1f);
				} else {
					GameManager.getInstance ().batsman.moveBatsman (0.1f);
				}
			}
			isDragging = false;
		}

		// Each frame sends the horizontal pixel change since the last frame, so the batsman
		// follows the finger.
		if (isDragging) {
			float movementSpeed = Input.mousePosition.x - dragPosition.x;
			dragPosition = Input.mousePosition;
			GameManager.getInstance ().batsman.dragBatsman (movementSpeed);
		}
	}

	/// <summary>
	/// Builds the user's shot from the swipe, sends its parameters to the multiplayer manager and
	/// switches the component off.
	/// </summary>
	private void calculateControls () {
		// Swipes of 30 pixels or less take the fixed default shot in the else branch.
		if (Vector3.Distance (startPos, endPos) > 30f) {
			float shotAngle = 0f;
			float deltaY;
			float deltaX;
			deltaY = (endPos.y - startPos.y);
			deltaX = (endPos.x - startPos.x);
			// Atan covers only -90 to 90 degrees, so the next steps restore the quadrant. A right
			// swipe gives 0, and straight up gives 90 because a zero deltaX makes the ratio
			// infinite. Up-left adds PI to a negative angle, and any downward swipe adds another
			// PI: straight down gives 270, and (0,0) to (-50,-50) gives 45 + 180 = 225.
			shotAngle = Mathf.Atan (deltaY / deltaX);
			if(shotAngle<0){
				shotAngle = Mathf.PI + shotAngle; 
			}
			else if(shotAngle == 0 && endPos.x < startPos.x){
				shotAngle = Mathf.PI;
			} 
			if(endPos.y<startPos.y){
				shotAngle = Mathf.PI + shotAngle;
			}
			shotDirection = (Mathf.Rad2Deg * (shotAngle));
			shotStartTime = GameManager.getInstance()._cricketBall.getUpdateTime ();
			float ballTime = GameManager.getInstance()._cricketBall.getUpdateTime ();
			// Signed gap between now and the moment the ball reaches the batsman's perfect spot;
			// setTiming receives the sign before it is dropped.
			currentShotTiming = ballTime + GameManager.getInstance ().batsman.getPerfectTime () - GameManager.getInstance().ballReachTimeToBatsman;
			float batTimeOffset = maxTimeDiffOffset;
			if (GameManager.getInstance().getGameMode() != GameManager.GameModes.NET_PRACTICE) {
				// Outside net practice, the window scales with batting average: 50 keeps
				// maxTimeDiffOffset and 25 halves it.
				batTimeOffset = maxTimeDiffOffset * (GameManager.getInstance().batsman.getCurrentBatsmanInfo().batting_avg/50f);
			}
			calculateBattingShotId ();

			// For a shot played fewer than 100 times, this window replaces the average-based one
			// and narrows from 0.2 at zero plays to 0.1 at 100. For example, 50 plays give 50 *
			// -0.1 / 100 + 0.2 = 0.15. The play count in userGameData is then incremented.
			if(battingShotId < GameManager.getInstance()._rmsManager.userGameData.userPlayedShots.Length && GameManager.getInstance()._rmsManager.userGameData.userPlayedShots[battingShotId] < 100){
				batTimeOffset = 0.2f;
				float startWindow = 0.2f;
				float endWindow = 0.1f;
				float newBatTime = GameManager.getInstance()._rmsManager.userGameData.userPlayedShots[battingShotId] * (endWindow - startWindow)/100 + startWindow;
				if (newBatTime < batTimeOffset) {
					batTimeOffset = newBatTime;
				}
				GameManager.getInstance()._rmsManager.userGameData.userPlayedShots[battingShotId]++;
			}
			GameManager.getInstance().GetComponent<UIController>().batsmanTimingObj.GetComponent<BatsmanTiming>().setTiming (currentShotTiming, batTimeOffset);
			currentShotTiming = Mathf.Abs (currentShotTiming);
			// Outside the window, both flags are cleared and the shot goes through
			// batsman.playShot.
			if(currentShotTiming < batTimeOffset){
				canBatsmanHitShot = true;
				canPlayAnimation = true;
			} else {
				canPlayAnimation = false;
				canBatsmanHitShot = false;
				GameManager.getInstance ().batsman.playShot ();
			}
			calculateBattingShotId ();
			velocity = shotVelocities[battingShotId];
			// Speed falls linearly with timing error and loses 75% at the window edge: full speed
			// 20, window 0.1 and error 0.05 give 20 - 150 * 0.05 = 12.5. Larger errors are held at
			// 5 by the clamp.
			float reductionRate = velocity * 0.75f / batTimeOffset ;
			float reduction = reductionRate * currentShotTiming;
			velocity -= reduction;
			velocity = Mathf.Clamp(velocity, 5, shotVelocities[battingShotId]);
			heightAngle = shotElevations[battingShotId];
			// The hit only stands if moveBatsmanToPerfectPosition reports success.
			if(canBatsmanHitShot){
				canBatsmanHitShot = GameManager.getInstance ().batsman.moveBatsmanToPerfectPosition ();
			}

			// Timing worse than a quarter of the window replaces speed and elevation with
			// calculatePerfectShot's trajectory, capped at the table speed for the shot.
			if(currentShotTiming > batTimeOffset * 0.25f){
				calculatePerfectShot();
				calculateBattingShotId ();
				velocity = Mathf.Clamp(velocity, 0, shotVelocities[battingShotId]);
			}
			if (GameManager.getInstance().getGameMode() != GameManager.GameModes.NET_PRACTICE) {
				updateShotsPlayed ();
			}
		}else{
			// A short swipe or tap plays a fixed soft shot, id 15, straight down the screen at 270
			// degrees.
			battingShotId = 15;
			velocity = 2;
			heightAngle = 5;
			shotDirection = 270f;
			canPlayAnimation = true;
			canBatsmanHitShot = GameManager.getInstance().batsman.moveBatsmanToPerfectPosition ();
		}
		// The fields follow the message id and a colon, separated by commas. Invariant culture
		// keeps '.' as the decimal mark whatever the device locale, and the bools appear as True
		// or False.
		string multiplayerData = MultiplayerController.MessageIds.MULTIPLAYER_BATTING_PARAMS + ":" + shotDirection.ToString(CultureInfo.InvariantCulture) + "," + velocity.ToString(CultureInfo.InvariantCulture) + "," + heightAngle.ToString(CultureInfo.InvariantCulture) + "," + canBatsmanHitShot + "," + canPlayAnimation + "," + battingShotId;
		GameManager.getInstance()._mpManager.sendMultiplayerData(multiplayerData);
		// Disabling the component stops Update, so only one shot is taken per delivery until reset
		// enables it again.
		multiplayerShotStatus = 999;
		enabled = false;
	}

	/// <summary>
	/// Uses the fixed shot id 2 and builds its trajectory from the current shotDirection and
	/// currentShotTiming.
	/// </summary>
	public void makeAFakeShot(){
		canPlayAnimation = true;
		battingShotId = 2;
		calculatePerfectShot();
	}

	/// <summary>
	/// Sets velocity and heightAngle so the ball flies toward the boundary along shotDirection,
	/// landing shorter and with other flight times as timing worsens.
	/// </summary>
	private void calculatePerfectShot(){
		Vector2 batsmanPosition = GameManager.getInstance ().batsman.transform.position;
		float xLimit = GameManager.getInstance().boundarySize.x;
		float yLimit = GameManager.getInstance().boundarySize.y;
		float y1 = batsmanPosition.y;

		float slope = Mathf.Tan(shotDirection * Mathf.Deg2Rad);
		Vector2 perfectShotPos = Vector2.zero;
		// Intersects the line through (0, batsman y) with slope tan(shotDirection) and the ellipse
		// x²/xLimit² + y²/yLimit² = 1. biggestRegion is the shared denominator of the quadratic,
		// and the root signs below pick one of the two crossings.
		float biggestRegion = xLimit * xLimit * slope * slope + yLimit * yLimit;
		perfectShotPos.x = (-xLimit * xLimit * slope * y1 - xLimit * yLimit * Mathf.Sqrt(biggestRegion - y1 * y1)) / biggestRegion;
		perfectShotPos.y = (yLimit * yLimit * y1 + xLimit * yLimit * slope * Mathf.Sqrt(biggestRegion - y1 * y1)) / biggestRegion;

		float minTiming = 0f;
		float battingTimeOffset = maxTimeDiffOffset;
		// Flight times come from the shot's pairs in shotTimings_H and shotTimings_V, with
		// currentShotTiming taken over the range 0 to maxTimeDiffOffset.
		float shotTimingH = CricketUtils.getValueInRange(currentShotTiming, minTiming, battingTimeOffset, shotTimings_H[battingShotId].x, shotTimings_H[battingShotId].y);
		float shotTimingV = CricketUtils.getValueInRange(currentShotTiming, minTiming, battingTimeOffset, shotTimings_V[battingShotId].x, shotTimings_V[battingShotId].y);

		float distToPerfectPos = Vector2.Distance(batsmanPosition, perfectShotPos );
		float minDist = distToPerfectPos;
		float maxDist = distToPerfectPos * 0.75f;
		// The target runs from the full boundary distance at perfect timing down to 75% of it at
		// the window edge.
		distToPerfectPos = CricketUtils.getValueInRange(currentShotTiming, minTiming, battingTimeOffset, minDist, maxDist);
		float horizontalSpeed = distToPerfectPos / shotTimingH;

		// A vertical speed of gravity * t puts the top of the arc at t. For example, horizontal 30
		// / 2 = 15 and vertical 9.8 * 1 = 9.8 give a velocity of about 17.9 at about 33 degrees.
		float verticalSpeed = GameManager.getInstance()._cricketBall.GetComponent<FieldBall>().gravity * shotTimingV;
		velocity = Mathf.Sqrt(horizontalSpeed * horizontalSpeed + verticalSpeed * verticalSpeed);
		heightAngle = Mathf.Atan(verticalSpeed/horizontalSpeed) * Mathf.Rad2Deg;
	}

	/// <summary>
	/// Maps shotDirection to a shot id by angle band.
	/// </summary>
	private void calculateBattingShotId(){
		float shotDir = shotDirection;
		if (GameManager.getInstance().getGameMode() != GameManager.GameModes.NET_PRACTICE) {
			if (GameManager.getInstance().batsman.getCurrentBatsmanInfo ().isRightHand == false) {
				// Mirrors left-handers about the vertical: 30 becomes 150, and 250 becomes -70,
				// which wraps to 290.
				shotDir = 180 - shotDir;
				if (shotDir < 0) {
					shotDir += 360f;
				} 
			}
		}
		// Power shots use ids totalStrikeShots + 1 to + 6; any angle outside 60 to 330 gets the
		// last one.
		if (isPowerShot) {
			if (shotDir >= 60 && shotDir < 120) {
				battingShotId = totalStrikeShots + 1;
			} else if (shotDir >= 120 && shotDir < 200) {
				battingShotId = totalStrikeShots + 2;	
			} else if (shotDir >= 200 && shotDir < 250) {
				battingShotId = totalStrikeShots + 3;
			} else if (shotDir >= 250 && shotDir < 290) {
				battingShotId = totalStrikeShots + 4;
			} else if (shotDir >= 290 && shotDir < 330) {
				battingShotId = totalStrikeShots + 5;
			} else {
				battingShotId = totalStrikeShots + 6;
			}
		} else {
			// Normal shots use ids 1 to 8; angles from 0 up to 60, and anything else unmatched,
			// give 8.
			if (shotDir >= 60 && shotDir < 90) {
				battingShotId = 1;
			} else if (shotDir >= 90 && shotDir < 120) {
				battingShotId = 2;
			} else if (shotDir >= 120 && shotDir < 200) {
				battingShotId = 3;	
			} else if (shotDir >= 200 && shotDir < 250) {
				battingShotId = 4;
			} else if (shotDir >= 250 && shotDir < 290) {
				battingShotId = 5;
			} else if (shotDir >= 290 && shotDir < 330) {
				battingShotId = 6;
			} else if (shotDir >= 330 && shotDir <= 360) {
				battingShotId = 7;
			} else {
				battingShotId = 8;
			}
		}
	}

	/// <summary>
	/// Toggled by the power button; reset turns it off again.
	/// </summary>
	public void enablePowerShot(){
		isPowerShot = !isPowerShot;
		updatePowerImage ();
	}

	private void updatePowerImage(){
		if(isPowerShot){
			powerBtnImage.sprite = powerEnableSprite;
		} else {
			powerBtnImage.sprite = powerDisableSprite;
		}
	}


	/// <summary>
	/// Chooses the computer batsman's shot. The angle range and id come from where the ball
	/// arrives; speed and contact come from skill, wickets in hand and scoring rate. The method
	/// ends by moving the batsman and recording the shot.
	/// </summary>
	public void decideAiBattingShot(){
		canPlayAnimation = true;
		canBatsmanHitShot = true;
		battingShotId = 7;
		velocity = shotVelocities [battingShotId];
		heightAngle = shotElevations [battingShotId];
		Vector2 perfectBallPosition = GameManager.getInstance ()._cricketBall.ballPerfectPosition;

		float sectionLeftLimit = ai_shot_region_Left.x;
		float sectionRightLimit = 0f;

		float aiAngle1 = 180f;
		float aiAngle2 = 270f;
		bool canPlayCrossShot = true;
		// Rolls of 0 to 4 out of 0 to 9 allow a cross-batted shot; the same roll also drives later
		// choices.
		int rightLeftCheck = Random.Range (0, 10);
		canPlayCrossShot = rightLeftCheck < 5;
		int inningsBalls = GameManager.getInstance ().totalOvers * GameManager.getInstance().ballsPerOver;
		int currentBallsPlayed = GameManager.getInstance ().inningStats [GameManager.getInstance ().currentInningIndex].ballsPlayed;
		// The power-shot percentage grows with balls played: 60 of 120 gives 60 * 50 / 120 = 25.
		// The product is computed in integers before becoming a float.
		float powerShotChance = currentBallsPlayed * 50 / inningsBalls;
		bool canPlayPowerShot = Random.Range(0, 100) < powerShotChance;
		bool canPlayWithOtherDir = false;
		bool isRightBat = true;
		if(isRightBat){
			sectionLeftLimit = ai_shot_region_Left.x;
			sectionRightLimit = 0f;
		} else {
			sectionLeftLimit = 0f;
			sectionRightLimit = ai_shot_region_right.x;
		}
		// A ball on the far side of x = 0 switches to the other half of the region; aiAngle1 and
		// aiAngle2 are the angles at its two ends.
		if( (isRightBat && perfectBallPosition.x > 0) || (!isRightBat && perfectBallPosition.x < 0)){
			canPlayWithOtherDir = true;
		}
		if(canPlayWithOtherDir){
			if(isRightBat){
				sectionLeftLimit = 0f;
				sectionRightLimit = ai_shot_region_right.x;
			} else {
				sectionLeftLimit = ai_shot_region_Left.x;
				sectionRightLimit = 0f;
			}
			if(perfectBallPosition.y > 0.4f){
				if(canPlayPowerShot){
					aiAngle1 = 15f;
					aiAngle2 = 0f;
					battingShotId = 7;
				} else {
					aiAngle1 = 280f;
					aiAngle2 = 310f;
					battingShotId = 6;
				}
			} else if(perfectBallPosition.y > 0.25f){
				aiAngle1 = 45f;
				aiAngle2 = 15f;
				if(canPlayCrossShot){
					aiAngle1 = 190f;
					aiAngle2 = (canPlayPowerShot)? 255 : 145f;
					battingShotId = (canPlayPowerShot)? 11 : 3;
				} else if(rightLeftCheck < 8){
					battingShotId = (canPlayPowerShot)? 7 : 1;
				} else {
					aiAngle1 = 280f;
					aiAngle2 = 310f;
					battingShotId = 6;
				}
			} else {
				aiAngle1 = (canPlayPowerShot)? 360f : 45f;
				aiAngle2 = (canPlayPowerShot)? 315f : 0f;
				battingShotId = (canPlayPowerShot)?13:8;
				if(battingShotId == 8){
					int choice = Random.Range(0, 3);

					switch (choice) {
					case 0: 
						aiAngle1 = 360f;
						aiAngle2 = 315f;
						battingShotId = 13;
						break;
					case 1: 
						aiAngle1 = 280f;
						aiAngle2 = 310f;
						battingShotId = 6;
						break;
					case 2: 
						aiAngle1 = 45f;
						aiAngle2 = 0f;
						battingShotId = 8;
						break;
					}

				}
			}
		} else {
			// The roll is redrawn over 0 to 14 for the choices below.
			rightLeftCheck = Random.Range(0, 15);
			// A ball between -0.5 and -0.25 always allows a cross shot.
			if(perfectBallPosition.x > (isRightBat?-0.5f: 0.5f)){
				if(perfectBallPosition.x < (isRightBat?-0.25f: 0.25f)){
					canPlayCrossShot = true;
				}
				if(canPlayCrossShot){
					if(perfectBallPosition.y > 0.25f){
						// Shot 2, at 145 to 110 degrees, is only chosen when the field setting is
						// not 0.
						if(rightLeftCheck < 7 && GameManager.getInstance().GetComponent<UIController>().fieldSettings.GetComponent<FieldSettings>().currentFieldSetting != 0){
							aiAngle1 = 145f;
							aiAngle2 = 110f;
							battingShotId = 2;
						} else {
							aiAngle1 = 200f;
							aiAngle2 = 160f;
							battingShotId = 3;
						}
					} else if(perfectBallPosition.y > 0.15f){
						if(rightLeftCheck < 10){
							aiAngle1 = 190f;
							aiAngle2 = 255f;
							battingShotId = (canPlayPowerShot)? 11 : 4;
						} else {
							aiAngle1 = (canPlayPowerShot)? 360f : 45f;
							aiAngle2 = (canPlayPowerShot)? 315f : 0f;
							battingShotId = (canPlayPowerShot)?13:8;
						}
					} else {
						if(rightLeftCheck < 3 && GameManager.getInstance().GetComponent<UIController>().fieldSettings.GetComponent<FieldSettings>().currentFieldSetting != 0){
							aiAngle1 = 145f;
							aiAngle2 = 110f;
							battingShotId = 2;
						} else if(rightLeftCheck < 7){
							aiAngle1 = 190f;
							aiAngle2 = (canPlayPowerShot)? 255f : 230f;
							battingShotId = (canPlayPowerShot)? 11 : 4;
						} else if(rightLeftCheck < 11){
							aiAngle1 = 260f;
							aiAngle2 = (canPlayPowerShot)? 280f : 280f;
							battingShotId = (canPlayPowerShot)? 12 : 5;
						} else {
							aiAngle1 = (canPlayPowerShot)? 360f : 45f;
							aiAngle2 = (canPlayPowerShot)? 315f : 0f;
							battingShotId = (canPlayPowerShot)?13:8;
						}
					}
				} else {
					if(perfectBallPosition.y > 0.25f){
						if(GameManager.getInstance()._cricketBall.isTossBall){
							battingShotId = (canPlayPowerShot)?13:6;
							aiAngle1 = (canPlayPowerShot)? 360f : 280f;
							aiAngle2 = (canPlayPowerShot)? 315f : 310f;
						} else {
							battingShotId = (canPlayPowerShot)?9:2;
							aiAngle1 = 180f;
							aiAngle2 = 90f;
						}
					}else{
						if(rightLeftCheck < 7){
							aiAngle1 = 270f;
							aiAngle2 = 275f;
							battingShotId = 15;
						}
						else if(rightLeftCheck < 10){
							aiAngle1 = 280f;
							aiAngle2 = 310f;
							battingShotId = 6;
						} else {
							aiAngle1 = (canPlayPowerShot)? 360f : 45f;
							aiAngle2 = (canPlayPowerShot)? 315f : 0f;
							battingShotId = (canPlayPowerShot)?13:8;
						}
					}
				}
			} else {
				if(perfectBallPosition.y > 0.4f){
					aiAngle1 = 180f;
					aiAngle2 = 90f;
					battingShotId = 3;
				} else if(rightLeftCheck < 5){
					aiAngle1 = 145f;
					aiAngle2 = 110f;
					battingShotId = 2;
				} else if(rightLeftCheck < 10){
					aiAngle1 = 190f;
					aiAngle2 = (canPlayPowerShot)? 255f : 145f;
					battingShotId =  (canPlayPowerShot)? 11 : 3;
				} else {
					aiAngle1 = 180f;
					aiAngle2 = 270f;
					battingShotId = 4;
				}
			}
		}
		canBatsmanHitShot = true;
		canPlayAnimation = true;
		// The direction is interpolated across the section by the ball's x: section -1 to 0,
		// angles 180 to 270 and x = -0.5 give 225. Results just below zero wrap to just below 360.
		if(perfectBallPosition.x > sectionLeftLimit && perfectBallPosition.x < sectionRightLimit){
			shotDirection = (perfectBallPosition.x - sectionLeftLimit)/(sectionRightLimit - sectionLeftLimit) * (aiAngle2 - aiAngle1) + aiAngle1;
			if(shotDirection < 0 && shotDirection > -30){
				shotDirection = 360f + shotDirection;
			}

		}
		else{
			// A ball outside the section gets shot id 0 and cannot be hit.
			Debug.Log("No Shot Detected...");
			shotDirection = 270f;
			velocity = 1;
			heightAngle = 10;
			battingShotId = 0;
			canBatsmanHitShot = false;
		}
		shotDirection = Mathf.Clamp(shotDirection, 0, 360f);
		// Speed and elevation are taken from the tables for the final shot id, whatever the branch
		// values above were.
		velocity = shotVelocities [battingShotId];
		heightAngle = shotElevations [battingShotId];
		if (!isRightBat) {
			shotDirection = 180f - shotDirection;
			if(shotDirection < 0){
				shotDirection = 360 + shotDirection;
			} 
		}

		// A higher guessFactor narrows the range of shotRatio, the roll that decides contact
		// quality below.
		float derivation = 1f - GameManager.getInstance ().batsman.getCurrentBatsmanInfo ().guessFactor;

		float shotRatio = Random.Range (0f , derivation);
		int wrongShotCount = 0;
		// Counts the history entries that were id 0 or 15.
		for (int i = 0; i < 3; i++) {
			if (userPlayedShots [i] == 0 || userPlayedShots [i] == 15) {
				wrongShotCount++;
			}
		}
		// Wickets the AI may still lose. Tournament modes cap this with eMax, which falls from 10
		// toward 2 over the tournament: match 5 of 10 gives 5 * -8 / 10 + 10 = 6.
		int wicketCount = 10 - GameManager.getInstance ().inningStats [GameManager.getInstance ().currentInningIndex].wicketsFallen;
		if(GameManager.getInstance().getGameMode() != GameManager.GameModes.QUICK_PLAY && GameManager.getInstance().getGameMode() != GameManager.GameModes.MULTIPLAYER){
			int totalMatches = GameManager.getInstance().GetComponent<TournamentManager>().totalTournamentMatches;
			int currentMatch = GameManager.getInstance().GetComponent<TournamentManager>().currentMatchIndex+1;

			int min = 10;
			int max = 2;
			
			int eMax = currentMatch*(max-min)/totalMatches+min;
			if(eMax < wicketCount){
				wicketCount = eMax;
			}
		}
		int lastWicketBall = GameManager.getInstance().lastWicketBall;
		int defaultDiff = 3;
		if(wicketCount > 0){
			// Balls allowed between wickets: 120 balls, a last wicket at ball 30 and 6 wickets
			// give 15, so the shot stays favourable until ball 45.
			defaultDiff = (GameManager.getInstance().totalOvers * GameManager.getInstance().ballsPerOver - lastWicketBall)/wicketCount;
		}
		// While it is too soon for another wicket, a good contact is rolled unless the AI is
		// already scoring fast.
		if(lastWicketBall+defaultDiff > currentBallsPlayed){
			float requiredRR = 0f;
			if(GameManager.getInstance().currentInningIndex == 1){
				// When chasing, runs to win are divided by balls left and multiplied by 6: 60
				// needed from 60 balls gives 6.
				int reqRuns = GameManager.getInstance().inningStats[0].runsScored - GameManager.getInstance().inningStats[1].runsScored+1;
				int ballsLeft = GameManager.getInstance().totalOvers * GameManager.getInstance().ballsPerOver  - GameManager.getInstance().inningStats[1].ballsPlayed;
				if(ballsLeft != 0){
					requiredRR = (float)reqRuns / ballsLeft * 6;
				}
			} else {
				float min = 0f;
				float max = 30f;
				if(GameManager.getInstance().getGameMode() != GameManager.GameModes.QUICK_PLAY ){
					int totalMatches = GameManager.getInstance().GetComponent<TournamentManager>().totalTournamentMatches;
					int currentMatch = GameManager.getInstance().GetComponent<TournamentManager>().currentMatchIndex;
					// In the first innings, the target rate rises with balls played up to 30 at
					// the innings end, with a tournament floor that rises by match index.
					min = currentMatch*(max-5)/totalMatches;
				}
				requiredRR = currentBallsPlayed *max/ inningsBalls ;
				if(requiredRR < min){
					requiredRR = min;
				}
			}
			// Runs this over, scaled to a full over from the balls bowled so far in it.
			float currentBattingRR = (float)GameManager.getInstance().currentOverRuns / ((GameManager.getInstance().inningStats [GameManager.getInstance ().currentInningIndex].ballsPlayed) % GameManager.getInstance ().ballsPerOver) * GameManager.getInstance().ballsPerOver;
			// Scoring faster than 16 and above the required rate makes the AI block with shot 15,
			// unless it is a free hit.
			if(currentBattingRR > 16f && currentBattingRR > requiredRR && !GameManager.getInstance().isFreeHit ){
				aiAngle1 = 270f;
				aiAngle2 = 275f;
				battingShotId = 15;
				velocity = 1;
				heightAngle = 10;
				shotDirection = 270f;
			} else {
				shotRatio = Random.Range (derivation*0.25f , 1);
			}
		} else if(shotRatio > derivation*0.25f){
			shotRatio = Random.Range (0f , derivation * 0.2f);
		}
		// A good contact loses up to 20% of its speed: a ratio of 0.5 at speed 20 loses 0.5 * 4 =
		// 2.
		if (shotRatio > derivation*0.25f) {
			float shotAndMiss = (1 - shotRatio) * (velocity * 0.2f);
			velocity -= shotAndMiss;
		} else if (wrongShotCount < 1) {
			canCheckPadCollision = true;
			canBatsmanHitShot = false;

		}
		else {
			float shotAndMiss = (1 - shotRatio) * (velocity * 0.2f);
			velocity -= shotAndMiss;
		}
		// A very low roll clears both the hit and the pad check.
		if(shotRatio < 0.025f){
			canBatsmanHitShot = false;
			canCheckPadCollision = false;
		}
		if(velocity < 1){
			velocity = 1;
		}
		// Left-handed batsmen outside net practice are mirrored about the vertical, as in
		// calculateBattingShotId.
		if (GameManager.getInstance().getGameMode() != GameManager.GameModes.NET_PRACTICE) {
			if (GameManager.getInstance ().batsman.getCurrentBatsmanInfo ().isRightHand == false) {
				shotDirection = 180 - shotDirection;
				if (shotDirection < 0) {
					shotDirection += 360f;
				} 
			}
		}
		if (battingShotId != 0) {
			GameManager.getInstance().batsman.moveBatsmanToPerfectPosition ();
		}
		// Pushes the final shot into the three-entry history, stored as 15 when it cannot hit.
		updateShotsPlayed ();
	}

	/// <summary>
	/// Aims the AI shot at a gap: it samples points from the boundary back toward the ball, rates
	/// each by fielder reach, picks one, and sets velocity and heightAngle to land there.
	/// </summary>
	public void makeAiShot(){
		currentShotTiming = 0;
		int yStepSign = 1;
		int a = 1;
		int c = 1;
		// c and a set the signs of the ellipse crossing for each quadrant of shotDirection.
		if(shotDirection < 90){
			yStepSign = 1;
			c = 1;
			a = -1;
		} else if (shotDirection < 180)  {
			yStepSign = -1;
			c = -1;
			a = 1;
		}  else if(shotDirection < 270 )  {
			yStepSign = -1;
			c = -1;
			a = 1;
		}
		else if(shotDirection < 360 )  {
			yStepSign = -1;
			c = 1;
			a = -1;
		}
		Vector2 batsmanPosition = GameManager.getInstance()._cricketBall.transform.position;
		Debug.Log("shotDirection "+shotDirection+" batsmanPosition = "+batsmanPosition);
		float xLimit = GameManager.getInstance().boundarySize.x;
		float yLimit = GameManager.getInstance().boundarySize.y;
		float y1 = batsmanPosition.y;
		
		float slope = Mathf.Tan(shotDirection * Mathf.Deg2Rad);
		Vector2 perfectShotPos = Vector2.zero;
		// Same ellipse crossing as calculatePerfectShot, with the signs set by c and a.
		float biggestRegion = xLimit * xLimit * slope * slope + yLimit * yLimit;
		perfectShotPos.x = (-xLimit * xLimit * slope * y1 + xLimit * yLimit * Mathf.Sqrt(biggestRegion - y1 * y1)) * c/ biggestRegion;
		perfectShotPos.y = (yLimit * yLimit * y1 - xLimit * yLimit * slope  * Mathf.Sqrt(biggestRegion - y1 * y1)) * a/ biggestRegion;
		float distToPerfectPos = Vector2.Distance(batsmanPosition, perfectShotPos );
		float distX = distToPerfectPos;
		float fielderDist = 0f;
		float fielderVelocity = GameManager.getInstance()._fielderManager.fielderVelocity;
		bool canCheck = true;
		int loopLimit = 0;
		float reduceLimit = 1f;
		ballPathPoints = new List<FieldingPointTime>();
		float shotTimingH = shotTimings_H[battingShotId].x;
		foreach(GameObject ob in ballPathPoins){
			Destroy(ob);
		}
		ballPathPoins.Clear();

		// Walks from the boundary point back toward the start one unit per step, recording each
		// point and its flight time.
		do {
			float minSelTime = float.MaxValue;
			int count = 0;
			foreach(GameObject fieldObject in GameManager.getInstance()._fielderManager.totalFielders){
				// Time for this fielder to reach the point at fielderVelocity; the minimum over
				// all fielders is kept.
				fielderDist = Vector2.Distance (perfectShotPos ,	fieldObject.transform.position );
				float totalTime = fielderDist/fielderVelocity ;
				if(minSelTime > totalTime){
					minSelTime = totalTime;
				}
				count++;
			}

			FieldingPointTime singlePoint;
			singlePoint.position = perfectShotPos;
			singlePoint.time = shotTimingH;
			// Status 0 means no fielder arrives within 0.1 seconds of the ball and the point lies
			// in the outer 30% of the distance. Status 1 means unreachable but closer in, and -1
			// means a fielder gets there in time.
			if(minSelTime > shotTimingH +0.1f){
				if(distToPerfectPos > distX*0.7f){
					singlePoint.fieldStatus = 0;
				} else {
					singlePoint.fieldStatus = 1;
				}
			} else {
				singlePoint.fieldStatus = -1;
			}
			ballPathPoints.Add(singlePoint);
			distToPerfectPos -= reduceLimit;
			perfectShotPos.x -= reduceLimit * Mathf.Cos((360f - shotDirection) * Mathf.Deg2Rad);
			perfectShotPos.y -= yStepSign*reduceLimit*Mathf.Sin((360f - shotDirection) * Mathf.Deg2Rad);
			// Flight time shrinks with distance, from shotTimings_H.x at the boundary to 10% of it
			// at the start.
			shotTimingH = CricketUtils.getValueInRange(distToPerfectPos, distX , 0 , shotTimings_H[battingShotId].x , shotTimings_H[battingShotId].x*0.1f);
			// Stops once the walk passes the start, so a 20-unit distance gives 21 points.
			if(distToPerfectPos < 0){
				canCheck = false;
			}
			loopLimit++;
		} while (canCheck);

		// The default target is the point nearest the start, or index 15 when the walk took more
		// than 30 steps.
		int lowIndex = ballPathPoints.Count-1;
		if(loopLimit > 30){
			lowIndex = 15;
		}
		bool useInside = getIsInsideShot();
		bool isLoop = true;
		int loopIndex = 0;
		Debug.Log("isInside = "+useInside);
		// Scans from the boundary end and keeps the last index of the leading run of status-0
		// points, stopping at the first other status. If the first point is not status 0, the
		// default stays. Reaching the last point switches to the middle point.
		do {
			if(!useInside){
				if(ballPathPoints[loopIndex].fieldStatus == 0){
					lowIndex = loopIndex;
				} else {
					isLoop = false;
				}
			} else {
				if(ballPathPoints[loopIndex].fieldStatus == 0){
					lowIndex = loopIndex;
				} else {
					isLoop = false;
				}
			}
			Debug.Log("loopIndex "+loopIndex);
			loopIndex++;
			if(loopIndex > ballPathPoints.Count-1){
				isLoop = false;
				lowIndex = ballPathPoints.Count/2;
			}
		} while (isLoop);
		
		Vector2 targetPoint = ballPathPoints[lowIndex].position;
		stepPointRef.transform.position = targetPoint;
		float duration = ballPathPoints[lowIndex].time;
		expectedTime = duration;
		float horizontalSpeed = Vector2.Distance(batsmanPosition, targetPoint) / duration;
		// Half of gravity * duration as vertical speed puts the apex at mid-flight, so the ball
		// comes down at the target after duration on level ground: duration 2 and gravity 9.8 give
		// 9.8.
		float verticalSpeed = GameManager.getInstance()._cricketBall.GetComponent<FieldBall>().gravity*duration*0.5f;
		velocity = Mathf.Sqrt(horizontalSpeed*horizontalSpeed+verticalSpeed*verticalSpeed);
		heightAngle = Mathf.Atan(verticalSpeed/horizontalSpeed) * Mathf.Rad2Deg;
	}

	/// <summary>
	/// Starts as true for 4 of 7 random rolls. More than one ball under 2 runs in
	/// getBallByBallStatus forces false; otherwise, shot ids below 7 force true.
	/// </summary>
	private bool getIsInsideShot(){
		bool useInside = false;
		int r = Random.Range(0,7);
			if(r < 4){
				useInside = true;
			} else {
				useInside = false;
			}
		List<int> currOverRuns = GameManager.getInstance().getBallByBallStatus();
		int lowScoringBalls = 0;
		for(int i = currOverRuns.Count-1; i >= 0 ; i--){
			if(currOverRuns[i] < 2){
				lowScoringBalls++;
			}
		}
		if(lowScoringBalls > 1){
			useInside = false;
		} else if(battingShotId < 7) {
			useInside = true;
		}

		return useInside;
	}

	/// <summary>
	/// Random value from 0 to 6; the int overload excludes the upper bound.
	/// </summary>
	private int getRunsNeeded(){
		return Random.Range(0 , 7);
	}
	
	/// <summary>
	/// Shown only while the user is batting; otherwise hidden regardless of canShow.
	/// </summary>
	public void showBattingControls(bool canShow){
		if (GameManager.getInstance().isUserBatting) {
			gameObject.SetActive (canShow);
		} else {
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Lets the next release in Update compute a shot; reset turns this off.
	/// </summary>
	public void enableBattingControls(){
		canCalculateBattingShot = true;
	}

	/// <summary>
	/// Shifts the history by one: [a, b, c] with a new shot s becomes [s, a, b]. A shot that cannot
	/// hit is stored as 15.
	/// </summary>
	private void updateShotsPlayed(){
		int shotTaken = battingShotId;
		if (!canBatsmanHitShot) {
			shotTaken = 15;
		}
		for (int i = 0; i < 3; i++) {
			int temp = userPlayedShots [i];
			userPlayedShots [i] = shotTaken;
			shotTaken = temp;
		}
	}

	/// <summary>
	/// Prepares for the next delivery. The component runs only when the user bats, and shot input
	/// stays off until enableBattingControls.
	/// </summary>
	public void reset(){
		canPlayAnimation = false;
		canBatsmanHitShot = false;

		isPowerShot = false;
		updatePowerImage ();
		canCalculateBattingShot = false;
		if (GameManager.getInstance ().isUserBatting) {
			this.enabled = true;
		} else {
			this.enabled = false;
		}
		isMultiplayerShotValuesReceived = false;
	}

	public void getMostPlayedShot(){
		int[] shotsTemp = new int[userPlayedShots.Length];
		for (int i = 0; i < userPlayedShots.Length; i++) {
		}
	}

	/// <summary>
	/// Must run before any shot is recorded or decideAiBattingShot reads the history.
	/// </summary>
	public void initializeBattingControls(){
		userPlayedShots = new int[3];
	}

	/// <summary>
	/// Remembers whether the component was running, so resume restores that state, and drops any
	/// drag in progress.
	/// </summary>
	public void pauseBattingControls(){
		canEnableResume = enabled;
		this.enabled = false;
		isDragging = false;
	}

	public void resumeBattingControls(){
		this.enabled = canEnableResume;
	}

	/// <summary>
	/// One sampled point from makeAiShot: its position, the flight time to it, and fieldStatus 0, 1
	/// or -1 as set there.
	/// </summary>
	[System.Serializable]
	public struct FieldingPointTime{
		public Vector2 position;
		public float time;
		public int fieldStatus;
	}
}

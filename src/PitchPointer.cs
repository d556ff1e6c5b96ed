/*
 * Moves a pitch marker toward a random target, or lets the user drag it while the AI bats.
 * setPitchPointerPosition picks the target and re-enables the component, and Update then eases the
 * marker toward it. Once the marker lands, the component disables itself and either sets the AI
 * bowling parameters or turns on the user's bowling controls. prevPosition = (-1,-1) marks that no
 * drag is being tracked, and isTouchAtWait freezes the marker between a drag and the next press.
 */
using UnityEngine;

public class PitchPointer : MonoBehaviour
{
	Vector2 pitchPosition;
	public Vector2 pitchPointerLimits_x;
	public Vector2 pitchPointerLimits_y;

	public float smoothness = 1f;
	public float controlSmooth = 200f;
	public bool isUserControl;

	Vector2 startPos;
	Vector2 prevPosition;
	bool isTouchAtWait;

	void Start ()
	{
		isTouchAtWait = false;
	}

	void Update ()
	{
		if ((GameManager.getInstance ().GetComponent<UIController> ().pauseMenuObj.GetComponent<IngamePause> ().currentPauseState != 0) || GameManager.getInstance ().GetComponent<UIController> ().fieldSettings.GetComponent<FieldSettings> ().isFieldSettingsActive) {
			// Opening the pause menu or field settings drops the drag in progress, so dragging
			// resumes only after a fresh press.
			prevPosition = -1 * Vector2.one;
			return;
		}
		if (isUserControl && prevPosition != -1 * Vector2.one && !isTouchAtWait) {
			Vector2 pointerPos = transform.position;
			// A drag of 100 pixels with controlSmooth 200 moves the marker 0.5 world units. The
			// clamp below uses fixed bounds, not pitchPointerLimits.
			pointerPos.x = pointerPos.x + ((Input.mousePosition.x - prevPosition.x) / controlSmooth);
			pointerPos.y = pointerPos.y + ((Input.mousePosition.y - prevPosition.y) / controlSmooth);
			prevPosition = Input.mousePosition;
			pointerPos.x = Mathf.Clamp (pointerPos.x, -1, 1);
			pointerPos.y = Mathf.Clamp (pointerPos.y, 0, 1.25f);
			transform.position = pointerPos;
		} else if (!isTouchAtWait) {
			// With smoothness 1 at 60 fps, each frame covers about 1.7% of the remaining distance,
			// so the snap below ends the approach.
			transform.position = Vector2.Lerp (transform.position, pitchPosition, smoothness * Time.deltaTime);
			if (Vector2.Distance (transform.position, pitchPosition) < 0.01f) {
				transform.position = pitchPosition;
				// Disabling the component stops Update, so the handoff below runs once per target.
				enabled = false;
				if (GameManager.getInstance ().isUserBatting) {
					GameManager.getInstance ().GetComponent<UIController> ().bowlingControls.GetComponent<BowlingCotrols> ().setAiBowlingParams ();
				} else {
					GameManager.getInstance ().GetComponent<UIController> ().enableBowlingControls (true);
				}
			}
		}
		if (!GameManager.getInstance ().isUserBatting) {
			if (Input.GetMouseButtonDown (0)) {
				startPos = Input.mousePosition;
				prevPosition = startPos;
				isUserControl = true;
				isTouchAtWait = false; 
			}
			if (Input.GetMouseButtonUp (0) && prevPosition != -1*Vector2.one && isUserControl) {
				Vector2 endPos = Input.mousePosition;
				// A release within 50 pixels of the press counts as a tap and confirms the
				// placement. A longer drag only sets isTouchAtWait, which leaves the marker still
				// until the next press.
				if (Vector2.Distance (startPos, endPos) < 50) {
					enabled = false;
					GameManager.getInstance ().GetComponent<UIController> ().enableBowlingControls (true);
					isUserControl = false;
				}
				isTouchAtWait = true; 
			}
		}
	}

	public void setPitchPointerPosition ()
	{
		// Each limits vector holds (min, max) in its x and y. The x is mirrored for a left-handed
		// batsman, except in net practice.
		pitchPosition = new Vector2 (Random.Range (pitchPointerLimits_x.x, pitchPointerLimits_x.y), Random.Range (pitchPointerLimits_y.x, pitchPointerLimits_y.y));
		if (GameManager.getInstance().getGameMode() != GameManager.GameModes.NET_PRACTICE) {
			if (GameManager.getInstance().batsman.getCurrentBatsmanInfo().isRightHand == false) {
				pitchPosition.x *= -1;
			}
		}
		isTouchAtWait = false;
		enabled = true;
		isUserControl = false;
	}
	/// <summary>
	/// Uses the same target rule but jumps straight there, and leaves enabled and the input flags
	/// unchanged.
	/// </summary>
	public void setForcePosition ()
	{
		pitchPosition = new Vector2 (Random.Range (pitchPointerLimits_x.x, pitchPointerLimits_x.y), Random.Range (pitchPointerLimits_y.x, pitchPointerLimits_y.y));
		if (GameManager.getInstance().getGameMode() != GameManager.GameModes.NET_PRACTICE) {
			if (GameManager.getInstance().batsman.getCurrentBatsmanInfo().isRightHand == false) {
				pitchPosition.x *= -1;
			}
		}
		transform.position = pitchPosition;
	}
}

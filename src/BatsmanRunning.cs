/*
 * Animates the two runners between the ends in two views at once: one pair moves along x between
 * targetPosition and targetPosition_2, and the other along y between the _fv targets, each at the
 * speed that covers its gap in timeToTakeRun seconds. Update moves both pairs while the component
 * is enabled. Each time the batsman figure crosses an end, resetRunners snaps everything back to
 * the starting ends, and the run is counted unless it was cancelled. When the user bats, onRunBtn
 * starts each run and onCancelBtn turns the runners back; for a computer-controlled side outside
 * multiplayer, startAiRunning sets runsCanTake and Update keeps starting runs until that count is
 * reached.
 */
using UnityEngine;

public class BatsmanRunning : MonoBehaviour
{
	public GameObject	batsmanAnimation;
	public GameObject	runnerAnimation;

	public GameObject	targetPosition;
	public GameObject	targetPosition_2;

	public GameObject	batsmanAnimation_fv;
	public GameObject	runnerAnimation_fv;

	public GameObject	targetPosition_fv_1;
	public GameObject	targetPosition_fv_2;

	/// <summary>
	/// The x ends of the side-view run and the y ends of the _fv run, read by
	/// initiateBatsmanRunning.
	/// </summary>
	float		runningPos_2;
	float		runningPos_1;

	float		runningPos_2_fv;
	float		runningPos_1_fv;

	/// <summary>
	/// Speeds in units per second; runningDirection is +1 or -1 and is reset to +1 by resetRunners.
	/// </summary>
	float		runningVelocity;
	float		runningVelocity_fv;
	int			runningDirection;

	public float timeToTakeRun = 1.0f;

	public bool	isAtSafePosition;
	/// <summary>
	/// Set by onCancelBtn; a run that finishes while it is set is not counted.
	/// </summary>
	bool		isRunCancelled;

	public int	runsTaken;
	/// <summary>
	/// The number of runs the computer side will attempt, worked out in startAiRunning.
	/// </summary>
	int			runsCanTake;

	public GameObject	runBtn;
	public GameObject	cancelBtn;

	void Start ()
	{
		initiateBatsmanRunning();
	}
	
	void Update ()
	{
		Vector2 pos = batsmanAnimation.transform.position;
		pos.x += runningVelocity * Time.deltaTime * runningDirection;
		batsmanAnimation.transform.position = pos;			

		Vector2 pos_fv = batsmanAnimation_fv.transform.position;
		// The _fv batsman moves toward lower y when the direction is +1, starting from
		// runningPos_2_fv.
		pos_fv.y -= runningVelocity_fv * Time.deltaTime * runningDirection;
		batsmanAnimation_fv.transform.position = pos_fv;	

		// With ends at -1 and 1 and timeToTakeRun 1, the speed is 2 units per second, so this is
		// reached after about one second.
		if(pos.x > runningPos_2)
		{
			resetRunners();
			// Runs made by the user, and by either side in multiplayer, stop after each one; other
			// runs carry on below.
			if(GameManager.getInstance().isUserBatting || (!GameManager.getInstance().isUserBatting && GameManager.getInstance().getGameMode() == GameManager.GameModes.MULTIPLAYER))
			{
				this.enabled = false;
				isAtSafePosition = true;
			}

			if(!isRunCancelled)
			{
				runsTaken ++;
				isRunCancelled = false;
			}

			if(!GameManager.getInstance().isUserBatting)
			{
				if(GameManager.getInstance().getGameMode() != GameManager.GameModes.MULTIPLAYER)
				{
					// resetRunners has just idled the animators, so they are restarted here to
					// begin the next run.
					if(runsTaken < this.runsCanTake)
					{
						// start next run
						isAtSafePosition = false;
						batsmanAnimation.GetComponent<Animator>().SetInteger("anim_id",1);
						runnerAnimation.GetComponent<Animator>().SetInteger("anim_id",1);

						batsmanAnimation_fv.GetComponent<Animator>().enabled = true;
						runnerAnimation_fv.GetComponent<Animator>().enabled = true;
					}
				}
			}
		}

		// A strict test is needed because resetRunners places the batsman exactly on runningPos_1.
		// After a cancel reverses the run, the batsman returns here and the run is not counted.
		if(pos.x < runningPos_1)
		{
			resetRunners();
			if(GameManager.getInstance().isUserBatting || (!GameManager.getInstance().isUserBatting && GameManager.getInstance().getGameMode() == GameManager.GameModes.MULTIPLAYER))
			{
				this.enabled = false;
				isAtSafePosition = true;
			}
			
			if(!isRunCancelled)
			{
				runsTaken ++;
			}

			if(!GameManager.getInstance().isUserBatting)
			{
				if(GameManager.getInstance().getGameMode() != GameManager.GameModes.MULTIPLAYER)
				{
					if(runsTaken < this.runsCanTake)
					{
						// start next run
						batsmanAnimation.GetComponent<Animator>().SetInteger("anim_id",1);
						runnerAnimation.GetComponent<Animator>().SetInteger("anim_id",1);

						batsmanAnimation_fv.GetComponent<Animator>().enabled = true;
						runnerAnimation_fv.GetComponent<Animator>().enabled = true;
					}
				}
			}

			isRunCancelled = false;
		}

		// The computer side stops once it has made the runs it planned.
		if(runsTaken == this.runsCanTake)
		{
			if(!GameManager.getInstance().isUserBatting)
			{
				if(GameManager.getInstance().getGameMode() != GameManager.GameModes.MULTIPLAYER)
				{
					isAtSafePosition = true;
					this.enabled = false;
				}
			}	
		}

		pos = runnerAnimation.transform.position;
		pos.x += -runningVelocity * Time.deltaTime * runningDirection;
		runnerAnimation.transform.position = pos;

		pos_fv = runnerAnimation_fv.transform.position;
		pos_fv.y -= -runningVelocity_fv * Time.deltaTime * runningDirection;
		runnerAnimation_fv.transform.position = pos_fv;

		// The run and cancel buttons are shown on every frame only while the user is batting.
		if(GameManager.getInstance().isUserBatting)
		{
			runBtn.SetActive(true);
			cancelBtn.SetActive(true);
		}
		else
		{
			runBtn.SetActive(false);
			cancelBtn.SetActive(false);
		}
	}	

	public void	onRunBtn()
	{
		isRunCancelled = false;
		isAtSafePosition = false;
		this.enabled = true;
		batsmanAnimation.GetComponent<Animator>().SetInteger("anim_id",1);
		runnerAnimation.GetComponent<Animator>().SetInteger("anim_id",1);

		batsmanAnimation_fv.GetComponent<Animator>().enabled = true;
		runnerAnimation_fv.GetComponent<Animator>().enabled = true;
	}

	/// <summary>
	/// Does anything only while a run is in progress; the first press reverses the runners and any
	/// further presses leave them as they are.
	/// </summary>
	public void onCancelBtn()
	{	
		if(this.enabled == true)
		{
			if(!isRunCancelled)	
			{
				changeDirection();
			}
			isRunCancelled = true;
		}
	}
	/// <summary>
	/// Only the side-view figures are mirrored; the _fv figures just follow the new direction.
	/// </summary>
	void	changeDirection()
	{
		runningDirection *= -1;

		Vector3	locScale = batsmanAnimation.transform.localScale;
		locScale.x *= -1.0f;
		batsmanAnimation.transform.localScale = locScale;

		locScale = runnerAnimation.transform.localScale;
		locScale.x *= -1.0f;
		runnerAnimation.transform.localScale = locScale;
	}

	/// <summary>
	/// Example: a fielding time of 1.6 plus 0.25 throw gives 1.85. A guessFactor of 0.6 with
	/// timeToTakeRun 1 draws from 0.6 to 0.7, which is capped at 0.5, so the total is 2.35 and the
	/// side plans 2 runs.
	/// </summary>
	public void startAiRunning()
	{
		float timeAvailable = GameManager.getInstance()._cricketBall.GetComponent<FieldBall>().ballFieldingTime;
		float throwTime = 0.25f;

		timeAvailable += throwTime;
		float timeToTakeSafeGuessFactor = GameManager.getInstance().batsman.getCurrentBatsmanInfo().guessFactor;
		float timeToTakeSafe = Random.Range(this.timeToTakeRun * timeToTakeSafeGuessFactor, this.timeToTakeRun * (timeToTakeSafeGuessFactor + 0.1f));
		timeToTakeSafe = Mathf.Clamp(timeToTakeSafe,0.0f,this.timeToTakeRun * 0.5f);
		timeAvailable += timeToTakeSafe;

		runsCanTake = (int)(timeAvailable / timeToTakeRun);

		if(runsCanTake > 0)
		{
			this.enabled = true;
			isAtSafePosition = false;
			batsmanAnimation.GetComponent<Animator>().SetInteger("anim_id",1);
			runnerAnimation.GetComponent<Animator>().SetInteger("anim_id",1);

			batsmanAnimation_fv.GetComponent<Animator>().enabled = true;
			runnerAnimation_fv.GetComponent<Animator>().enabled = true;
		}
		else
		{
			// When no run fits in the time, nothing starts and the runners stay marked as safe.
			isAtSafePosition = true;
		}

		this.gameObject.SetActive(true);

		batsmanAnimation_fv.SetActive(true);
		runnerAnimation_fv.SetActive(true);
	}

	/// <summary>
	/// Records the boundary's runs directly instead of counting them, then stops any run in
	/// progress.
	/// </summary>
	public void setBoundary(int runs)
	{	
		runsTaken = runs;
		this.enabled = false;
		resetRunners();
	}

	/// <summary>
	/// Puts the batsman at runningPos_1 facing +x and the runner at runningPos_2 facing -x, with
	/// the _fv pair at their own ends, and sets the direction to +1.
	/// </summary>
	public void resetRunners()
	{
		isAtSafePosition = true;	
		Vector2 pos = batsmanAnimation.transform.position;
		pos.x = runningPos_1;
		batsmanAnimation.transform.position = pos;

		pos = runnerAnimation.transform.position;
		pos.x = runningPos_2;
		runnerAnimation.transform.position = pos;

		pos = batsmanAnimation_fv.transform.position;
		pos.y = runningPos_2_fv;
		batsmanAnimation_fv.transform.position = pos;
		
		pos = runnerAnimation_fv.transform.position;
		pos.y = runningPos_1_fv;
		runnerAnimation_fv.transform.position = pos;

		batsmanAnimation.GetComponent<Animator>().SetInteger("anim_id",0);
		runnerAnimation.GetComponent<Animator>().SetInteger("anim_id",0);

		batsmanAnimation_fv.GetComponent<Animator>().enabled = false;
		runnerAnimation_fv.GetComponent<Animator>().enabled = false;

		Vector3	locScale = batsmanAnimation.transform.localScale;
		locScale.x = Mathf.Abs(locScale.x);
		batsmanAnimation.transform.localScale = locScale;

		locScale = runnerAnimation.transform.localScale;
		locScale.x = -1.0f * Mathf.Abs(locScale.x);
		runnerAnimation.transform.localScale = locScale;

		runningDirection = 1;

	}

	public void	showBatsmanRunning(bool canShow)
	{
		resetRunners();
		this.gameObject.SetActive(canShow);

		batsmanAnimation_fv.SetActive(canShow);
		runnerAnimation_fv.SetActive(canShow);

		runBtn.SetActive(GameManager.getInstance().isUserBatting);
		cancelBtn.SetActive(GameManager.getInstance().isUserBatting);

		// Reset Animation
		batsmanAnimation.GetComponent<Animator>().SetInteger("anim_id",0);
		runnerAnimation.GetComponent<Animator>().SetInteger("anim_id",0);

		batsmanAnimation_fv.GetComponent<Animator>().enabled = false;
		runnerAnimation_fv.GetComponent<Animator>().enabled = false;
	}

	/// <summary>
	/// Hides everything and clears the run counters and the cancel flag, ready for the next ball.
	/// </summary>
	public void resetBatsmanRunning()
	{
		this.gameObject.SetActive(false);

		batsmanAnimation_fv.SetActive(false);
		runnerAnimation_fv.SetActive(false);

		// Reset Animation
		batsmanAnimation.GetComponent<Animator>().SetInteger("anim_id",0);
		runnerAnimation.GetComponent<Animator>().SetInteger("anim_id",0);

		batsmanAnimation_fv.GetComponent<Animator>().enabled = false;
		runnerAnimation_fv.GetComponent<Animator>().enabled = false;

		runsTaken = 0;
		runsCanTake = 0;
		runningDirection = 1;
		isRunCancelled = false;
		this.enabled = false;	
	}

	/// <summary>
	/// The ends are read from the target objects only here, so this must be called again if those
	/// targets move.
	/// </summary>
	public void initiateBatsmanRunning()
	{
		runsTaken = 0;
		runningDirection = 1;
		
		runningPos_1 = targetPosition.transform.position.x;
		runningPos_2 = targetPosition_2.transform.position.x;

		runningPos_1_fv = targetPosition_fv_1.transform.position.y;
		runningPos_2_fv = targetPosition_fv_2.transform.position.y;

		float dist = runningPos_2 - runningPos_1;
		runningVelocity = dist / timeToTakeRun;

		dist = runningPos_2_fv - runningPos_1_fv;
		runningVelocity_fv = dist / timeToTakeRun;

		isRunCancelled = false;
	}	
}

/*
 * Holds the two batsmen at the crease and drives the striker's on-screen figure. setBatsman or
 * setMultiplayerBatsman fills a BatsmanInfo slot from the batting side's player data, records the
 * partnership, and resets the figure to its idle pose facing the striker's hand. During a shot,
 * moveBatsmanToPerfectPosition or moveBatsman sets a target x and enables the component, so Update
 * eases toward that target and then disables itself; playShot swaps the idle animator for the
 * chosen shot's animator. currentStrikeId indexes batsmanInfo and stays -1 until a batsman is set.
 * updateBatsmanJersey recolours the figures across several frames and reports its progress through
 * currentAnimationIndex, totalAnimations and isLoadingDone.
 */
using UnityEngine;
using System.Collections;

public class Batsman : MonoBehaviour
{
	/// <summary>
	/// A struct, so getCurrentBatsmanInfo hands back a copy; changes have to be written through
	/// batsmanInfo[index].
	/// </summary>
	public struct BatsmanInfo
	{
		public int playerId;
		public int runsScored;
		public int ballsPlayed;

		public float batting_avg;
		public float guessFactor;
		public bool isRightHand;

		/// <summary>
		/// The next milestone strictly above the batsman's score: updateInfoRuns keeps info_runs on
		/// the next multiple of 10, and updateCelebrationRuns keeps celbration_runs on the next
		/// multiple of 50.
		/// </summary>
		public int info_runs;
		public int celbration_runs;
	}	

	/// <summary>
	/// Two slots; a playerId of -1 marks an empty slot, and setBatsman fills slot 0 before slot 1.
	/// </summary>
	public BatsmanInfo[] batsmanInfo;

	/// <summary>
	/// Entry 0 is the idle pose and the others are shots indexed by _controls.battingShotId;
	/// playShot and resetBatsman keep only one of them active.
	/// </summary>
	public Animator[]	_animator;

	public TextureColorManager	non_striker;

	float perfectFrameTime;

	/// <summary>
	/// The target that Update eases toward; it is set only by the two move methods.
	/// </summary>
	Vector2	batsmanShotPosition;

	public int currentStrikeId;

	/// <summary>
	/// A Lerp factor per second, not a duration: at 0.2 and 60 fps each frame closes about 0.33% of
	/// the remaining gap.
	/// </summary>
	public float batsmanMoveTime = 0.2f;

	public ParticleSystem shotHitEffect;

	public Transform batsmanContainer;
	public BattingControls _controls;
	public TextMesh	batsmanInfoLabel;
	public int currentPartnershipIndex;

	public int currentAnimationIndex;
	public int totalAnimations;
	public bool isLoadingDone;

	/// <summary>
	/// Remembers which shot animator playShot turned on, so resetBatsman turns that same one off
	/// even if _controls has moved on.
	/// </summary>
	int shotId;

	/// <summary>
	/// Empty slots and a strike id of -1 make the first setBatsman call fill slot 0 and give that
	/// batsman the strike.
	/// </summary>
	void Awake()
	{
		batsmanInfo = new BatsmanInfo[2];
		currentStrikeId = -1;
		perfectFrameTime = 0.325f;
		batsmanInfo[0].playerId = -1;
		batsmanInfo[1].playerId = -1;
		shotId = 0;
	}

	void Start ()
	{
	}

	public void playShotHitEffect()
	{
		shotHitEffect.Play();
	}
	
	void Update ()
	{
		transform.position = Vector2.Lerp(transform.position,batsmanShotPosition,batsmanMoveTime * Time.deltaTime);

		// Within 0.01 of the target, the component disables itself, so Update stops running until
		// a move method enables it again.
		if(Vector2.Distance(transform.position,batsmanShotPosition) < 0.01f)
			this.enabled = false;
	}

	public bool moveBatsmanToPerfectPosition()
	{
		// The shot's perfect x offset is mirrored for left-handers; net practice always uses the
		// right-handed direction.
		int shotDir = -1;
		if(GameManager.getInstance().getGameMode() != GameManager.GameModes.NET_PRACTICE)
		{
			if(getCurrentBatsmanInfo().isRightHand)
				shotDir = 1;
		}
		else
		{
			shotDir = 1;
		}

		// Worked example: ball perfect x 0.3, shot offset 0.2, batsman at 0 gives 0.3 - (0.2 + 0)
		// = 0.1 for a right-hander and 0.3 - (-0.2 + 0) = 0.5 for a left-hander, the shift that
		// lines the shot's sweet spot up with the ball.
		float dist = GameManager.getInstance()._cricketBall.ballPerfectPosition.x - ( _animator[_controls.battingShotId].GetComponent<BattingShotValues>().perfectShotPos.x * shotDir + transform.position.x);

		// The reach grows with skill: a batting_avg of 50 allows a shift of 1.0 and 25 allows 0.5.
		// The shift counts either way, and an out-of-reach one leaves any running move alone.
		if(Mathf.Abs(dist) < 1.0f * getCurrentBatsmanInfo().batting_avg / 50.0f)
		{
			batsmanShotPosition = new Vector2(transform.position.x + dist,transform.position.y);
			this.enabled = true;
			return true;
		}

		return false;
	}

	/// <summary>
	/// A relative shift with no clamping, unlike dragBatsman; Update carries out the move.
	/// </summary>
	public void moveBatsman(float moveDist)
	{
		Vector2 pos = transform.position;
		pos.x += moveDist;
		batsmanShotPosition = pos;
		this.enabled = true;
	}

	/// <summary>
	/// Moves the figure at once, without going through Update. For example, value -40 at 60 fps
	/// gives sign -1 and 40 * 0.0167 * 0.075 = 0.05, so x drops by 0.05 and is kept within -1 to 1;
	/// a value of 0 moves nothing.
	/// </summary>
	public void dragBatsman(float value)
	{
		Vector2	pos = this.gameObject.transform.position;
		int sign = 1;

		if(value != 0)
			sign = (int)(value / Mathf.Abs(value));

		value = Mathf.Abs(value) * Time.deltaTime * 0.075f;
		
		pos.x += sign * value;
		pos.x = Mathf.Clamp(pos.x ,-1.0f,1.0f);	
		this.gameObject.transform.position = pos;
	}

	/// <summary>
	/// AnimId 1 starts the shot clip; resetBatsman sets it back to 0 and shows the idle animator
	/// again.
	/// </summary>
	public void playShot()
	{
		shotId = _controls.battingShotId;
		_animator[0].gameObject.SetActive(false);
		_animator[shotId].gameObject.SetActive(true);
		_animator[shotId].SetInteger("AnimId",1);
	}

	public float getPerfectTime()
	{
		return perfectFrameTime;
	}

	/// <summary>
	/// Yields after each recolour so the work is spread over frames while currentAnimationIndex
	/// counts up; the colours come from whichever team is batting.
	/// </summary>
	IEnumerator	changeFrameColors()
	{
		TournamentManager.TournamentTeamIds teamId;
		
		if(GameManager.getInstance().isUserBatting)
		{
			teamId = GameManager.getInstance().userTeamId;
		}
		else
		{
			teamId = GameManager.getInstance().opponentTeamId;
		}

		int jerseyValue = CricketTeamInfo.getTeamInfo(teamId).HueValue;
		int stripeValue = CricketTeamInfo.getTeamInfo(teamId).stripeValue;
		for(int i = 0; i < 16; i++ )
		{
			currentAnimationIndex = i + 1;
			_animator[i].gameObject.SetActive(false);
			_animator[i].GetComponent<TextureColorManager>().changeColor(_animator[i].gameObject.name,jerseyValue,stripeValue);
			yield return null;
		}

		// The batsman and runner figures in BatsmanRunning's second view share the striker's kit,
		// so they are recoloured here too.
		GameObject rtw_striker = GameManager.getInstance().GetComponent<UIController>().batsmanRunningObj.GetComponent<BatsmanRunning>().batsmanAnimation_fv;
		rtw_striker.GetComponent<TextureColorManager>().changeColor(rtw_striker.name,jerseyValue,stripeValue);
		currentAnimationIndex ++;
		yield return null;

		GameObject rtw_non_striker = GameManager.getInstance().GetComponent<UIController>().batsmanRunningObj.GetComponent<BatsmanRunning>().runnerAnimation_fv;
		rtw_non_striker.GetComponent<TextureColorManager>().changeColor(rtw_non_striker.name,jerseyValue,stripeValue);
		
		non_striker.changeColor(non_striker.gameObject.name,jerseyValue,stripeValue);
		currentAnimationIndex ++;
		yield return null;
		// Set only after every recolour has been done, so callers can poll it to know the kit is
		// ready.
		isLoadingDone = true;
		yield return null;
	}

	/// <summary>
	/// The object is activated before StartCoroutine because Unity cannot start a coroutine on an
	/// inactive GameObject.
	/// </summary>
	public void updateBatsmanJersey()
	{	
		isLoadingDone = false;
		totalAnimations = _animator.Length + 2;
		currentAnimationIndex = 0;

		gameObject.SetActive(true);
		StartCoroutine(changeFrameColors());
	}

	/// <summary>
	/// Empties both slots but leaves currentStrikeId as it is.
	/// </summary>
	public void clearBatsman()
	{
		batsmanInfo[0].playerId = -1;
		batsmanInfo[1].playerId = -1;
	}

	public void updateBatsmanInfo()
	{
		if(currentStrikeId < 0) return;

		// Ids outside 0 to 10 are rejected before they are used as an index into the player lists.
		if(batsmanInfo[currentStrikeId].playerId < 0 || batsmanInfo[currentStrikeId].playerId > 10)
			return;

		if(GameManager.getInstance().isUserBatting)
		{
			batsmanInfoLabel.text = GameManager.getInstance().userTeamPlayersData[ batsmanInfo[currentStrikeId].playerId ].playerName;
		}
		else
		{
			batsmanInfoLabel.text = GameManager.getInstance().aiTeamPlayersData[ batsmanInfo[currentStrikeId].playerId ].playerName;
		}
	}

	/// <summary>
	/// Slot 0 is used when it is empty and slot 1 otherwise, so after setBatsmanOut clears one slot
	/// the new batsman takes that slot.
	/// </summary>
	public void setBatsman(int id)
	{
		int index = 0;

		if(batsmanInfo[0].playerId == -1)
		{
			index = 0;
		}
		else 
		{
			index = 1;
		}

		// Only the first batsman set takes the strike; a later one gets it only if currentStrikeId
		// already points at its slot.
		if(currentStrikeId == -1)
		{
			currentStrikeId = index;
		}
		
		batsmanInfo[index].playerId = id;
		// Worse batsmen get a larger guessFactor: skill 50 or more gives 0, skill 20 gives 0.6 and
		// skill 0 gives 1. Skill is read from the batting side's team.
		batsmanInfo[index].guessFactor = ( 50.0f - Mathf.Clamp( (GameManager.getInstance().isUserBatting ? GameManager.getInstance().userTeamPlayersData : GameManager.getInstance().aiTeamPlayersData)[id].battingSkill ,0,50 ) ) / 50.0f; 
		batsmanInfo[index].info_runs	= 10;
		batsmanInfo[index].celbration_runs = 50;

		if(GameManager.getInstance().isUserBatting)
		{
			batsmanInfo[index].batting_avg = GameManager.getInstance().userTeamPlayersData[id].battingSkill;
			if(GameManager.getInstance().userTeamPlayersData[id].battingHand == 'R')
			{
				batsmanInfo[index].isRightHand = true;
			}
			else
			{
				batsmanInfo[index].isRightHand = false;
			}
		}
		else
		{
			batsmanInfo[index].batting_avg = GameManager.getInstance().aiTeamPlayersData[id].battingSkill;
			if(GameManager.getInstance().aiTeamPlayersData[id].battingHand == 'R')
			{
				batsmanInfo[index].isRightHand = true;
			}
			else
			{
				batsmanInfo[index].isRightHand = false;
			}
		}
		// Starts a fresh partnership record at currentPartnershipIndex with both ids and zero
		// runs, for at most ten partnerships.
		if(GameManager.getInstance().isUserBatting)
		{
			if(GameManager.getInstance()._rmsManager.currentMatchRms.userTeamPartnership != null && currentPartnershipIndex < 10)
			{
				GameManager.getInstance()._rmsManager.currentMatchRms.userTeamPartnership[currentPartnershipIndex].batsman_1 = batsmanInfo[0].playerId;
				GameManager.getInstance()._rmsManager.currentMatchRms.userTeamPartnership[currentPartnershipIndex].batsman_2 = batsmanInfo[1].playerId;
				GameManager.getInstance()._rmsManager.currentMatchRms.userTeamPartnership[currentPartnershipIndex].batsman_1_runs = 0;
				GameManager.getInstance()._rmsManager.currentMatchRms.userTeamPartnership[currentPartnershipIndex].batsman_2_runs = 0;
				GameManager.getInstance()._rmsManager.currentMatchRms.userTeamPartnership[currentPartnershipIndex].totalRuns = 0;
			}
		}
		else
		{
			if(GameManager.getInstance()._rmsManager.currentMatchRms.aiTeamPartnership != null && currentPartnershipIndex < 10)
			{
				GameManager.getInstance()._rmsManager.currentMatchRms.aiTeamPartnership[currentPartnershipIndex].batsman_1 = batsmanInfo[0].playerId;
				GameManager.getInstance()._rmsManager.currentMatchRms.aiTeamPartnership[currentPartnershipIndex].batsman_2 = batsmanInfo[1].playerId;
				GameManager.getInstance()._rmsManager.currentMatchRms.aiTeamPartnership[currentPartnershipIndex].batsman_1_runs = 0;
				GameManager.getInstance()._rmsManager.currentMatchRms.aiTeamPartnership[currentPartnershipIndex].batsman_2_runs = 0;
				GameManager.getInstance()._rmsManager.currentMatchRms.aiTeamPartnership[currentPartnershipIndex].totalRuns = 0;
			}
		}
		
		GameManager.getInstance().playersStats.updateBatsmanStatus(id, PlayerStats.BattingStatus.BATTING);
		
		updateBatsmanInfo();
		
		// Runs after the slot is filled, so the figure's facing matches the new striker's hand.
		resetBatsman();

		if(GameManager.getInstance().getGameMode() == GameManager.GameModes.MULTIPLAYER)
		{
			// Sends only once both slots are filled. For example, ids 3 and 7 with strike on slot
			// 0 give the message id followed by ":3,7,0".
			if(batsmanInfo[0].playerId > -1 && batsmanInfo[1].playerId > -1)
			{
				string str = MultiplayerController.MessageIds.MULTIPLAYER_BATSMAN_INFO + ":" + batsmanInfo[0].playerId + "," + batsmanInfo[1].playerId + "," + currentStrikeId;
				GameManager.getInstance()._mpManager.sendMultiplayerData(str);
			}
		}
	}

	/// <summary>
	/// The receiving side of the multiplayer message: the slot and the strike are given explicitly,
	/// and the player data always comes from the ai lists; nothing is sent back.
	/// </summary>
	public void setMultiplayerBatsman(int id,int striker,int currentStrike)
	{
		currentStrikeId = currentStrike;
		
		batsmanInfo[striker].playerId = id;
		batsmanInfo[striker].guessFactor = ( 50.0f - Mathf.Clamp( GameManager.getInstance().aiTeamPlayersData[id].battingSkill ,0,50 ) ) / 50.0f; 
		batsmanInfo[striker].info_runs	= 10;
		batsmanInfo[striker].celbration_runs = 50;
		batsmanInfo[striker].batting_avg = GameManager.getInstance().aiTeamPlayersData[id].battingSkill;
		if(GameManager.getInstance().aiTeamPlayersData[id].battingHand == 'R')
		{
			batsmanInfo[striker].isRightHand = true;
		}
		else
		{
			batsmanInfo[striker].isRightHand = false;
		}

		if(GameManager.getInstance()._rmsManager.currentMatchRms.aiTeamPartnership != null && currentPartnershipIndex < 10)
		{
			GameManager.getInstance()._rmsManager.currentMatchRms.aiTeamPartnership[currentPartnershipIndex].batsman_1 = batsmanInfo[0].playerId;
			GameManager.getInstance()._rmsManager.currentMatchRms.aiTeamPartnership[currentPartnershipIndex].batsman_2 = batsmanInfo[1].playerId;
			GameManager.getInstance()._rmsManager.currentMatchRms.aiTeamPartnership[currentPartnershipIndex].batsman_1_runs = 0;
			GameManager.getInstance()._rmsManager.currentMatchRms.aiTeamPartnership[currentPartnershipIndex].batsman_2_runs = 0;
			GameManager.getInstance()._rmsManager.currentMatchRms.aiTeamPartnership[currentPartnershipIndex].totalRuns = 0;
		}
		
		GameManager.getInstance().playersStats.updateBatsmanStatus(id, PlayerStats.BattingStatus.BATTING);
		
		updateBatsmanInfo();
		
		resetBatsman();
	}

	public BatsmanInfo getCurrentBatsmanInfo()
	{
		// Before any batsman is set, a fixed default is returned instead of indexing with -1.
		if( currentStrikeId < 0)
		{
			BatsmanInfo defaultInfo;
			defaultInfo.ballsPlayed = 0;
			defaultInfo.batting_avg = 20.0f;
			defaultInfo.guessFactor = 0.5f;
			defaultInfo.isRightHand = true;
			defaultInfo.playerId = 0;
			defaultInfo.runsScored = 0;
			defaultInfo.info_runs = 10;
			defaultInfo.celbration_runs = 50;
			return defaultInfo;
		}
		return batsmanInfo[currentStrikeId];
	}

	/// <summary>
	/// Requires currentStrikeId to be 0 or 1. The id is kept, so the next setBatsman fills this
	/// slot and the new batsman faces the next ball.
	/// </summary>
	public void setBatsmanOut()
	{
		batsmanInfo[currentStrikeId].playerId = -1;
		currentPartnershipIndex ++ ;	
	}

	public void switchToFieldView()
	{
		this.gameObject.SetActive(false);
		non_striker.gameObject.SetActive(false);
	}

	public void changeBatsmanStrike()
	{
		if( GameManager.getInstance().getGameMode() == GameManager.GameModes.NET_PRACTICE)
		{
			return;
		}

		// Toggles between the two slots: 0 becomes -1 and then 1, while 1 becomes 0.
		currentStrikeId -- ;
		currentStrikeId = Mathf.Abs(currentStrikeId);
		updateBatsmanInfo();
	}

	public void updateInfoRuns()
	{
		if(currentStrikeId < 0) return;

		int runs = GameManager.getInstance().isUserBatting ? GameManager.getInstance().playersStats.userTeamStats[batsmanInfo[currentStrikeId].playerId].runsScored : 
										GameManager.getInstance().playersStats.aiTeamStats[batsmanInfo[currentStrikeId].playerId].runsScored;
		// Integer division rounds down: 37 runs gives 30 + 10 = 40, and exactly 40 gives 50.
		batsmanInfo[currentStrikeId].info_runs = runs / 10 * 10 + 10;
	}

	public void updateCelebrationRuns()
	{
		if(currentStrikeId < 0) return;

		int runs = GameManager.getInstance().isUserBatting ? GameManager.getInstance().playersStats.userTeamStats[batsmanInfo[currentStrikeId].playerId].runsScored : 
										GameManager.getInstance().playersStats.aiTeamStats[batsmanInfo[currentStrikeId].playerId].runsScored;
		// 37 runs gives 0 + 50 = 50, and exactly 50 gives 100.
		batsmanInfo[currentStrikeId].celbration_runs = runs / 50 * 50 + 50;
	}

	/// <summary>
	/// Puts the figure back to its idle state at x 0 with Update off; a negative x scale mirrors it
	/// for a left-hander.
	/// </summary>
	public void resetBatsman()
	{
		this.enabled = false;
		this.gameObject.SetActive(true);
		non_striker.gameObject.SetActive(true);
		this.transform.position = new Vector2(0.0f,this.transform.position.y);

		_animator[shotId].SetInteger("AnimId",0);

		_animator[shotId].gameObject.SetActive(false);
		_animator[0].gameObject.SetActive(true);
		_controls.reset();
		
		if(currentStrikeId != -1)
		{
			Vector2 scale = transform.localScale;
			scale.x = batsmanInfo[currentStrikeId].isRightHand ? 1.0f : -1.0f;
			transform.localScale = scale;

			Vector2 labelScale = batsmanInfoLabel.transform.localScale;
			// The label's x scale takes the body's sign and keeps its own size.
			labelScale.x = Mathf.Sign(scale.x) * Mathf.Abs(labelScale.x);
			batsmanInfoLabel.transform.localScale = labelScale;
		}
	}

	/// <summary>
	/// Sets up a single fixed batsman in slot 0; a batting_avg of 40 gives a reach of 0.8 in
	/// moveBatsmanToPerfectPosition.
	/// </summary>
	public void setAsNetPractice()
	{
		currentStrikeId = 0;
		batsmanInfo[currentStrikeId].ballsPlayed = 0;
		batsmanInfo[currentStrikeId].batting_avg = 40.0f;
		batsmanInfo[currentStrikeId].celbration_runs = 100;
		batsmanInfo[currentStrikeId].guessFactor = 0.0f;
		batsmanInfo[currentStrikeId].info_runs = 100;
		batsmanInfo[currentStrikeId].isRightHand = true;
		batsmanInfo[currentStrikeId].playerId = 0;
		batsmanInfo[currentStrikeId].runsScored = 0;
	}
}

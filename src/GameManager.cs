/*
 * Runs one cricket match scene as a per-frame state machine: Update switches on currentGameState,
 * and most states wait on updateTime, which grows by Time.deltaTime on every unpaused frame and is
 * zeroed when a fresh wait is needed. A delivery moves from placing the pitch pointer, through
 * bowling and ball flight, to fielding. Once the ball's result is known, onRunsScored or
 * onRunsRecieved pass it to upateRunsScored, which books runs, extras and wickets into
 * inningStats, playersStats and the saved partnership records. updateInningStatus then chooses
 * between the next ball, the end of an over, a celebration, the wicket screen and the end of the
 * match. resetGameManager is the shared step that clears the per-ball flags and puts every actor
 * back before the next delivery. In multiplayer the batting side sends each ball's result as a
 * comma-separated message, and the bowling side parses it and copies the sender's totals so both
 * devices stay in step.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class GameManager : MonoBehaviour
{
    public CricketBall _cricketBall;
    public Batsman batsman;
    public Bowler bowler;
    public WicketKeeper _keeper;
    public Umpire _umpire;
    public GameObject pitchPointer;
    public GameObject batPosition;
    public Flipboards _flipBoards;
    /// <summary>
    /// Seconds spent in the current state. Update adds Time.deltaTime after its switch and
    /// resetUpdateTime zeroes it, so every "updateTime &gt; n" test measures time since the last
    /// reset; for example, "&gt; 3f" first holds on the frame after three seconds have passed.
    /// </summary>
    public float updateTime = 0.0f;

    public GameState currentGameState;
    public enum GameModes
    {
        LEGEND_BATTING,
        IPL_2017,
        CHAMPIONS_LEAGUE_2017,
        QUICK_PLAY,
        MULTIPLAYER,
        TOURNAMENT_WORLD_CUP,
        TOURNAMENT_T20,
        TOURNAMENT_ASIA_CUP,
        TOURNAMENT_CHAMPIONS_CUP,
        TOURNAMENT_IPL,
        NET_PRACTICE
    }

    /// <summary>
    /// Only the states handled in Update's switch move on by themselves. IDLE does nothing there,
    /// so leaving it depends on a later setGameState call, such as those in resetGameManager,
    /// startCricketGame or onResume.
    /// </summary>
    public enum GameState
    {
        GAME_STATE_IDLE,
        GAME_STATE_SELECT_PITCHPOINTER,
        GAME_STATE_BOWLING,
        GAME_STATE_UPDDATE_BOWLING_BALL,
        GAME_STATE_UPDDATE_FIELD_BALL,
        GAME_STATE_WAITINGFOR_UMPIRE_DECISION,
        GAME_STATE_SHOW_ADD_ONS,
        GAME_STATE_BATSMAN_OUT_INFO,
        GAME_STATE_BATSMAN_ENTRY,
        GAME_STATE_BATSMAN_CELEBRATION
    }

    public enum MatchStatus
    {
        MATCH_STATUS_NOT_STARTED,
        MATCH_STATUS_PLAYING,
        MATCH_STATUS_USER_WON,
        MATCH_STATUS_USER_LOST
    };

    /// <summary>
    /// Each value's name goes into the multiplayer score message as text and is read back with
    /// Enum.Parse, so renaming a value stops messages that use the old name from being decoded.
    /// </summary>
    public enum BallStatus
    {
        BALL_STATUS_DOT,
        BALL_STATUS_WIDE,
        BALL_STATUS_NOBALL,
        BALL_STATUS_RUNS_SCORED,
        BALL_STATUS_OUT,
        BALL_LBW_APPEAL,
    };

    [Serializable]
    public struct TeamStatus
    {
        /// <summary>
        /// ballsPlayed counts up and remainingBalls counts down with each legal ball or wicket,
        /// while wides and no-balls change neither. targetScore is the other innings' runs plus one
        /// and is set in startCricketGame.
        /// </summary>
        public int runsScored, ballsPlayed, remainingBalls, targetScore, wicketsFallen;
        public MatchStatus matchStatus;
        public int totalFours, totalSixes;
        public int autoplayRuns;
        public int autoplayWickets;
    };


    [Serializable]
    public struct TeamPlayersData
    {
        public string playerName;
        public float battingSkill;
        public float bowlingSkill;
        public char battingHand;
        public char bowlingHand;
        public string bowlingType;
        public string priority;
    };

    /// <summary>
    /// Set in Awake; if several GameManagers wake, getInstance returns the last one to do so.
    /// </summary>
    static GameManager _mInstance;


    /// <summary>
    /// The ball-clock time at which the delivery reaches the batsman, compared with
    /// _cricketBall.getUpdateTime(). resetGameManager sets it to float.MaxValue, so neither the
    /// shot-start test nor the arrival test can pass until a real time is assigned.
    /// </summary>
    public float ballReachTimeToBatsman = 0;
    private float batsmanAnimStartTime = 0;
    /// <summary>
    /// resetGameManager and startCricketGame set this to true. While it is true and the shot
    /// missed, a ball crossing the stumps' line is bowled; during an LBW appeal the same flag
    /// decides out or not out. The bowled branch clears it so the wicket falls only once.
    /// </summary>
    public bool canBallHitWicket;
    /// <summary>
    /// While this is true and the shot missed, a ball crossing the stumps' line is marked a wide.
    /// It is cleared at that moment, so the wide is booked once per delivery.
    /// </summary>
    public bool canCheckWide;
    /// <summary>
    /// The range for the random pitch-pointer x in setPitchPointer: x is the low end and y the high
    /// end.
    /// </summary>
    public Vector2 pitchPointerLimits;
    public GameObject wickets;
	private Animator _wicketsAnimation;

    [SerializeField]private float batPositonY;
    /// <summary>
    /// Read from the wickets' transform in Awake. The ball's y is compared with it to tell whether
    /// the ball has reached the stumps' line.
    /// </summary>
    [SerializeField]public float wicketPositionY;

    private AudioSource _audio;
    public RmsManager _rmsManager;
    /// <summary>
    /// Index 0 is the first innings and index 1 the second; currentInningIndex picks the live one.
    /// loadCurrentMatchRMS replaces this array with the saved match's array, and from then on
    /// updates made here land in that same array object.
    /// </summary>
    public TeamStatus[] inningStats;
    public PlayerStats playersStats;
    public int soundIncreaseSpeed;
    /// <summary>
    /// The volume the AudioSource eases towards each frame. Boundaries, runs and wickets raise it
    /// to 1, and each reset drops it back to 0.1.
    /// </summary>
    private float soundValue;
    public Vector2 boundarySize = new Vector2(48f, 27.25f);
    public Scorebar _scoreBar;
    public AchievementManager _achievementManager;
    public CommentaryManager _commentary;
    private AdmobIntegration _admob;
    private VideoAds _videoAds;
    public bool isUserBatting = true;
    public string userSocialName = "You";
    public string opponentSocialName = "Opponent";
    public string opponentFbId = "Opponent";
    private bool isGamePaused = false;
    /// <summary>
    /// While this is true, Update returns before its switch, so state steps, updateTime and the
    /// volume easing all stop until it is cleared.
    /// </summary>
    public bool isWaitingForMultiplayerResponse = false;
    /// <summary>
    /// Makes the batsman's shot animation start only once per delivery; resetGameManager and
    /// startCricketGame clear it.
    /// </summary>
    private bool isAnimationPlayed = false;
    private GameModes currentGameMode;
    public int currentInningIndex;
    /// <summary>
    /// The value of ballsPlayed when the latest wicket in this innings fell; changeInnings sets it
    /// back to 0.
    /// </summary>
    public int lastWicketBall;
    public List<TeamPlayersData> userTeamPlayersData;
    public List<TeamPlayersData> aiTeamPlayersData;
    /// <summary>
    /// OUT_NONE means the ball was not a dismissal. upateRunsScored checks this first and takes the
    /// wicket branch for any other value.
    /// </summary>
    public PlayerStats.OutType lastBallOutStatus = PlayerStats.OutType.OUT_NONE;
    public FielderManager _fielderManager;
    public BatsmanRunning _pitchRunning;
    /// <summary>
    /// One entry per delivery of the current over: runs 0 to 6 for a legal ball, -1 for a wicket,
    /// -2 for a wide, and -10 minus runs for a no-ball. For example, a no-ball run for 2 is stored
    /// as -12, so no-ball codes never collide with -1 or -2.
    /// </summary>
    private List<int> ballByBallStatus;
    /// <summary>
    /// Runs conceded in the current over, extras included; updateInningStatus zeroes it when it
    /// finds the over complete.
    /// </summary>
    public int currentOverRuns;
    /// <summary>
    /// A no-ball sets isNoBall. The next resetGameManager turns that into isFreeHit for one
    /// delivery, during which a bowled dismissal is not booked. A second no-ball in a row keeps the
    /// free hit going.
    /// </summary>
    public bool isFreeHit = false;
    public bool isNoBall = false;
    /// <summary>
    /// Holds only isScoreRecieved, which resetGameManager clears before each delivery.
    /// </summary>
    struct MultiplayerBallSequenceParams
    {
        public bool isScoreRecieved;
    }

    MultiplayerBallSequenceParams _ballSequenceParams;
    /// <summary>
    /// upateRunsScored sets this to 999 each time the batting user sends a ball's score.
    /// </summary>
    public int isMultiplayerScoreAvailable = 0;
    public GroundCreator _groundCreator;
    public BallStatus currentBallStatus;
    public CamaraMovement _cameraController;
    public float autoPlayUpdateOffsetTime = 0.1f;
    AddOnsManager _addOnManager;
    public MultiplayerManager _mpManager;
    /// <summary>
    /// True only when the last ball's runsTaken was exactly 6, whatever the ball's status;
    /// startNewGame clears it.
    /// </summary>
    public bool isSixBall = false;
    public float minVelocity = 5f;
    public float maxVelocity = 10f;
    /// <summary>
    /// Together with totalOvers this fixes the innings length: 2 overs of 6 give 12 balls, the
    /// remainingBalls value each innings starts from in resetCricketGame.
    /// </summary>
    public int ballsPerOver = 6;
    public int totalOvers = 2;
    public TournamentManager.TournamentTeamIds userTeamId, opponentTeamId;
    public PartnershipsAddon _partnershipAddon;
    /// <summary>
    /// Holds the state that onPause interrupted, so onResume can restore it.
    /// </summary>
    GameState previousGameState;
    /// <summary>
    /// Marks the ball just processed as a dismissal, whether it came from upateRunsScored or the
    /// LBW decision. updateInningStatus reads it to choose the wicket path, and resetGameManager
    /// clears it.
    /// </summary>
    bool isWicketBall = false;
    /// <summary>
    /// Looks up its sibling components on this GameObject, so AudioSource, RmsManager,
    /// AchievementManager, the ad components, AddOnsManager and MultiplayerManager must sit beside
    /// this script. The multiplayer manager is initialised here, ahead of any Start call.
    /// </summary>
    void Awake ()
    {
        isGamePaused = false;
        _mInstance = this;
        setGameState (GameState.GAME_STATE_IDLE);
        _audio = GetComponent <AudioSource> ();
        _rmsManager = GetComponent<RmsManager> ();
        _achievementManager = GetComponent<AchievementManager> ();
        _admob = GetComponent<AdmobIntegration> ();
        _videoAds = GetComponent<VideoAds> ();
        _addOnManager = GetComponent<AddOnsManager> ();
        _mpManager = GetComponent<MultiplayerManager> ();
        _mpManager.initializeMultiplayerManager ();
        _wicketsAnimation = wickets.GetComponent<Animator> ();
        wicketPositionY = wickets.transform.position.y;
        ballByBallStatus = new List<int> ();
        // Two fresh innings records; a resumed match swaps them out in loadCurrentMatchRMS.
        inningStats = new TeamStatus[2];
        playersStats = new PlayerStats ();
        currentInningIndex = 0;
        soundValue = 0.5f;
    }

    void Start()
    {
        
    }

    /// <summary>
    /// Each frame runs at most one state's step and then advances the timer and eases the volume.
    /// The two early returns below freeze all of that, not just the gameplay.
    /// </summary>
    void Update()
    {
        if (isGamePaused)
        {
            return;
        }

        if (isWaitingForMultiplayerResponse)
        {
            return;
        }

        switch (currentGameState)
        {
            case GameState.GAME_STATE_IDLE:
                break;
            // The pointer is placed once and the state drops straight to IDLE, so this state lasts
            // a single frame.
            case GameState.GAME_STATE_SELECT_PITCHPOINTER:
                pitchPointer.GetComponent<PitchPointer>().setPitchPointerPosition();
                setGameState(GameState.GAME_STATE_IDLE);
                break;
            case GameState.GAME_STATE_BOWLING:
                // Delay in seconds before the bowler starts: 1 normally, and 2 when the user is
                // bowling in multiplayer. At 60 frames a second the bowler starts after about 60
                // or 120 frames.
                int pitchPointerTime = 1;

                if (currentGameMode == GameModes.MULTIPLAYER &&
                    isUserBatting == false)
                {
                    pitchPointerTime = 2;
                }

                if (updateTime > pitchPointerTime)
                {
					bowler.startBowling ();
                    _keeper.playKeeperAnimation(1);
                    _scoreBar.hidePitchText();
                    setGameState (GameState.GAME_STATE_UPDDATE_BOWLING_BALL);
                    // The timer restarts so that the keeper's timings in the next state are
                    // measured from the start of the run-up. resetBallStatus makes each delivery
                    // begin as a dot ball with no dismissal.
                    resetUpdateTime ();
                    resetBallStatus ();
                }

                break;
            case GameState.GAME_STATE_UPDDATE_BOWLING_BALL:
                {
                    // The keeper starts moving moveAnimationTime before he must be in place. With
                    // keeperStartTime 0.5, keeperReachTime 1.0 and moveAnimationTime 0.4, he
                    // starts once updateTime passes 1.1.
                    if (updateTime > (_keeper.keeperStartTime + _keeper.keeperReachTime - _keeper.moveAnimationTime)
                        && _keeper.isAnimationPlayed == false)
                    {
                        _keeper.startKeeping();
                    }

                    // The shot animation must begin before the ball arrives, so it starts once the
                    // ball's clock is within getPerfectTime() of the reach time. With a reach time
                    // of 1.2 and a perfect time of 0.3, it starts when the ball clock passes 0.9.
                    // This test keeps passing on later frames, so isAnimationPlayed is what limits
                    // playShot to one call.
                    if ((ballReachTimeToBatsman - batsman.getPerfectTime()) < _cricketBall.getUpdateTime())
                    {
                        // The batting user stamps its shot status with 999 on every frame of this
                        // window. Until the opponent's shot values arrive, the bowling user sets
                        // isWaitingForMultiplayerResponse, which stops Update at its top from the
                        // next frame, and disables the ball component while it waits.
                        if (currentGameMode == GameModes.MULTIPLAYER)
                        {
                            if (isUserBatting == true)
                            {
                                batsman._controls.multiplayerShotStatus = 999;
                            }

                            if (isUserBatting == false && batsman._controls.isMultiplayerShotValuesReceived == false)
                            {
                                isWaitingForMultiplayerResponse = true;
                                getInstance()._cricketBall.enabled = false;
                                GetComponent<MultiplayerController>().setMultiplayerState(MultiplayerController.MultiplayerStates.MULTIPLAYER_WAITING_FOR_BATTING_SHOT_PARAMS);
                            }
                        }

                        if (batsman._controls.canPlayAnimation == true &&
                            isAnimationPlayed == false)
                        {
                            isAnimationPlayed = true;
                            batsman.playShot();
                        }
                    }

                    // On the first frame the ball clock passes the reach time, a shot that the
                    // controls marked as connecting hands the ball over to FieldBall. Fielders
                    // chase it only outside net practice and only for non-defensive shots.
                    if (_cricketBall.getUpdateTime() > ballReachTimeToBatsman)
                    {
                        if (batsman._controls.canBatsmanHitShot == true)
                        {
                            _cricketBall.enableCricketBall(false);
                            _cricketBall.playBatHitSound();
                            _cricketBall.GetComponent<FieldBall>().playShot();
                            _keeper.enabled = false;
							// A connected ball is booked as a legal delivery, so upateRunsScored
							// later takes its normal scoring branch unless a dismissal is
							// recorded.
							currentBallStatus = BallStatus.BALL_STATUS_DOT;
                            if (currentGameMode != GameModes.NET_PRACTICE &&
                                _cricketBall.GetComponent<FieldBall> ().isDiffensiveShot == false )
                            {
                                _fielderManager.startFielding();
                            }
                            resetUpdateTime ();
                            setGameState(GameState.GAME_STATE_UPDDATE_FIELD_BALL);
                        }
                        else
                        {
                            // A missed shot whose ball passes within 0.1 of the batsman in x,
                            // short of the stumps' line, is treated as hitting the pad and
                            // deflected slowly behind at 270 degrees.
                            if (Mathf.Abs(_cricketBall.transform.position.x - batsman.transform.position.x) < 0.1f && _cricketBall.transform.position.y < wicketPositionY)
                            {
                                _cricketBall.enableCricketBall(false);
                                _cricketBall.playBatHitSound();
                                batsman._controls.shotDirection = 270f;
                                batsman._controls.velocity = 1;
                                batsman._controls.heightAngle = 10;
                                _cricketBall.GetComponent<FieldBall>().playShot();
                                _keeper.enabled = false;
                                currentBallStatus = BallStatus.BALL_STATUS_DOT;
                                resetUpdateTime();
                                setGameState(GameState.GAME_STATE_UPDDATE_FIELD_BALL);
                                // A pad hit within 0.2 of the stumps in x becomes an LBW appeal.
                                // For example, a ball 0.15 from the stumps' x gives an appeal,
                                // while one 0.25 away stays a dot ball.
                                if (Mathf.Abs(_cricketBall.transform.position.x - wickets.transform.position.x) < 0.2f)
                                {
                                    bowler.playLbw();
                                    currentBallStatus = BallStatus.BALL_LBW_APPEAL;
                                    _commentary.playLbwHowzThat();
                                }
                            }
                        }
                    }

                    // Once the ball is past the stumps' line, a missed ball with canBallHitWicket
                    // still set is bowled, and a missed ball with canCheckWide set is a wide. Each
                    // flag is cleared when used, so these fire once per delivery even though this
                    // block runs every frame.
                    if (_cricketBall.transform.position.y > wicketPositionY)
                    {
                        if (canBallHitWicket == true && batsman._controls.canBatsmanHitShot == false)
                        {
                            canBallHitWicket = false;
                            wickets.GetComponent<AudioSource>().Play();
                            // On a no-ball or a free hit the stumps still fall and the commentary
                            // still plays, but no dismissal is booked.
                            if (isNoBall == false && isFreeHit == false)
                            {
                                lastBallOutStatus = PlayerStats.OutType.OUT_BOWLED;
                                currentBallStatus = BallStatus.BALL_STATUS_OUT;
                            }

                            _wicketsAnimation.SetInteger("AnimId", 1);
                            _cricketBall.setSaveBallPath(false);
                            _commentary.playBowledCommentary();
                        }

                        if (canCheckWide == true && batsman._controls.canBatsmanHitShot == false)
                        {
                            canCheckWide = false;
                            currentBallStatus = BallStatus.BALL_STATUS_WIDE;
                        }
                    }

                    // A no-ball overrides every other status on every frame, so a no-ball that
                    // also crosses as a wide is booked as a no-ball.
                    if (isNoBall == true)
                    {
                        currentBallStatus = BallStatus.BALL_STATUS_NOBALL;
                    }
                    break;
                }
            case GameState.GAME_STATE_UPDDATE_FIELD_BALL:
                {
                    // Outside net practice the ball stays in this state until onRunsScored or
                    // onRunsRecieved is called; net practice simply resets after one second.
                    if (updateTime > 1f && currentGameMode == GameModes.NET_PRACTICE)
                    {
                        resetGameManager();
                    }
                    break;
                }
            case GameState.GAME_STATE_WAITINGFOR_UMPIRE_DECISION:
                {
                    // After one second for the umpire's animation, canBallHitWicket decides the
                    // appeal. True means out LBW, and the same dismissal bookkeeping as in
                    // upateRunsScored is done here with no runs added. False goes straight to the
                    // next ball.
                    if (updateTime > 1f)
                    {
                        setGameState(GameState.GAME_STATE_IDLE);
                        if (canBallHitWicket == true)
                        {
                            soundValue = 1f;
                            playersStats.updateBatsmanStatus(batsman.batsmanInfo[batsman.currentStrikeId].playerId, PlayerStats.BattingStatus.OUT);
                            playersStats.updateBatsmanOutType(batsman.batsmanInfo[batsman.currentStrikeId].playerId, PlayerStats.OutType.OUT_LBW);
                            playersStats.updateBatsmanBowledBy(batsman.batsmanInfo[batsman.currentStrikeId].playerId, bowler.currentBowlerId);
                            playersStats.updateBatsmanBallsPlayed(batsman.batsmanInfo[batsman.currentStrikeId].playerId, 1);
                            GetComponent<UIController>().updateInfoState(UIController.InfoStates.INFO_STATE_BATSMAN_OUT);
                            inningStats[currentInningIndex].ballsPlayed++;
                            inningStats[currentInningIndex].remainingBalls--;
                            inningStats[currentInningIndex].wicketsFallen++;
                            playersStats.updateBowlerBalls(bowler.currentBowlerId, 1);
                            playersStats.updateBowlerWicketsTaken(bowler.currentBowlerId);
                            _flipBoards.showFilpBoard(7);
                            isWicketBall = true;
                            onWicketFallen();
                        }
                        else
                        {
                            resetGameManager();

                        }
                    }
                    break;
                }
            case GameState.GAME_STATE_SHOW_ADD_ONS:
                {
                    if (updateTime > 3f)
                    {
                        // A true return from hideAddOn restarts the three-second wait, so the
                        // check repeats every three seconds until it returns false.
                        if (_addOnManager.hideAddOn() == false)
                        {
                            // The multiplayer batting side waits for the opponent's ball instead.
                            setGameState((currentGameMode == GameModes.MULTIPLAYER && isUserBatting) ? GameState.GAME_STATE_IDLE : GameState.GAME_STATE_SELECT_PITCHPOINTER);
                        }
                        else
                        {
                            updateTime = 0f;
                        }
                    }
                    break;
                }
            case GameState.GAME_STATE_BATSMAN_OUT_INFO:
                {
                    if (updateTime > 3f)
                    {
                        GetComponent<UIController>().hideInfoState(UIController.InfoStates.INFO_STATE_BATSMAN_OUT);
                        GetComponent<UIController>().showScoreCard(ScoreBoard.ScoreBoardFrom.SCOREBOARD_WIKETFALLEN);
                        setGameState(GameState.GAME_STATE_IDLE);
                    }
                    break;
                }
            case GameState.GAME_STATE_BATSMAN_ENTRY:
                {
                    if (updateTime > 3f)
                    {
                        GetComponent<UIController>().hideInfoState(UIController.InfoStates.INFO_STATE_BATSMAN_ENTRY);
                        // In multiplayer the batting user must wait: for a bowler if none is
                        // chosen yet (id below 0), otherwise for the next ball's bowling values.
                        // The user who is bowling moves straight to placing the pitch pointer.
                        if (currentGameMode == GameModes.MULTIPLAYER) {
                            if (isUserBatting)
                            {
                                if (bowler.currentBowlerId < 0)
                                {
                                    GetComponent<MultiplayerController>().showNotification(MultiplayerController.NotificationType.NOTIFICATION_1, new string[] { "Waiting For New Bowler" });
                                    GetComponent<MultiplayerController>().setMultiplayerState(MultiplayerController.MultiplayerStates.MULTIPLAYER_WAITING_FOR_BOWLER);

                                    //Multiplayer  waiting for selecting bowler
                                    resetGameManager();
                                    // resetGameManager may have switched to SHOW_ADD_ONS; this
                                    // forces IDLE so nothing runs until a bowler is chosen.
                                    getInstance().setGameState(GameManager.GameState.GAME_STATE_IDLE);
                                }
                                else
                                {
                                    GetComponent<MultiplayerController>().setMultiplayerState(MultiplayerController.MultiplayerStates.MULTIPLAYER_WAITING_FOR_BOWLING_PARAMS);
                                    //Multiplayer waiting for bowling params
                                }
                            }
                            else
                            {
                                //Multiplayer ai is batting so dont wwait for bowling parameters
                                setGameState(GameState.GAME_STATE_SELECT_PITCHPOINTER);
                            }
                        }
                        else
                        {
                            resetGameManager();
                        }
                    }
                    break;
                }
            case GameState.GAME_STATE_BATSMAN_CELEBRATION:
                {
                    if (updateTime > 3f)
                    {
                        // updateInningStatus runs again after the celebration, so its celebration
                        // test is repeated against whatever celbration_runs holds after
                        // updateCelebrationRuns.
                        batsman.updateCelebrationRuns();
                        GetComponent<UIController>().hideInfoState(UIController.InfoStates.INFO_STATE_BATSMAN_CELEBRATION);
                        updateInningStatus();
                    }
                    break;
                }
        }

        // The timer advances after the state step, so a state entered with resetUpdateTime on this
        // frame sees one deltaTime on its first check next frame.
        updateTime += Time.deltaTime;
        // Moves the volume part of the way to soundValue each frame. With soundIncreaseSpeed 2 at
        // 60 frames a second that part is about 3.3 percent, so changes fade in over a second or
        // two instead of jumping.
        GetComponent<AudioSource>().volume = Mathf.Lerp(GetComponent<AudioSource>().volume, soundValue, Time.deltaTime * soundIncreaseSpeed);
    }

    public void onPause()
    {
        // The interrupted state is saved, and IDLE makes Update's switch do nothing until onResume
        // restores it.
        previousGameState = currentGameState;
        setGameState(GameState.GAME_STATE_IDLE);
        _cricketBall.pauseCricketBall();
        _cricketBall.GetComponent<FieldBall>().pauseFieldBall();
        _cricketBall.GetComponent<FielderThrow>().pauseThrowBall();
        bowler.pauseBowler();
        // Fielders and flipboards are paused only outside net practice.
        if (currentGameMode != GameModes.NET_PRACTICE)
        {
            _fielderManager.pauseFielders();
            _flipBoards.pauseFlipBoard();
        }
        batsman._controls.pauseBattingControls();
        GetComponent<UIController>().bowlingControls.GetComponent<BowlingCotrols>().pauseBowlingControls();
        _addOnManager.pauseAddOn();
    }

    public void onResume()
    {
        // timeScale is set back to 1 whatever it was, and the saved state returns with its timer
        // as it stands.
        Time.timeScale = 1f;
        setGameState(previousGameState);
        _cricketBall.resumeCricketBall();
        _cricketBall.GetComponent<FieldBall>().resumeFieldBall();
        _cricketBall.GetComponent<FielderThrow>().resumeThrowBall();
        bowler.resumeBowler();
        _fielderManager.resumeFielders();
        batsman._controls.resumeBattingControls();
        GetComponent<UIController>().bowlingControls.GetComponent<BowlingCotrols>().resumeBowlingControls();
        _flipBoards.resumeFlipBoard();
        _addOnManager.resumeAddOn();
    }

    /// <summary>
    /// Chooses where play picks up after auto-play by taking ballsPlayed modulo ballsPerOver. With
    /// 6 balls an over, 8 balls played is mid-over and goes straight to a new delivery if fewer
    /// than 10 wickets are down. 12 balls played is an over boundary and goes to the end-of-over
    /// screen as long as balls remain. A count of 0 also counts as a boundary.
    /// </summary>
    public void resumeFromAutoPlay()
    {
        GetComponent<UIController>().enableBowlingControls(false);
        pitchPointer.GetComponent<PitchPointer>().enabled = false;
        _flipBoards.hideAllFlipboards();

        if (inningStats[currentInningIndex].ballsPlayed % ballsPerOver != 0)
        {
            if (inningStats[currentInningIndex].wicketsFallen < 10)
            {
                resetGameManager();
            }
        }
        else
        {
            if (inningStats[currentInningIndex].remainingBalls > 0)
            {
                GetComponent<UIController>().endOfTheOverObj.GetComponent<EndOfTheOver>().onTapToContinue();
            }
        }
    }

    public void exitFromIngame()
    {
        pitchPointer.GetComponent<PitchPointer>().enabled = false;
        _cricketBall.enableCricketBall(false);
        setGameState(GameState.GAME_STATE_IDLE);
        _flipBoards.hideAllFlipboards();
    }

    /// <summary>
    /// The float overload of Random.Range picks an x between the two limits, inclusive, and keeps
    /// the pointer's y and z.
    /// </summary>
    public void setPitchPointer()
    {
        Vector3 pos = pitchPointer.transform.position;
        pos.x = Random.Range (pitchPointerLimits.x, pitchPointerLimits.y);
        pitchPointer.transform.position = pos;
    }

    /// <summary>
    /// -1 records the wicket in the over's ball list, and lastWicketBall notes the ball count when
    /// it fell.
    /// </summary>
    public void onWicketFallen()
    {
        ballByBallStatus.Add (-1);
        lastWicketBall = inningStats [currentInningIndex].ballsPlayed;

        if (currentGameMode != GameModes.MULTIPLAYER)
        {
            // Random.Range(0, 100) returns an integer from 0 to 99, so values below 10 show a
            // full-screen ad on about one wicket in ten, outside multiplayer.
            if (Random.Range(0, 100) < 10)
            {
                getInstance().GetComponent<AdmobIntegration>().showIntersitialOnly();
            }
        }
    }

    /// <summary>
    /// Books the finished ball. runs comes from the running component, which onRunsScored and
    /// onRunsRecieved may first overwrite with the opponent's value. A dismissal goes to the wicket
    /// branch; otherwise the ball status picks no-ball, wide, LBW appeal or normal scoring. Only
    /// the normal and wicket branches count a ball, so extras never use up a ball of the over.
    /// </summary>
    public void upateRunsScored()
    {
        _cricketBall.incrementBallIndex();
        int runs = _pitchRunning.runsTaken;
        if (runs == 6)
        {
            isSixBall = true;
        }
        else
        {
            isSixBall = false;
        }

        if (lastBallOutStatus == PlayerStats.OutType.OUT_NONE)
        {
            // On a no-ball the team, the bowler and the partnership total get runs plus one, but
            // the striker's own partnership share gets only the runs off the bat. For 2 runs off a
            // no-ball, 3 go on the score and -12 goes into the ball list.
            if (currentBallStatus == BallStatus.BALL_STATUS_NOBALL)
            {
                playersStats.updateBowlerRunsGiven(bowler.currentBowlerId, runs + 1);
                _flipBoards.showFilpBoard(9);
                ballByBallStatus.Add(-10 - runs);
                inningStats[currentInningIndex].runsScored += (runs + 1);
                currentOverRuns += (runs + 1);
                _umpire.playUmpireAnimation(1);
                if (isUserBatting == true)
                {
                    if (_rmsManager.currentMatchRms.userTeamPartnership != null)
                    {
                        _rmsManager.currentMatchRms.userTeamPartnership[batsman.currentPartnershipIndex].totalRuns += (runs + 1);
                        if (_rmsManager.currentMatchRms.userTeamPartnership[batsman.currentPartnershipIndex].batsman_1 == batsman.batsmanInfo[batsman.currentStrikeId].playerId)
                        {
                            _rmsManager.currentMatchRms.userTeamPartnership[batsman.currentPartnershipIndex].batsman_1_runs += runs;
                        }
                        else
                        {
                            _rmsManager.currentMatchRms.userTeamPartnership[batsman.currentPartnershipIndex].batsman_2_runs += runs;
                        }
                    }
                }
                else
                {
                    if (_rmsManager.currentMatchRms.aiTeamPartnership != null)
                    {
                        _rmsManager.currentMatchRms.aiTeamPartnership[batsman.currentPartnershipIndex].totalRuns += (runs + 1);
                        if (_rmsManager.currentMatchRms.aiTeamPartnership[batsman.currentPartnershipIndex].batsman_1 == batsman.batsmanInfo[batsman.currentStrikeId].playerId)
                        {
                            _rmsManager.currentMatchRms.aiTeamPartnership[batsman.currentPartnershipIndex].batsman_1_runs += runs;
                        }
                        else
                        {
                            _rmsManager.currentMatchRms.aiTeamPartnership[batsman.currentPartnershipIndex].batsman_2_runs += runs;
                        }
                    }
                }
            }
            else
            {
                // On a wide exactly one run is booked, whatever runsTaken held. This value is also
                // what a multiplayer score message carries as runs.
                if (currentBallStatus == BallStatus.BALL_STATUS_WIDE)
                {
                    runs = 1;
                    playersStats.updateBowlerRunsGiven(bowler.currentBowlerId, runs);
                    _flipBoards.showFilpBoard(8);
                    ballByBallStatus.Add(-2);
                    inningStats[currentInningIndex].runsScored += runs;
                    currentOverRuns += (runs);
                    _umpire.playUmpireAnimation(4);
                    if (isUserBatting == true)
                    {
                        if (_rmsManager.currentMatchRms.userTeamPartnership != null)
                        {
                            _rmsManager.currentMatchRms.userTeamPartnership[batsman.currentPartnershipIndex].totalRuns += (runs);
                        }
                    }
                    else
                    {
                        if (_rmsManager.currentMatchRms.aiTeamPartnership != null)
                        {
                            _rmsManager.currentMatchRms.aiTeamPartnership[batsman.currentPartnershipIndex].totalRuns += (runs);
                        }
                    }
                }
                else
                {
                    // An LBW appeal books nothing yet; the umpire state decides after one second.
                    // Umpire animation 3 plays when canBallHitWicket says out, and 2 plays
                    // otherwise.
                    if (currentBallStatus == BallStatus.BALL_LBW_APPEAL)
                    {
                        resetUpdateTime();
                        setGameState(GameState.GAME_STATE_WAITINGFOR_UMPIRE_DECISION);
                        if (canBallHitWicket == true)
                        {
                            _umpire.playUmpireAnimation(3);
                        }
                        else
                        {
                            _umpire.playUmpireAnimation(2);
                        }
                    }
                    else {
                        playersStats.pushWagonWheelPoint(batsman.batsmanInfo[batsman.currentStrikeId].playerId, runs, _fielderManager.ballEndPoint.x, _fielderManager.ballEndPoint.y);
                        playersStats.updateBatsmanRuns(batsman.batsmanInfo[batsman.currentStrikeId].playerId, runs);
                        playersStats.updateBatsmanBallsPlayed(batsman.batsmanInfo[batsman.currentStrikeId].playerId, 1);
                        playersStats.updateBowlerBalls(bowler.currentBowlerId, 1);
                        playersStats.updateBowlerRunsGiven(bowler.currentBowlerId, runs);
                        inningStats[currentInningIndex].runsScored += runs;
                        inningStats[currentInningIndex].ballsPlayed++;
                        inningStats[currentInningIndex].remainingBalls--;
                        // Only 1 and 3 swap the strike here; 5 or any other value leaves it. The
                        // end-of-over swap is done in updateInningStatus.
                        if (runs == 1 || runs == 3)
                        {
                            batsman.changeBatsmanStrike();
                        }
                        if (runs == 4)
                        {
                            inningStats[currentInningIndex].totalFours++;
                        }
                        if (runs == 6)
                        {
                            inningStats[currentInningIndex].totalSixes++;
                        }
                        soundValue = 1f;
                        ballByBallStatus.Add(runs);
                        currentOverRuns += runs;
                        // For a normal ball the flipboard index equals the runs, while indices 7,
                        // 8 and 9 are used for a wicket, a wide and a no-ball.
                        _flipBoards.showFilpBoard(runs);

                        if (isUserBatting == true)
                        {
                            // Achievements count only the user's own runs; AI scoring does not
                            // reach them.
                            _achievementManager.onRunsScored(runs);
                            if (_rmsManager.currentMatchRms.userTeamPartnership != null)
                            {
                                _rmsManager.currentMatchRms.userTeamPartnership[batsman.currentPartnershipIndex].totalRuns += (runs);
                                if (_rmsManager.currentMatchRms.userTeamPartnership[batsman.currentPartnershipIndex].batsman_1 == batsman.batsmanInfo[batsman.currentStrikeId].playerId)
                                {
                                    _rmsManager.currentMatchRms.userTeamPartnership[batsman.currentPartnershipIndex].batsman_1_runs += runs;
                                }
                                else
                                {
                                    _rmsManager.currentMatchRms.userTeamPartnership[batsman.currentPartnershipIndex].batsman_2_runs += runs;
                                }
                            }
                        }
                        else
                        {
                            if (_rmsManager.currentMatchRms.aiTeamPartnership != null)
                            {
                                _rmsManager.currentMatchRms.aiTeamPartnership[batsman.currentPartnershipIndex].totalRuns += (runs);
                                if (_rmsManager.currentMatchRms.aiTeamPartnership[batsman.currentPartnershipIndex].batsman_1 == batsman.batsmanInfo[batsman.currentStrikeId].playerId)
                                {
                                    _rmsManager.currentMatchRms.aiTeamPartnership[batsman.currentPartnershipIndex].batsman_1_runs += runs;
                                }
                                else
                                {
                                    _rmsManager.currentMatchRms.aiTeamPartnership[batsman.currentPartnershipIndex].batsman_2_runs += runs;
                                }
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // A dismissal still adds runsTaken to the team total but credits none of it to the
            // batsman. It counts one ball and one wicket, and names the catcher only for
            // OUT_CATCH.
            _partnershipAddon.resetAchievement();
            playersStats.updateBatsmanStatus(batsman.batsmanInfo[batsman.currentStrikeId].playerId, PlayerStats.BattingStatus.OUT);
            playersStats.updateBatsmanOutType(batsman.batsmanInfo[batsman.currentStrikeId].playerId, lastBallOutStatus);
            playersStats.updateBatsmanBowledBy(batsman.batsmanInfo[batsman.currentStrikeId].playerId, bowler.currentBowlerId);
            playersStats.updateBatsmanBallsPlayed(batsman.batsmanInfo[batsman.currentStrikeId].playerId, 1);
            GetComponent<UIController>().updateInfoState(UIController.InfoStates.INFO_STATE_BATSMAN_OUT);
            if (lastBallOutStatus == PlayerStats.OutType.OUT_CATCH)
            {
                playersStats.updateBatsmanCaughtBy(batsman.batsmanInfo[batsman.currentStrikeId].playerId, _fielderManager.getActiveFielder().fielderId);
            }
            inningStats[currentInningIndex].runsScored += runs;
            inningStats[currentInningIndex].ballsPlayed++;
            inningStats[currentInningIndex].remainingBalls--;
            inningStats[currentInningIndex].wicketsFallen++;
            playersStats.updateBowlerBalls(bowler.currentBowlerId, 1);
            playersStats.updateBowlerWicketsTaken(bowler.currentBowlerId);
            _flipBoards.showFilpBoard(7);
            isWicketBall = true;
            onWicketFallen();
        }

        // The batting user sends this ball to the opponent as the MULTIPLAYER_SCORE id, a colon,
        // then runs, out type, ball status, team runs, balls and wickets. Enum values go in by
        // name; for example, a four after 13 earlier balls sends
        // 4,OUT_NONE,BALL_STATUS_DOT,37,14,2 after the colon. onRunsScored parses these six fields
        // in this order.
        if (currentGameMode == GameModes.MULTIPLAYER && isUserBatting == true)
        {

            isMultiplayerScoreAvailable = 999;

            string ballScoreData = MultiplayerController.MessageIds.MULTIPLAYER_SCORE  + ":" + runs + "," + lastBallOutStatus + "," + currentBallStatus + "," + inningStats[currentInningIndex].runsScored + "," + inningStats[currentInningIndex].ballsPlayed + "," + inningStats[currentInningIndex].wicketsFallen;
            _mpManager.sendMultiplayerData(ballScoreData);
        }

    }

    /// <summary>
    /// Called once a ball's result is ready. Net practice only resets. Outside multiplayer, and for
    /// the batting user, upateRunsScored books the ball from local state. The bowling user instead
    /// takes the batting side's last message: fields 0 to 2 go into the fields upateRunsScored
    /// reads, then fields 3 to 5 overwrite the team totals, so the sender's figures replace the
    /// local count.
    /// </summary>
    public void onRunsScored()
    {
        _keeper.enabled = false;
        if (currentGameMode == GameModes.NET_PRACTICE)
        {
            resetGameManager();
        }    
        else if (currentGameMode == GameModes.MULTIPLAYER)
        {
            if (isUserBatting)
            {
                upateRunsScored();
            }
            else
            {
                string[] lastBallData = GetComponent<MultiplayerController>().lastBallScoreMsg;
                Debug.Log("messagedata " + lastBallData);
                if (lastBallData != null)
                {
                    int opponentRunsScored = int.Parse(lastBallData[0]);
                    // Enum.Parse with ignoreCase set to true turns the names sent by
                    // upateRunsScored back into values; an unknown name throws, as int.Parse does
                    // for a non-numeric field.
                    PlayerStats.OutType opponentOutType = (PlayerStats.OutType)Enum.Parse(typeof(PlayerStats.OutType), lastBallData[1], true);
                    BallStatus opponentBallStatus = (BallStatus)Enum.Parse(typeof(BallStatus), lastBallData[2], true);

                    _pitchRunning.runsTaken = opponentRunsScored;
                    lastBallOutStatus = opponentOutType;
                    currentBallStatus = opponentBallStatus;

                    upateRunsScored();

                    inningStats[currentInningIndex].runsScored = int.Parse(lastBallData[3]);
                    inningStats[currentInningIndex].ballsPlayed = int.Parse(lastBallData[4]);
                    inningStats[currentInningIndex].wicketsFallen = int.Parse(lastBallData[5]);
                }
                else
                {
                    GetComponent<MultiplayerController>().setMultiplayerState(MultiplayerController.MultiplayerStates.MULTIPLAYER_WAITING_FOR_SCORE);
                }
            }
        }
        else
        {
            upateRunsScored();
        }
    }

    /// <summary>
    /// Books the ball the same way as the parsed-message path, from values already decoded, but
    /// does not copy the sender's totals afterwards.
    /// </summary>
    public void onRunsRecieved(int runs, PlayerStats.OutType outstatus, BallStatus ballstatus)
    {
        _pitchRunning.runsTaken = runs;
        lastBallOutStatus = outstatus;
        currentBallStatus = ballstatus;

        upateRunsScored();


    }

    /// <summary>
    /// Freezes the ball by disabling its three behaviours.
    /// </summary>
    public void stopBall()
    {
        _cricketBall.enabled = false;
        _cricketBall.GetComponent<FieldBall>().enabled = false;
        _cricketBall.GetComponent<FielderThrow>().enabled = false;
    }

    /// <summary>
    /// Every call to this method in this class comes while currentInningIndex is 1, so
    /// isUserBatting here says whether the user batted second.
    /// </summary>
    void onMatchCompleted()
    {
        // The user wins by passing the target when batting second, and by keeping the chase short
        // when batting first; a tie is a win for neither side, as MatchSummary words the result.
        _achievementManager.onMatchCompleted(inningStats[1].runsScored != inningStats[0].runsScored && isUserBatting == (inningStats[1].runsScored > inningStats[0].runsScored));
        if (currentGameMode != GameModes.QUICK_PLAY &&
            currentGameMode != GameModes.MULTIPLAYER)
        {
            // In tournament modes, the runs and balls pair passed first always belongs to the side
            // the flag names as winner: the user's innings when it is true, the opponent's when it
            // is false.
            if (isUserBatting == true)
            {
                if (inningStats[1].runsScored < inningStats[0].runsScored)
                {
                    GetComponent<TournamentManager>().
                        setUserMatchWinner(false,
                                           inningStats[0].runsScored,
                                           inningStats[0].ballsPlayed,
                                           inningStats[1].runsScored,
                                           inningStats[1].ballsPlayed
                                          );
                }
                else {
                    GetComponent<TournamentManager>().
                        setUserMatchWinner(true,
                                           inningStats[1].runsScored,
                                           inningStats[1].ballsPlayed,
                                           inningStats[0].runsScored,
                                           inningStats[0].ballsPlayed
                                          );
                }
            }
            else
            {
                if (inningStats[0].runsScored < inningStats[1].runsScored)
                {
                    GetComponent<TournamentManager>().
                        setUserMatchWinner(false,
                                           inningStats[1].runsScored,
                                           inningStats[1].ballsPlayed,
                                           inningStats[0].runsScored,
                                           inningStats[0].ballsPlayed
                                          );
                }
                else {
                    GetComponent<TournamentManager>().
                        setUserMatchWinner(true,
                                           inningStats[0].runsScored,
                                           inningStats[0].ballsPlayed,
                                           inningStats[1].runsScored,
                                           inningStats[1].ballsPlayed
                                          );

                }
            }
        }
    }
    
    /// <summary>
    /// Runs after each booked ball and picks what follows. The order of checks matters: a won chase
    /// ends the match before the wicket and over checks run, and every ending path returns before
    /// the score bar refresh at the bottom.
    /// </summary>
    public void updateInningStatus()
    {

        resetGameAnimations();
        bool overCompleted = false;

        // With 6 balls an over, a ballsPlayed of 6 or 12 completes an over and 0 does not.
        if (inningStats[currentInningIndex].ballsPlayed % ballsPerOver == 0 && inningStats[currentInningIndex].ballsPlayed > 0)
        {
            overCompleted = true;
        }

        // Wides and no-balls leave ballsPlayed unchanged, so a wide straight after the sixth legal
        // ball would again see a multiple of six; these lines stop the over from ending twice.
        if (isNoBall == true)
        {
            overCompleted = false;
        }

        if (currentBallStatus == BallStatus.BALL_STATUS_WIDE)
        {
            overCompleted = false;
            _cricketBall.setAsWideBall();
        }

        // The chase is checked first: once the second innings passes the first, the match ends
        // even if the same ball was also a wicket or closed the over.
        if (currentInningIndex == 1 && inningStats[1].runsScored > inningStats[0].runsScored)
        {
            GetComponent<UIController>().showMatchCompleted();
            onMatchCompleted();
            _cricketBall.onOverCompleted();
            return;
        }
        if (isWicketBall == true)
        {
            // More than 9 wickets means all out. A first innings that ends this way shows the
            // match-completed screen without calling onMatchCompleted, which runs only for the
            // second innings.
            if (inningStats[currentInningIndex].wicketsFallen > 9)
            {
                GetComponent<UIController>().showMatchCompleted();
                _cricketBall.onOverCompleted();

                if (currentInningIndex == 1)
                {
                    onMatchCompleted();
                }
                return;
            }
            else
            {
                batsman.setBatsmanOut();
                if (overCompleted == true)
                {
                    // Integer division places the ad at the halfway over. With 2 overs the target
                    // is 1, so it shows after 6 balls; with 5 overs it is 2, after the second
                    // over. With 1 over the target is 0, which a completed over never reaches.
                    if (inningStats[currentInningIndex].ballsPlayed / ballsPerOver == totalOvers / 2)
                    {
                        showInterstitialAd();
                    }
                    currentOverRuns = 0;
                    if (inningStats[currentInningIndex].remainingBalls < 1)
                    {
                        if (currentInningIndex == 1)
                        {
                            onMatchCompleted();
                        }
                        _cricketBall.onOverCompleted();
                        GetComponent<UIController>().showMatchCompleted();
                        return;
                    }
                    // When the user bats outside multiplayer, the AI picks its next bowler itself.
                    if (isUserBatting == true && currentGameMode != GameModes.MULTIPLAYER)
                    {
                        GetComponent<UIController>().bowlerselectionObj.GetComponent<BowlerSelection>().selectAiBowler();
                    }
                    resetBallByBallStatus();
                    _cricketBall.onOverCompleted();
                }
                // The wicket notice stays up for three seconds through the BATSMAN_OUT_INFO state
                // in Update.
                resetUpdateTime();
                GetComponent<UIController>().showInfoState(UIController.InfoStates.INFO_STATE_BATSMAN_OUT);
                setGameState(GameState.GAME_STATE_BATSMAN_OUT_INFO);
            }
        }
        else
        {
            // The striker's own total from playersStats feeds the celebration check; with no
            // batsman set (playerId -1) it stays 0.
            int runs = 0;
            int playerId = batsman.getCurrentBatsmanInfo().playerId;
            if (playerId > -1)
            {
                if (isUserBatting == true)
                {
                    runs = playersStats.userTeamStats[batsman.getCurrentBatsmanInfo().playerId].runsScored;
                }
                else
                {
                    runs = playersStats.aiTeamStats[batsman.getCurrentBatsmanInfo().playerId].runsScored;
                }
            }
            // Reaching celbration_runs pauses play for the three-second celebration state, which
            // calls this method again afterwards, so the over-end checks wait until then.
            if (runs >= batsman.getCurrentBatsmanInfo().celbration_runs)
            {
                resetUpdateTime();
                setGameState(GameState.GAME_STATE_BATSMAN_CELEBRATION);
                GetComponent<UIController>().updateInfoState(UIController.InfoStates.INFO_STATE_BATSMAN_CELEBRATION);
                GetComponent<UIController>().showInfoState(UIController.InfoStates.INFO_STATE_BATSMAN_CELEBRATION);
                return;
            }

            if (overCompleted == true)
            {
                currentOverRuns = 0;
                if (inningStats[currentInningIndex].remainingBalls < 1 || inningStats[currentInningIndex].wicketsFallen > 9)
                {
                    if (currentInningIndex == 1)
                    {
                        onMatchCompleted();
                    }
                    _cricketBall.onOverCompleted();
                    GetComponent<UIController>().showMatchCompleted();
                    return;
                }
                else
                {
                    bowler.resetBowler();
                    _cameraController.resetCameraPosition();
                    GetComponent<UIController>().showEndOfTheOver();
                    if (isUserBatting == true && currentGameMode != GameModes.MULTIPLAYER)
                    {
                        GetComponent<UIController>().bowlerselectionObj.GetComponent<BowlerSelection>().selectAiBowler();

                    }
                }
                // The end of an over swaps the strike, on top of any odd-run swap already made for
                // the last ball.
                batsman.changeBatsmanStrike();
            }
            else
            {
                if (inningStats[currentInningIndex].wicketsFallen > 9)
                {
                    if (currentInningIndex == 1)
                    {
                        onMatchCompleted();
                    }
                    _cricketBall.onOverCompleted();
                    GetComponent<UIController>().showMatchCompleted();
                    return;

                }
                // A plain mid-over ball goes straight to the next delivery.
                resetGameManager();
            }
        }
        _scoreBar.updateScoreBar();

    }

    public void resetBallByBallStatus()
    {
        ballByBallStatus.Clear();
    }

    void showAutoPlayInfo()
    {

    }

    public void setGameState(GameState state)
    {
        currentGameState = state;
    }

    public GameState getGameState()
    {
        return currentGameState;
    }

    void resetUpdateTime()
    {
        updateTime = 0.0f;
    }

    /// <summary>
    /// Recomputes remainingBalls from the balls already played, so a resumed match keeps its count:
    /// 2 overs of 6 with 5 balls played leaves 7. Each innings' target is the other innings' runs
    /// plus one, so the first innings' target is 1 until the second innings has runs.
    /// </summary>
    public void startCricketGame()
    {
        inningStats[0].remainingBalls = totalOvers * ballsPerOver - inningStats[0].ballsPlayed;
        inningStats[1].remainingBalls = totalOvers * ballsPerOver - inningStats[1].ballsPlayed;
        inningStats[0].targetScore = inningStats[1].runsScored + 1;
        inningStats[1].targetScore = inningStats[0].runsScored + 1;

        isAnimationPlayed = false;
        isGamePaused = false;
        setSoundVolume(0.1f);
        resetUpdateTime();
        // Outside multiplayer the first ball is prepared at once. For the multiplayer bowling
        // user, resetGameManager would move on to placing the pitch pointer, so IDLE is forced
        // after it while it waits for the batsman. The multiplayer batting user gets no reset
        // here.
        if (currentGameMode != GameModes.MULTIPLAYER)
        {
            resetGameManager();
        }
        else if (isUserBatting == false)
        {
            GetComponent<MultiplayerController>().showNotification(MultiplayerController.NotificationType.NOTIFICATION_1, new string[] { "Waiting For Batsman" });
            GetComponent<MultiplayerController>().setMultiplayerState(MultiplayerController.MultiplayerStates.MULTIPLAYER_WAITING_FOR_BATSMAN);

            resetGameManager ();
            getInstance ().setGameState (GameManager.GameState.GAME_STATE_IDLE);
        }
        // batPositonY is sampled here, at the start of play, rather than in Awake.
        canBallHitWicket = true;
        batPositonY = batPosition.transform.position.y;

        playSounds();
        _scoreBar.showScoreBar();
        _scoreBar.hidePitchText();
    }

    /// <summary>
    /// Both lists are rebuilt from scratch. Multiplayer copies the user's first 11 saved players
    /// and gives the opponent 11 nameless placeholders, each a right-handed all-rounder with skill
    /// 20 and bowling type M. Other modes read each team's XML file, named from its flagFile, and
    /// keep the first 11 nodes; any further nodes are counted but skipped.
    /// </summary>
    public void loadPlayersData()
    {
        userTeamPlayersData = new List<TeamPlayersData>();
        aiTeamPlayersData = new List<TeamPlayersData>();

        if (currentGameMode == GameModes.MULTIPLAYER)
        {
            for (int i = 0; i < 11; i++)
            {
                userTeamPlayersData.Add(_rmsManager.userGameData.multiplayerPlayers[i]);
                TeamPlayersData player;
                player.playerName = "";
				player.priority = "AR";
				player.battingHand = 'R';
				player.bowlingHand = 'R';
				player.battingSkill = 20;
				player.bowlingSkill = 20;
				player.bowlingType = "M";
                aiTeamPlayersData.Add(player);
            }
        }
        else {

            XmlNodeList xmlPlayersData = XmlReader.loadXmlData("data/players_data/" + CricketTeamInfo.getTeamInfo(userTeamId).flagFile);
            XmlNodeList AiPlayersData = XmlReader.loadXmlData("data/players_data/" + CricketTeamInfo.getTeamInfo(opponentTeamId).flagFile);
            int playerCount = 0;
            foreach (XmlNode nodeInfo in xmlPlayersData)
            {
                if (playerCount < 11)
                {
                    TeamPlayersData player;
                    // Each of the attributes name, ba_avg, bo_avg, ba_h, bo_h, bt and pr is
                    // required, since GetNamedItem returns null for a missing one and the line
                    // then throws. The hands keep only their first character, so an empty hand
                    // value also throws.
                    player.playerName = nodeInfo.Attributes.GetNamedItem("name").Value;
                    player.battingSkill = float.Parse(nodeInfo.Attributes.GetNamedItem("ba_avg").Value);
                    player.bowlingSkill = float.Parse(nodeInfo.Attributes.GetNamedItem("bo_avg").Value);
                    player.battingHand = nodeInfo.Attributes.GetNamedItem("ba_h").Value.ToCharArray()[0];
                    player.bowlingHand = nodeInfo.Attributes.GetNamedItem("bo_h").Value.ToCharArray()[0];
                    player.bowlingType = nodeInfo.Attributes.GetNamedItem("bt").Value;
                    player.priority = nodeInfo.Attributes.GetNamedItem("pr").Value;
                    userTeamPlayersData.Add(player);
                }
                playerCount++;
            }

            playerCount = 0;
            foreach (XmlNode nodeInfo in AiPlayersData)
            {
                if (playerCount < 11)
                {
                    TeamPlayersData player;
                    player.playerName = nodeInfo.Attributes.GetNamedItem("name").Value;
                    player.battingSkill = float.Parse(nodeInfo.Attributes.GetNamedItem("ba_avg").Value);
                    player.bowlingSkill = float.Parse(nodeInfo.Attributes.GetNamedItem("bo_avg").Value);
                    player.battingHand = nodeInfo.Attributes.GetNamedItem("ba_h").Value.ToCharArray()[0];
                    player.bowlingHand = nodeInfo.Attributes.GetNamedItem("bo_h").Value.ToCharArray()[0];
                    player.bowlingType = nodeInfo.Attributes.GetNamedItem("bt").Value;
                    player.priority = nodeInfo.Attributes.GetNamedItem("pr").Value;
                    aiTeamPlayersData.Add(player);
                }
                playerCount++;
            }
        }
    }

    public void playSounds()
    {
        _audio.Play();
    }

    void pauseSounds()
    {
        _audio.Stop();
    }

    public List<int> getBallByBallStatus()
    {
        return ballByBallStatus;
    }

    /// <summary>
    /// Full matches load their players outside multiplayer, then set up fielders, bowler and
    /// batsmen. Net practice skips all match setup, forces user batting and starts at once with the
    /// score bar hidden.
    /// </summary>
    public void startNewGame()
    {
        isSixBall = false;
        Time.timeScale = 1.0f;
        _wicketsAnimation.SetInteger("anim_id", 0);
        setGameState(GameState.GAME_STATE_IDLE);
        if (currentGameMode != GameModes.NET_PRACTICE)
        {
            if (currentGameMode != GameModes.MULTIPLAYER)
            {
                loadPlayersData();
            }
            initializeGameConditions();
            batsman.batsmanInfoLabel.text = string.Empty;
        }
        else {
            isUserBatting = true;
            startCricketGame();
            _cricketBall.initiateCricketBall();
            GetComponent<UIController>().showFieldSettings(false);
            _scoreBar.hideScoreBar();
            GetComponent<UIController>().pauseMenuObj.GetComponent<IngamePause>().showPauseBtn();
            bowler.setBowlerAnimation();
            batsman.setAsNetPractice();
        }
        _scoreBar.hidePitchText();
        if (currentGameMode != GameModes.MULTIPLAYER)
        {
            // Random.Range(0, 100) gives 0 to 99, so the full-screen ad shows on about one new
            // game in ten, outside multiplayer.
            if (Random.Range(0, 100) < 10)
            {
                getInstance().GetComponent<AdmobIntegration>().showIntersitialOnly();
            }
        }
    }

    /// <summary>
    /// Returns a match to its very start with the user batting first. A value of -1 in
    /// currentStrikeId, in the two batsman slots and in currentBowlerId means none has been chosen;
    /// the multiplayer waits test a negative bowler id as "no bowler yet".
    /// </summary>
    public void resetCricketGame()
    {
        isUserBatting = true;
        currentInningIndex = 0;
        _cricketBall.initiateCricketBall();
        _cricketBall.onOverCompleted();
        ballByBallStatus.Clear();
        batsman._controls.initializeBattingControls();
        // Both innings are cleared, fours and sixes too, and given the full ball count.
        for (int i = 0; i < 2; i++)
        {
            inningStats[i].ballsPlayed = 0;
            inningStats[i].matchStatus = MatchStatus.MATCH_STATUS_NOT_STARTED;
            inningStats[i].remainingBalls = totalOvers * ballsPerOver;
            inningStats[i].runsScored = 0;
            inningStats[i].targetScore = 0;
            inningStats[i].wicketsFallen = 0;
            inningStats[i].autoplayRuns = 0;
            inningStats[i].autoplayWickets = 0;
            inningStats[i].totalFours = 0;
            inningStats[i].totalSixes = 0;
        }
        batsman.currentPartnershipIndex = 0;
        batsman.currentStrikeId = -1;
        batsman.batsmanInfo[0].playerId = -1;
        batsman.batsmanInfo[1].playerId = -1;
        bowler.currentBowlerId = -1;
        GetComponent<UIController>().batsmanSelectionObj.GetComponent<BatsmanSelection>().isOpenersSelected = false;
        playersStats.resetPlayerStatistics();
        GetComponent<UIController>().batsmanSelectionObj.GetComponent<BatsmanSelection>().currentBattingOrder = 0;
    }

    /// <summary>
    /// Flips the batting side, moves to the second innings and clears the batsmen and batting
    /// order, both here and in the saved match, which is written out at once. The second innings'
    /// remainingBalls is left as it is and recomputed by startCricketGame.
    /// </summary>
    public void changeInnings()
    {
        lastWicketBall = 0;
        isUserBatting = !isUserBatting;
        currentInningIndex = 1;
        _cricketBall.initiateCricketBall();
        ballByBallStatus.Clear();
        GetComponent<UIController>().batsmanSelectionObj.GetComponent<BatsmanSelection>().currentBattingOrder = 0;
        GetComponent<UIController>().batsmanSelectionObj.GetComponent<BatsmanSelection>().isOpenersSelected = false;
        batsman.currentStrikeId = -1;
        batsman.batsmanInfo[0].playerId = -1;
        batsman.batsmanInfo[1].playerId = -1;
        _rmsManager.currentMatchRms.currentBattingOrder = 0;
        batsman.currentPartnershipIndex = 0;
        _rmsManager.saveCurrentMatchRms();
        _wicketsAnimation.SetInteger("anim_id", 0);
        setGameState(GameState.GAME_STATE_IDLE);
    }

    /// <summary>
    /// Restores a match from the saved record or asks for any choice that is missing. With the user
    /// batting, both saved batsman ids must lie between 0 and 10 for startCricketGame to be called
    /// here; if either is negative the selection screen is shown instead.
    /// </summary>
    void initializeGameConditions()
    {
        GetComponent<UIController>().fieldSettings.GetComponent<FieldSettings>().initiateFielderSettings();
        GetComponent<UIController>().fieldSettings.GetComponent<FieldSettings>().updateFielderPositions();
        _fielderManager.iniitiateFielderManager();

        bowler.initializeBowler();

        GetComponent<UIController>().batsmanRunningObj.GetComponent<BatsmanRunning>().initiateBatsmanRunning();
        GetComponent<UIController>().pauseMenuObj.GetComponent<IngamePause>().showPauseBtn();
        batsman.currentPartnershipIndex = _rmsManager.currentMatchRms.currentPartershipOrder;
        GetComponent<UIController>().createBatsmanSelection();
        GetComponent<UIController>().createBowlerSelection();
        if (isUserBatting == true)
        {
            int batsmanOneId = _rmsManager.currentMatchRms.currentBatsmenIds[0];
            int batsmanTwoId = _rmsManager.currentMatchRms.currentBatsmenIds[1];

            bool needsBatsmanSelection = false;

            if (batsmanOneId > -1 && batsmanOneId < 11)
            {
                batsman.setBatsman(batsmanOneId);
            }

            if (batsmanTwoId > -1 && batsmanTwoId < 11)
            {
                batsman.setBatsman(batsmanTwoId);
            }

            if (batsmanOneId < 0 || batsmanTwoId < 0)
            {
                GetComponent<UIController>().showBatsmanSelection();
                needsBatsmanSelection = true;
            }

            // With both ids missing, the openers flag is also cleared, so the selection screen is
            // told that no openers are chosen.
            if (batsmanOneId < 0 && batsmanTwoId < 0)
            {
                GetComponent<UIController>().batsmanSelectionObj.GetComponent<BatsmanSelection>().isOpenersSelected = false;
                GetComponent<UIController>().showBatsmanSelection();
                needsBatsmanSelection = true;
            }

            batsman.currentStrikeId = _rmsManager.currentMatchRms.currentStrikeId;

            if (needsBatsmanSelection == false) {
                getInstance().startCricketGame();
            }

            GetComponent<UIController>().enableBowlingControls(false);
            if (currentGameMode != GameModes.MULTIPLAYER)
            {
                if (_rmsManager.currentMatchRms.currentBowlerId != -1)
                {
                    bowler.setSelectedBowler(_rmsManager.currentMatchRms.currentBowlerId);
                }
                else
                {
                    GetComponent<UIController>().bowlerselectionObj.GetComponent<BowlerSelection>().selectAiBowler();
                }
            }

            // The keeper comes from the fielding side: the last player marked "wk" among the first
            // 11, or index 0 if there is none. The list must hold at least 11 entries.
            int wicketKeeperId = 0;
            for (int i = 0; i < 11; i++)
            {
                if (aiTeamPlayersData[i].priority == "wk")
                {
                    wicketKeeperId = i;
                }
            }
            _keeper.wicketKeeperId = wicketKeeperId;

        }
        else
        {
            // The user who is bowling must pick a bowler at an over boundary, including before the
            // first ball, or when no bowler is saved; otherwise play resumes with the saved
            // bowler.
            if (inningStats[currentInningIndex].ballsPlayed % ballsPerOver == 0 || _rmsManager.currentMatchRms.currentBowlerId < 0)
            {
                GetComponent<UIController>().showBowlerSelection();
            }
            else
            {
                getInstance().startCricketGame();
                getInstance().bowler.setSelectedBowler(_rmsManager.currentMatchRms.currentBowlerId);
            }

            if (currentGameMode != GameModes.MULTIPLAYER)
            {
                int batsmanOneId = _rmsManager.currentMatchRms.currentBatsmenIds[0];
                int batsmanTwoId = _rmsManager.currentMatchRms.currentBatsmenIds[1];

                bool needsBatsmanSelection = false;

                if (batsmanOneId > -1 && batsmanOneId < 11)
                {
                    batsman.setBatsman(batsmanOneId);
                }

                if (batsmanTwoId > -1 && batsmanTwoId < 11)
                {
                    batsman.setBatsman(batsmanTwoId);
                }

                if (batsmanOneId < 0 || batsmanTwoId < 0)
                {
                    needsBatsmanSelection = true;
                }

                if (batsmanOneId < 0 && batsmanTwoId < 0)
                {
                    GetComponent<UIController>().batsmanSelectionObj.GetComponent<BatsmanSelection>().isOpenersSelected = false;
                    needsBatsmanSelection = true;
                }

                batsman.currentStrikeId = _rmsManager.currentMatchRms.currentStrikeId;

                // AI batsmen are chosen automatically rather than through the selection screen.
                if (needsBatsmanSelection == true)
                {
                    GetComponent<UIController>().batsmanSelectionObj.GetComponent<BatsmanSelection>().selectAiBatsman();
                }
            }

            int wicketKeeperId = 0;
            for (int i = 0; i < 11; i++)
            {
                if (userTeamPlayersData[i].priority == "wk")
                {
                    wicketKeeperId = i;
                }
            }
            _keeper.wicketKeeperId = wicketKeeperId;
        }

        _fielderManager.updateFielderPositions();
        _cricketBall.initiateCricketBall ();
        _flipBoards.resumeFlipBoard();
    }

    /// <summary>
    /// Called as the bowler starts, so each delivery begins as a dot ball with no dismissal, and
    /// the checks in the bowling state can only raise it from there.
    /// </summary>
    void resetBallStatus()
    {
        currentBallStatus = BallStatus.BALL_STATUS_DOT;
        lastBallOutStatus = PlayerStats.OutType.OUT_NONE;
    }

    /// <summary>
    /// Returns the animated actors to their start poses without the per-ball flag and state changes
    /// that resetGameManager also makes; updateInningStatus uses it to clear a finished ball before
    /// the next screen.
    /// </summary>
    void resetGameAnimations()
    {
        _wicketsAnimation.SetInteger("AnimId", 0);
        _cricketBall.resetBall();
        _cricketBall.GetComponent<FieldBall>().resetFieldBall();
        batsman.resetBatsman();
        bowler.resetBowler();
        _umpire.resetUmpire();
        _cameraController.resetCameraPosition();
        _fielderManager.resetFielderManager();
        _pitchRunning.resetBatsmanRunning();
        _keeper.resetKeeper();
    }

    /// <summary>
    /// Prepares the next delivery: per-ball flags, game state and every actor. The no-ball to
    /// free-hit handover has to read isNoBall before it is cleared.
    /// </summary>
    public void resetGameManager()
    {
        _addOnManager.hideAddOn();
        ballReachTimeToBatsman = float.MaxValue ;
        isWicketBall = false;
		isAnimationPlayed = false;
        soundValue = 0.1f;
        canBallHitWicket = true;
        if (isNoBall == true)
        {
            isFreeHit = true;
        }
        else
        {
            isFreeHit = false;
        }
        isNoBall = false;
        // In multiplayer the batting user idles while the controller waits for a bowler or the
        // bowling values, and the bowling user goes straight to placing the pitch pointer. The
        // opponent's picture and name are filled in only when not already set.
        if (currentGameMode == GameModes.MULTIPLAYER)
        {
            if (isUserBatting == true)
            {
                setGameState(GameState.GAME_STATE_IDLE);
                if (bowler.currentBowlerId < 0)
                {
                    GetComponent<MultiplayerController>().setMultiplayerState(MultiplayerController.MultiplayerStates.MULTIPLAYER_WAITING_FOR_BOWLER);
                    //Multiplayer  waiting for selecting bowler

                }
                else
                {
                    GetComponent<MultiplayerController>().setMultiplayerState(MultiplayerController.MultiplayerStates.MULTIPLAYER_WAITING_FOR_BOWLING_PARAMS);
                    //Multiplayer waiting for bowling params
                }
            }
            else
            {
                setGameState(GameState.GAME_STATE_SELECT_PITCHPOINTER);
                //Multiplayer ai is batting so dont wwait for bowling parameters
            }
            if (GetComponent<MultiplayerController>().gameViewProfilePic.sprite == null)
            {
                UiImageLoader.updateUiImageGraphic("opponent", GetComponent<MultiplayerController>().gameViewProfilePic, 0);
            }
            if (GetComponent<MultiplayerController>().gameViewOpponentName.text != opponentSocialName)
                GetComponent<MultiplayerController>().gameViewOpponentName.text = opponentSocialName;
            GetComponent<UIController>().multiplayerGameviewOpponentInfo.SetActive(true);
        }
        else {
            setGameState(GameState.GAME_STATE_SELECT_PITCHPOINTER);

        }
        resetUpdateTime();
        _wicketsAnimation.SetInteger("AnimId", 0);
        _cricketBall.resetBall();
        _cricketBall.GetComponent<FieldBall>().resetFieldBall();
        batsman.resetBatsman();
        bowler.resetBowler();
        _umpire.resetUmpire();
        batsman._controls.reset();
        _admob.hideBannerAd();
        _cameraController.resetCameraPosition();
        _fielderManager.resetFielderManager();
        _pitchRunning.resetBatsmanRunning();
        batsman._controls.showBattingControls(true);
        if (currentGameMode != GameModes.NET_PRACTICE)
        {
            GetComponent<UIController>().showFieldSettings(true);
            _scoreBar.gameObject.SetActive(true);
        }
        GetComponent<UIController>().batsmanTimingObj.SetActive(true);
        GetComponent<UIController>().batsmanTimingObj.GetComponent<BatsmanTiming>().resetBatsmanTiming();
        GetComponent<UIController>().bowlingControls.GetComponent<BowlingCotrols>().resetBowlingControls();
        _keeper.resetKeeper();


        // Add-ons appear only when the pause menu is in its plain PAUSE_BTN state. SHOW_ADD_ONS
        // then replaces whatever state was set above, and Update moves on once hideAddOn returns
        // false.
        if (_addOnManager.checkForAddOns() == true)
        {
            if (GetComponent<UIController>().pauseMenuObj.GetComponent<IngamePause>().currentPauseState == IngamePause.IngamePauseState.PAUSE_BTN)
            {
                _addOnManager.showAddon();
                setGameState(GameState.GAME_STATE_SHOW_ADD_ONS);
            }
        }
        _ballSequenceParams.isScoreRecieved = false;
        GetComponent<UIController>().pauseMenuObj.GetComponent<IngamePause>().showPauseBtn();
    }

    public void loadCurrentMatchRMS()
    {
        userTeamId = _rmsManager.currentMatchRms.userSelectedTeam;
        opponentTeamId = _rmsManager.currentMatchRms.opponentTeam;
        // The saved match's inningStats array is adopted by reference, so from here on this field
        // and the saved record share the same TeamStatus array.
        inningStats = _rmsManager.currentMatchRms.inningStats;
        currentInningIndex = _rmsManager.currentMatchRms.currentInningIndex;
        playersStats = _rmsManager.currentMatchRms.playerStatistics;
        totalOvers = _rmsManager.currentMatchRms.userSelectedOvers;
        isUserBatting = _rmsManager.currentMatchRms.isUserBatting;
    }

    public void setGameMode(GameModes mode)
    {
        currentGameMode = mode;
    }

    public GameModes getGameMode()
    {
        return currentGameMode;
    }

    public static GameManager getInstance()
    {
        return _mInstance;
    }

    /// <summary>
    /// Stops Update completely, timer and volume easing included, whereas onPause only idles the
    /// state.
    /// </summary>
    public void pauseGameManager(bool paused)
    {
        Debug.Log("paused = "+paused);
        isGamePaused = paused;
    }

    public void hideBannerAd()
    {
        _admob.hideBannerAd();
    }

    public void showBannerAd()
    {
        _admob.showBannerAd();
    }

    public void showInterstitialAd()
    {
        _admob.showInterstitial();
    }

    public void showRewardVideoAds(VideoAds.VideoAdsDelegate invokeMethod)
    {
        _videoAds.showRewardVideoAd(invokeMethod);
    }
    /// <summary>
    /// Tries the static video-ad call first and falls back to _videoAds only when that call returns
    /// false.
    /// </summary>
    public void showVideoAds()
    {
        if (ZedoIntegration.showVideoAd() == false)
        {
            _videoAds.showVideoAds();
        }
    }

    public void showZedoAds()
    {
        ZedoIntegration.showVideoAd();
    }

    /// <summary>
    /// Sets only the target volume; the AudioSource reaches it gradually through the easing in
    /// Update.
    /// </summary>
    public void setSoundVolume(float volume)
    {
        soundValue = volume;
    }

    public void onTapInfo()
    {

    }
}

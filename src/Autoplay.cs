/*
 * Simulates the rest of the current innings, or only the next 30 balls, ball by ball in one pass,
 * then replays the run total as a growing line graph. The menu methods lead from the choice of
 * mode through confirmation to autoplayYes, which runs onAutoplayStart. That method loops
 * updateAutoplay until onSavingCompleted sets isSavingDone, writing each ball into GameManager's
 * innings stats, player stats and partnerships and appending the running totals to runsList and
 * wicketsList. Update then draws one more recorded point every tenth of a second until the lists
 * run out, after which onTapToContinue hands play back to GameManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Autoplay : MonoBehaviour {

    private bool autoplay_overs_5; // false - innings :: true - 5(actual)

    public Text battingTeamName, bowlingTeamName, teamScoreLabel, overLabel, vsLabel;
    public Image userTeamFlag;

    /// <summary>
    /// Balls simulated in the current run. It is reset in onAutoplayStart and compared with 30 in
    /// the overs mode.
    /// </summary>
    int ballsCompleted = 0;

    public GameObject tapToContinueObj, autoplayConfirmationObj, autoplayBtnsObj, autoplayUpdateObj, autoplayGraphObj, mainBg;

    /// <summary>
    /// Seconds since the graph last gained a point. Update draws the next point once this passes
    /// 0.1.
    /// </summary>
    float updateTime = 0.0f;

    /// <summary>
    /// Running innings runs and wickets after each simulated ball, so index 0 holds the totals
    /// after the first ball autoplay simulated.
    /// </summary>
    List<int> runsList, wicketsList;

    /// <summary>
    /// Stop flag for the simulation loop in onAutoplayStart, raised by onSavingCompleted.
    /// </summary>
    bool isSavingDone = false;

    public SpriteRenderer graph_x_obj, graph_y_obj;
    public LineRenderer _graphLine;
    public Transform x_values, y_values;

    /// <summary>
    /// graphOrigin is the world-space left end of the x-axis sprite. graphStartPosition is the
    /// point on that axis for the balls already played, where the line begins.
    /// </summary>
    private Vector2 graphOrigin, graphStartPosition;

    /// <summary>
    /// Index of the next recorded ball to draw; the line shows points 0 to currentPoint.
    /// </summary>
    int currentPoint = 0;

    #region AutoPlayMenu

    /// <summary>
    /// Shows the mode choice and disables the component, so no graph update runs behind the menu.
    /// </summary>
    public void showAutoplayBtns(){
        this.enabled = false;
        mainBg.SetActive(true);
        this.gameObject.SetActive(true);
        autoplayConfirmationObj.SetActive(false);
        autoplayUpdateObj.SetActive(false);
        autoplayBtnsObj.SetActive(true);

        GameManager.getInstance().GetComponent<UIController>().pauseMenuObj.GetComponent<IngamePause>().setIngamePauseState(IngamePause.IngamePauseState.PAUSE_AUTOPLAY_MENU);
    }

    /// <summary>
    /// Both mode buttons only set the stop rule for the simulation.
    /// </summary>
    public void onOversBtn(){
        autoplay_overs_5 = true;
        showConfirmation();
    }

    public void onInningsBtn(){
        autoplay_overs_5 = false;
        showConfirmation();
    }

    #endregion

    #region AutoPlayConfirmation

    private void showConfirmation(){
        autoplayConfirmationObj.SetActive(true);
        autoplayUpdateObj.SetActive(false);
        autoplayBtnsObj.SetActive(false);

        GameManager.getInstance().GetComponent<UIController>().pauseMenuObj.GetComponent<IngamePause>().setIngamePauseState(IngamePause.IngamePauseState.PAUSE_AUTOPLAY_CONFIRMATION);
    }

    /// <summary>
    /// The simulation runs to completion inside onAutoplayStart before the panels switch, so the
    /// innings stats already hold the final totals when the graph starts playing back.
    /// </summary>
    public void autoplayYes(){
        GameManager.getInstance().GetComponent<UIController>().pauseMenuObj.GetComponent<IngamePause>().setIngamePauseState(IngamePause.IngamePauseState.PAUSE_AUTOPLAY_UPDATE);
        GameManager.getInstance()._cameraController.resetCameraPosition();

        onAutoplayStart();
        autoplayConfirmationObj.SetActive(false);
        autoplayUpdateObj.SetActive(true);
        autoplayGraphObj.SetActive(true);
        autoplayBtnsObj.SetActive(false);
        
        this.enabled = true;
        mainBg.SetActive(false);

        // Hides the in-game controls, score bar and running views so only the autoplay panel shows
        // while the graph plays.
        GameManager.getInstance().GetComponent<UIController>().battingControls.SetActive(false);
        GameManager.getInstance().GetComponent<UIController>().bowlingControls.SetActive(false);
        GameManager.getInstance()._scoreBar.hideScoreBar();
        GameManager.getInstance().GetComponent<UIController>().showFieldSettings(false);
        GameManager.getInstance().GetComponent<UIController>().batsmanTimingObj.SetActive(false);

        GameManager.getInstance().GetComponent<UIController>().batsmanRunningObj.GetComponent<BatsmanRunning>().batsmanAnimation_fv.SetActive(false);
        GameManager.getInstance().GetComponent<UIController>().batsmanRunningObj.GetComponent<BatsmanRunning>().runnerAnimation_fv.SetActive(false);
        GameManager.getInstance().GetComponent<UIController>().batsmanRunningObj.SetActive(false);
        GameManager.getInstance().GetComponent<UIController>().pauseMenuObj.SetActive(false);
        GameManager.getInstance()._scoreBar.pitchText.gameObject.SetActive(false);

        // Clears any line left from an earlier autoplay; updateAutoplayGraph rebuilds it point by
        // point.
        _graphLine.positionCount = 0;
    }

    public void autoplayNo(){
        showAutoplayBtns();
    }

    /// <summary>
    /// Returns to the pause menu without simulating anything.
    /// </summary>
    public void onCancelBtn(){
        GameManager.getInstance().GetComponent<UIController>().showIngamePauseMenu();
        this.gameObject.SetActive(false);
    }

    #endregion

    #region AutoPlayUpdate
    /// <summary>
    /// Computes the axis origin once at startup; onAutoplayStart recomputes it each time autoplay
    /// begins.
    /// </summary>
    void Start(){
        graphOrigin = new Vector2(graph_x_obj.transform.position.x - graph_x_obj.bounds.size.x * 0.5f, graph_x_obj.transform.position.y);
    }

    /// <summary>
    /// Runs only while the component is enabled: autoplayYes and onAutoplayStart turn it on and
    /// onAutoplayCompleted turns it off. At 0.1 s per point, 60 simulated balls take about six
    /// seconds to draw.
    /// </summary>
    void Update(){
        if(updateTime > 0.1f) {
            updateAutoplayGraph();
            updateTime = 0;
        }
        updateTime += Time.deltaTime;
    }

    private void updateAutoplayGraph(){

        // Rebuilds the whole line on each tick, from point 0 up to and including currentPoint.
        int points = currentPoint + 1;

        Vector3[] positions = new Vector3[points];

        GameManager.TeamStatus currentStatus = GameManager.getInstance().inningStats[GameManager.getInstance().currentInningIndex];

        // The top of the y-axis is a projected total: runs so far plus the remaining balls at the
        // current rate. For example, 150 runs off 90 balls at 6 balls per over is 10 runs per
        // over, and 30 remaining balls add 50, so the top is 200. After a full innings no balls
        // remain, and the top equals the final score.
        int maxScore = currentStatus.runsScored;
        float average = (float) maxScore / currentStatus.ballsPlayed * GameManager.getInstance().ballsPerOver;
        maxScore += (int) (currentStatus.remainingBalls * average / GameManager.getInstance().ballsPerOver);

        // With no runs there is nothing to scale by, so the playback ends at once.
        if(maxScore < 1){
            onAutoplayCompleted();
            return;
        }

        int maxBalls = GameManager.getInstance().totalOvers * GameManager.getInstance().ballsPerOver;

        for(int i = 0; i < points; i++){
            int run = runsList[i];
            float yPos = ((float) run / maxScore) * graph_y_obj.bounds.size.y;
            float xPos = graph_x_obj.bounds.size.x / maxBalls * i;

            positions[i] = new Vector3(graphStartPosition.x + xPos, graphStartPosition.y + yPos, -5);
        }

        _graphLine.positionCount = points;
        _graphLine.SetPositions(positions);

        teamScoreLabel.text = runsList[currentPoint] + "/" + wicketsList[currentPoint];

        // Point 0 is the first simulated ball, which followed the balls played before autoplay.
        int ballsPlayed = currentStatus.ballsPlayed - runsList.Count + currentPoint + 1;
        // Example with 6 balls per over: the stats show 120 balls after the run, runsList holds 60
        // entries and currentPoint is 0. That makes 61 balls played, so the label reads 10.1.
        int overs = ballsPlayed / GameManager.getInstance().ballsPerOver;
        int balls = ballsPlayed % GameManager.getInstance().ballsPerOver;

        overLabel.text = overs + "." + balls;

        currentPoint++;

        // Once every recorded point is drawn, the final score shows and the component stops.
        if(currentPoint >= runsList.Count){
            onAutoplayCompleted();
        }
    }

    /// <summary>
    /// Simulates one ball and writes its result into the innings stats, player stats, partnerships
    /// and the recorded lists.
    /// </summary>
    private void updateAutoplay(){

        //Batted
        float guessFactor = (1.0f - GameManager.getInstance().batsman.getCurrentBatsmanInfo().guessFactor);
        float randomFactor = Random.Range(0.0F, guessFactor);
        int currentInning = GameManager.getInstance().currentInningIndex;

        int runsScored = 0;

        if (randomFactor > guessFactor * 0.9F){
            runsScored = 6;
        }
        else if (randomFactor > guessFactor * 0.75F){
            runsScored = 4;
        }
        else if (randomFactor > guessFactor * 0.6F){
            runsScored = 3;
        }
        else if (randomFactor > guessFactor * 0.45F){
            runsScored = 2;
        }
        else if (randomFactor > guessFactor * 0.20F){
            runsScored = 1;
        }
        else{
            runsScored = 0;
        }

        PlayerStats _playerStats = GameManager.getInstance().playersStats;
        Batsman _batsman = GameManager.getInstance().batsman;

        //Wicket taken or not
        if (randomFactor < 0.05F){
            runsScored = 0;
            _playerStats.updateBatsmanStatus(_batsman.batsmanInfo[_batsman.currentStrikeId].playerId, PlayerStats.BattingStatus.OUT);
            _playerStats.updateBatsmanOutType(_batsman.batsmanInfo[_batsman.currentStrikeId].playerId, PlayerStats.OutType.OUT_BOWLED);
            _playerStats.updateBatsmanBowledBy(_batsman.batsmanInfo[_batsman.currentStrikeId].playerId, GameManager.getInstance().bowler.currentBowlerId);
            _playerStats.updateBatsmanBallsPlayed(_batsman.batsmanInfo[_batsman.currentStrikeId].playerId, 1);

            _playerStats.updateBowlerWicketsTaken(GameManager.getInstance().bowler.currentBowlerId);
            _playerStats.updateBowlerBalls(GameManager.getInstance().bowler.currentBowlerId, 1);

            GameManager.getInstance().inningStats[currentInning].wicketsFallen++;
            _batsman.setBatsmanOut();

            // A new batsman is picked only while fewer than 10 wickets have fallen; at 10 the
            // innings ends below.
            if(GameManager.getInstance().inningStats[currentInning].wicketsFallen < 10){
                GameManager.getInstance().GetComponent<UIController>().batsmanSelectionObj.GetComponent<BatsmanSelection>().selectBatsmanFromAutoplay();
            }

        }
        else{
            _playerStats.updateBatsmanRuns(_batsman.getCurrentBatsmanInfo().playerId, runsScored);
            _playerStats.updateBatsmanBallsPlayed(_batsman.batsmanInfo[_batsman.currentStrikeId].playerId, 1);

            _playerStats.updateBowlerBalls(GameManager.getInstance().bowler.currentBowlerId, 1);
            _playerStats.updateBowlerRunsGiven(GameManager.getInstance().bowler.currentBowlerId, runsScored);
        }

        // These innings totals feed runsList, the end checks and the graph's projected top.
        GameManager.getInstance().inningStats[currentInning].runsScored += runsScored;
        GameManager.getInstance().inningStats[currentInning].ballsPlayed++;
        GameManager.getInstance().inningStats[currentInning].remainingBalls--;

        RmsManager rmsManager = GameManager.getInstance()._rmsManager;

        // Adds the ball's runs to the current partnership of the batting side. It credits
        // batsman_1 when the striker's id matches it and batsman_2 otherwise, and is skipped when
        // no partnership array exists or the index has reached 10.
        if(GameManager.getInstance().isUserBatting){
            if (rmsManager.currentMatchRms.userTeamPartnership != null && _batsman.currentPartnershipIndex < 10) {
                rmsManager.currentMatchRms.userTeamPartnership[_batsman.currentPartnershipIndex].totalRuns += runsScored;
                if(rmsManager.currentMatchRms.userTeamPartnership[_batsman.currentPartnershipIndex].batsman_1 == _batsman.batsmanInfo[_batsman.currentStrikeId].playerId)
                    rmsManager.currentMatchRms.userTeamPartnership[_batsman.currentPartnershipIndex].batsman_1_runs += runsScored;
                else
                    rmsManager.currentMatchRms.userTeamPartnership[_batsman.currentPartnershipIndex].batsman_2_runs += runsScored;
            }
        } 
        else {
            if (rmsManager.currentMatchRms.aiTeamPartnership != null && _batsman.currentPartnershipIndex < 10) {
                rmsManager.currentMatchRms.aiTeamPartnership[_batsman.currentPartnershipIndex].totalRuns += runsScored;
                if(rmsManager.currentMatchRms.aiTeamPartnership[_batsman.currentPartnershipIndex].batsman_1 == _batsman.batsmanInfo[_batsman.currentStrikeId].playerId)
                    rmsManager.currentMatchRms.aiTeamPartnership[_batsman.currentPartnershipIndex].batsman_1_runs += runsScored;
                else
                    rmsManager.currentMatchRms.aiTeamPartnership[_batsman.currentPartnershipIndex].batsman_2_runs += runsScored;
            }
        }

        int ballsPlayed = GameManager.getInstance().inningStats[currentInning].ballsPlayed;

        // At the end of each over a new AI bowler is chosen and the batsmen swap strike; with 6
        // balls per over this happens after balls 6, 12, 18 and so on.
        if (ballsPlayed > 0 && ballsPlayed % GameManager.getInstance().ballsPerOver == 0){
            GameManager.getInstance().GetComponent<UIController>().bowlerselectionObj.GetComponent<BowlerSelection>().selectAiBowler();
            _batsman.changeBatsmanStrike();
        }

        //Update Score
        teamScoreLabel.text = GameManager.getInstance().inningStats[currentInning].runsScored + "/" + GameManager.getInstance().inningStats[currentInning].wicketsFallen;

        int overs = ballsPlayed / GameManager.getInstance().ballsPerOver;
        int balls = ballsPlayed % GameManager.getInstance().ballsPerOver;

        overLabel.text = overs + "." + balls;

        // Records the totals after this ball so the graph can replay them in order.
        runsList.Add(GameManager.getInstance().inningStats[currentInning].runsScored);
        wicketsList.Add(GameManager.getInstance().inningStats[currentInning].wicketsFallen);
        ballsCompleted++;

        // In the overs mode the run stops after 30 simulated balls, unless the innings ends first.
        if(autoplay_overs_5 && ballsCompleted >= 30){
            onSavingCompleted();
        }

        Debug.Log("wickets  = " + GameManager.getInstance().inningStats[currentInning].wicketsFallen);

        // The innings ends when no balls remain, 10 wickets have fallen or the chase has passed the
        // first innings' total, whichever comes first.
        if( GameManager.getInstance().inningStats[currentInning].remainingBalls < 1 || GameManager.getInstance().inningStats[currentInning].wicketsFallen > 9 || (currentInning == 1 && GameManager.getInstance().inningStats[1].runsScored > GameManager.getInstance().inningStats[0].runsScored) ){
            onSavingCompleted();
        }
    }

    /// <summary>
    /// Resets playback state and simulates until the stop flag is raised. It then adds the runs and
    /// wickets gained to the innings' autoplay totals and lays out the axis labels.
    /// </summary>
    public void onAutoplayStart(){
        if(GameManager.getInstance().isUserBatting){
            battingTeamName.text = CricketTeamInfo.getTeamInfo(GameManager.getInstance().userTeamId).displayName;
            bowlingTeamName.text = CricketTeamInfo.getTeamInfo(GameManager.getInstance().opponentTeamId).displayName;
        }
        else {
            battingTeamName.text = CricketTeamInfo.getTeamInfo(GameManager.getInstance().opponentTeamId).displayName;
            bowlingTeamName.text = CricketTeamInfo.getTeamInfo(GameManager.getInstance().userTeamId).displayName;
        }

        // The flag shown is the user's team, whichever side bats.
        UiImageLoader.updateUiImageGraphic(CricketTeamInfo.getTeamInfo(GameManager.getInstance().userTeamId).flagFile, userTeamFlag, 0);

        vsLabel.text = battingTeamName.text + "   vs   " + bowlingTeamName.text;

        tapToContinueObj.SetActive(false);
        ballsCompleted = 0;
        currentPoint = 0;
        runsList = new List<int>();
        wicketsList = new List<int>();
        isSavingDone = false;

        graphOrigin = new Vector2(graph_x_obj.transform.position.x - graph_x_obj.bounds.size.x * 0.5f, graph_x_obj.transform.position.y);

        //Text labels creation
        int sectors = x_values.childCount;
        // Balls between x-axis labels, spread over the full innings. 20 overs of 6 balls with 7
        // labels gives 120 / 6 = 20 balls per step, so the labels read 0.0, 3.2, 6.4, 10.0 and so
        // on. Integer division drops any remainder.
        int ballsPerLabel = (GameManager.getInstance().totalOvers * GameManager.getInstance().ballsPerOver) / (sectors - 1);

        int startBall = GameManager.getInstance().inningStats[GameManager.getInstance().currentInningIndex].ballsPlayed;
        // The line starts at the x position of the balls already played: 60 of 120 balls on a
        // 6-unit axis is 3 units right of graphOrigin.
        graphStartPosition = new Vector2(graphOrigin.x + (graph_x_obj.bounds.size.x / (GameManager.getInstance().totalOvers * GameManager.getInstance().ballsPerOver) * startBall), graphOrigin.y);

        int startingRun = GameManager.getInstance().inningStats[GameManager.getInstance().currentInningIndex].runsScored;
        int startingWicketsFallen = GameManager.getInstance().inningStats[GameManager.getInstance().currentInningIndex].wicketsFallen;

        // The whole simulation runs synchronously in this call. Because this is a do-while loop,
        // at least one ball is simulated even if the stop conditions already hold.
        do{
            updateAutoplay();
        }while(!isSavingDone);

        GameManager.TeamStatus currentStatus = GameManager.getInstance().inningStats[GameManager.getInstance().currentInningIndex];
        // Only the difference from the values captured before the loop is added, so repeated
        // autoplays in one innings accumulate.
        GameManager.getInstance().inningStats[GameManager.getInstance().currentInningIndex].autoplayRuns += currentStatus.runsScored - startingRun;
        GameManager.getInstance().inningStats[GameManager.getInstance().currentInningIndex].autoplayWickets += currentStatus.wicketsFallen - startingWicketsFallen;

        // Same projection as in updateAutoplayGraph, so the y labels match the line's scale.
        int maxScore = currentStatus.runsScored;
        float average = (float) maxScore / currentStatus.ballsPlayed * GameManager.getInstance().ballsPerOver;
        maxScore += (int) (currentStatus.remainingBalls * average / GameManager.getInstance().ballsPerOver);


        // Labels are placed in world space and converted to screen positions for the UI Text.
        // y_values needs at least as many children as x_values, since the same counter indexes
        // both. A y label is maxScore split into equal integer steps: 200 with 7 labels gives 33
        // per step, reading 0, 33, 66 up to 198.
        for(int i = 0; i < sectors; i ++){
            Vector2 pos = new Vector2(graphOrigin.x + (graph_x_obj.bounds.size.x / (sectors - 1) * i), graphOrigin.y - 0.1f);
            x_values.GetChild(i).position = Camera.main.WorldToScreenPoint(pos);
            int ballsUpdated = ballsPerLabel * i;

            int overs = ballsUpdated / GameManager.getInstance().ballsPerOver;
            int balls = ballsUpdated % GameManager.getInstance().ballsPerOver;

            x_values.GetChild(i).GetComponent<Text>().text = overs + "." + balls;

            pos.x = graphOrigin.x - 0.2f;
            pos.y = graphOrigin.y + (graph_y_obj.bounds.size.y / (sectors - 1) * i);
            y_values.GetChild(i).position = Camera.main.WorldToScreenPoint(pos);
            y_values.GetChild(i).GetComponent<Text>().text = string.Empty + (maxScore / (sectors - 1) * i);
        }

        this.enabled = true;
    }

    /// <summary>
    /// Only raises the flag; the loop in onAutoplayStart checks it after each ball.
    /// </summary>
    private void onSavingCompleted(){
        isSavingDone = true;
    }

    /// <summary>
    /// Takes the final score and overs from the innings stats rather than the recorded lists, so
    /// the labels match the totals even when playback ends early on a zero projection.
    /// </summary>
    private void onAutoplayCompleted(){
        //Update Score
        teamScoreLabel.text = GameManager.getInstance().inningStats[GameManager.getInstance().currentInningIndex].runsScored + "/" + GameManager.getInstance().inningStats[GameManager.getInstance().currentInningIndex].wicketsFallen;

        int ballsPlayed = GameManager.getInstance().inningStats[GameManager.getInstance().currentInningIndex].ballsPlayed;
        int overs = ballsPlayed / GameManager.getInstance().ballsPerOver;
        int balls = ballsPlayed % GameManager.getInstance().ballsPerOver;

        overLabel.text = overs + "." + balls;
        this.tapToContinueObj.SetActive(true);
        this.enabled = false;

        // Range with integer bounds returns 0 to 99, so values below 30 show an interstitial about
        // 30% of the time.
        if(UnityEngine.Random.Range(0, 100) < 30) {
            GameManager.getInstance().GetComponent<AdmobIntegration>().showIntersitialOnly();
        }

    }

    /// <summary>
    /// The innings status is updated from the simulated totals before GameManager resumes play.
    /// </summary>
    public void onTapToContinue(){
        GameManager.getInstance().GetComponent<UIController>().pauseMenuObj.GetComponent<IngamePause>().setIngamePauseState(IngamePause.IngamePauseState.PAUSE_AUTOPLAY_UPDATE_COMPLETED);
        this.gameObject.SetActive(false);
        GameManager.getInstance().updateInningStatus();
        GameManager.getInstance().resumeFromAutoPlay();
        autoplayGraphObj.SetActive(false);

    }

    #endregion
}

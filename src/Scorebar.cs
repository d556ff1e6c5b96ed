/*
 * Drives the score bar from GameManager's current innings stats: the batting team's short name
 * with runs and wickets, overs built from balls, and two info labels whose content is picked at
 * random on each refresh. updateScoreBar offers 3 and 2 variants for those labels in the first
 * innings, and 4 and 4 in the second, where chase figures apply. Late in a close chase it also
 * writes the runs needed onto a text on the pitch. updateScoreBar1 is a separate refresh with its
 * own random picks, and showScoreBar refreshes before activating so the bar appears with current
 * text.
 */
using UnityEngine;

using System.Collections.Generic;

using UnityEngine.UI;

public class Scorebar : MonoBehaviour
{

    public Text battingTeamScoreLable;
    public Text oversLable;
    public Text infoLable_1;
    public Text infoLable_2;
    /// <summary>
    /// 3D text placed on the pitch, used only for the closing stage of a chase.
    /// </summary>
    public TextMesh pitchText;


    public void updateScoreBar()
    {

        // Index 1 is the second innings; every chase-only branch below tests for it.
        int inningIndex = GameManager.getInstance().currentInningIndex;
        GameManager.TeamStatus inningStatus = GameManager.getInstance().inningStats[inningIndex];

        // The batting team is the user's when isUserBatting is set, otherwise the opponent's; 145
        // runs for 3 wickets prints as the short name followed by "145/3".
        battingTeamScoreLable.text = CricketTeamInfo.getTeamInfo(GameManager.getInstance().isUserBatting ? GameManager.getInstance().userTeamId : GameManager.getInstance().opponentTeamId).shortName + " " + inningStatus.runsScored + "/" + inningStatus.wicketsFallen;
        // Integer division turns balls into overs: 47 balls gives 47 / 6 = 7 and 47 % 6 = 5, so
        // "Ovrs 7.5/" followed by totalOvers.
        oversLable.text = "Ovrs " + inningStatus.ballsPlayed / 6 + "." + inningStatus.ballsPlayed % 6 + "/" + GameManager.getInstance().totalOvers;


        // Random.Range with int bounds excludes the upper bound, so in the first innings label 1
        // picks from cases 0 to 2 and label 2 from cases 0 and 1; the second innings opens all
        // four cases for both.
        int infoCases1 = 3;
        int infoCases2 = 2;

        if (GameManager.getInstance().currentInningIndex == 1)
        {
            infoCases1 = 4;
            infoCases2 = 4;
        }              

        bool isUserBatting = GameManager.getInstance().isUserBatting;

        // Case 0 lists the batting pair, 1 the bowler against the batsman, 2 this over's balls,
        // and 3 the chase equation.
        int switchCase_1 = Random.Range(0, infoCases1);

        string infoText1 = string.Empty;

        switch (switchCase_1)
        {

            case 0:

                    int firstBatsmanId = GameManager.getInstance().batsman.batsmanInfo[0].playerId;
                    int secondBatsmanId = GameManager.getInstance().batsman.batsmanInfo[1].playerId;
                    int strikeId = GameManager.getInstance().batsman.currentStrikeId;
                    
                    // Both slots must hold a player (-1 marks an empty slot); otherwise label 1 is
                    // left empty for this refresh.
                    if (firstBatsmanId > -1 && secondBatsmanId > -1)
                    {
                        if (isUserBatting)
                        {
                            // The star marks the batsman on strike: strikeId 0 stars slot 0 and
                            // any other value stars slot 1, giving text such as "A * 34   B  12".
                            if (strikeId == 0)
                            {
                                infoText1 += GameManager.getInstance().userTeamPlayersData[firstBatsmanId].playerName + " * " + GameManager.getInstance().playersStats.userTeamStats[firstBatsmanId].runsScored + "   ";
                                infoText1 += GameManager.getInstance().userTeamPlayersData[secondBatsmanId].playerName + "  " + GameManager.getInstance().playersStats.userTeamStats[secondBatsmanId].runsScored;
                            }
                            else
                            {
                                infoText1 += GameManager.getInstance().userTeamPlayersData[firstBatsmanId].playerName + "  " + GameManager.getInstance().playersStats.userTeamStats[firstBatsmanId].runsScored + "   ";
                                infoText1 += GameManager.getInstance().userTeamPlayersData[secondBatsmanId].playerName + " * " + GameManager.getInstance().playersStats.userTeamStats[secondBatsmanId].runsScored;
                            }
                        }
                        else
                        {
                            if (strikeId == 0)
                            {
                                infoText1 += GameManager.getInstance().aiTeamPlayersData[firstBatsmanId].playerName + " * " + GameManager.getInstance().playersStats.aiTeamStats[firstBatsmanId].runsScored + "   ";
                                infoText1 += GameManager.getInstance().aiTeamPlayersData[secondBatsmanId].playerName + "  " + GameManager.getInstance().playersStats.aiTeamStats[secondBatsmanId].runsScored;
                            }
                            else
                            {
                                infoText1 += GameManager.getInstance().aiTeamPlayersData[firstBatsmanId].playerName + "  " + GameManager.getInstance().playersStats.aiTeamStats[firstBatsmanId].runsScored + "   ";
                                infoText1 += GameManager.getInstance().aiTeamPlayersData[secondBatsmanId].playerName + " * " + GameManager.getInstance().playersStats.aiTeamStats[secondBatsmanId].runsScored;
                            }
                        }                  
                    }

                    break;

            case 1:

                    int bowlerId = GameManager.getInstance().bowler.currentBowlerId;
                    int batsmanId_1 = GameManager.getInstance().batsman.getCurrentBatsmanInfo().playerId;
                    
                    // A playerId of -1 marks an empty slot, for the batsman as for the bowler. The
                    // bowler comes from the fielding side, the opposite team's data.
                    if (batsmanId_1 > -1 && bowlerId > -1)
                    {
                        if (isUserBatting)
                        {
                            infoText1 += GameManager.getInstance().aiTeamPlayersData[bowlerId].playerName + "  to  " + GameManager.getInstance().userTeamPlayersData[batsmanId_1].playerName;
                        }
                        else
                        {
                            infoText1 += GameManager.getInstance().userTeamPlayersData[bowlerId].playerName + "  to  " + GameManager.getInstance().aiTeamPlayersData[batsmanId_1].playerName;
                        }
                    }

                    break;

            case 2:

                    List<int> ballByBall = GameManager.getInstance().getBallByBallStatus();

                    infoText1 = "This Over : ";

                    // Ball codes: -1 prints as "wk" and -2 as "wd". Values of -10 or below encode
                    // no-balls as |value + 10| runs, so -10 gives "0Nb" and -14 gives "4Nb".
                    // Any other value is printed as the runs scored.
                    foreach (int value in ballByBall)
                    {
                        if (value == -1)
                        {
                            infoText1 += "wk ";
                        }
                        else if (value == -2)
                        {
                            infoText1 += "wd ";
                        }
                        else if (value <= -10)
                        {
                            infoText1 += Mathf.Abs(value + 10) + "Nb  ";
                        }
                        else
                        {
                            infoText1 += value + " ";
                        }
                    }

                    break;

            case 3:

                    // Runs needed is target minus runs so far: a target of 150 with 132 scored and
                    // 18 balls left reads "Need 18 Runs In 18 Balls".
                    int need_runs_1 = inningStatus.targetScore - inningStatus.runsScored;
                   
                    infoText1 = "Need "+need_runs_1+" Runs In "+ inningStatus.remainingBalls+ " Balls";

                    break;
        }



      

        infoLable_1.text = infoText1;
        
        // Label 2 shows the run rate in case 0, ball speed in case 1, the target in case 2 and the
        // required rate in case 3.
        int switchCase_2 = Random.Range(0, infoCases2);       

        string infoText2 = string.Empty;

        switch (switchCase_2)
        {

            case 0:

                    int ballsPlayed = GameManager.getInstance().inningStats[GameManager.getInstance().currentInningIndex].ballsPlayed;
                    int runsScored = GameManager.getInstance().inningStats[GameManager.getInstance().currentInningIndex].runsScored;

                    // Before the first ball, ballsPlayed is 0; this branch avoids the division and
                    // shows "RR  0.0".
                    if (ballsPlayed > 0)
                    {
                        // Runs per over: 47 runs off 40 balls gives 47 * 6 / 40 = 7.05, shown as
                        // "RR  7.05".
                        float runRate = ((float)runsScored * 6) / ballsPlayed;

                        infoText2 = "RR  " + runRate.ToString("F2");
                    }
                    else
                    {
                        infoText2 = "RR  0.0";
                    }

                    break;

            case 1:


                    // The speed is read from the BowlingCotrols component on the UIController's
                    // bowlingControls object; a speed of zero or less leaves label 2 blank.
                    float ball_speed = GameManager.getInstance().GetComponent<UIController>().bowlingControls.GetComponent<BowlingCotrols>().currentBallSpeed;

                    if (ball_speed > 0f)
                    {
                        infoText2 = string.Empty + ball_speed.ToString("F2") + " KMPH";
                    }
                    else
                    {
                        infoText2 = string.Empty;
                    }

                    break;

            case 2:

                    // Reachable only in the second innings, because the first-innings bound of 2
                    // allows cases 0 and 1 only.
                    infoText2 = "Target   " + GameManager.getInstance().inningStats[GameManager.getInstance().currentInningIndex].targetScore;

                    break;

            case 3:

                    int remainnigBalls = GameManager.getInstance().inningStats[inningIndex].remainingBalls;

                    // Required rate is runs needed times 6 over balls left: 30 needed off 24 balls
                    // gives 7.50; with no balls left the label stays blank instead of dividing by
                    // zero.
                    if (remainnigBalls > 0) {
                        infoText2 = "Req. RR   " + (((float)((inningStatus.targetScore - inningStatus.runsScored) * 6)) / remainnigBalls).ToString("F2");
                    }
                    else {
                        infoText2 = string.Empty;
                    }

                    break;
        }

        infoLable_2.text = infoText2;



        // The pitch text appears only in the second innings with fewer than 20 runs needed, which
        // includes zero or negative values; 12 needed with 9 balls left shows "Need 12 In" above
        // "9 Balls".
        if (GameManager.getInstance().currentInningIndex == 1)
        {
            int runsLeft = inningStatus.targetScore - inningStatus.runsScored;

            if (runsLeft < 20)
            {
                pitchText.gameObject.SetActive(true);
                pitchText.text = "Need " + runsLeft + " In \n" + inningStatus.remainingBalls + " Balls";
            }
            else
            {
                pitchText.gameObject.SetActive(false);
            }
        }
        else
        {
            pitchText.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Alternative refresh that writes the same score and overs lines. In the second innings label
    /// 2 shows the target or the raw ball speed, half the time each; in the first innings it always
    /// shows the speed. Label 1 is picked from four random cases, with chase figures used only in
    /// the second innings. showScoreBar does not call this method.
    /// </summary>
    public void updateScoreBar1()
    {


        GameManager.TeamStatus inningStatus = GameManager.getInstance().inningStats[GameManager.getInstance().currentInningIndex];

        battingTeamScoreLable.text = CricketTeamInfo.getTeamInfo(GameManager.getInstance().isUserBatting ? GameManager.getInstance().userTeamId : GameManager.getInstance().opponentTeamId).shortName + " " + inningStatus.runsScored + "/" + inningStatus.wicketsFallen;
        oversLable.text = "Ovrs " + inningStatus.ballsPlayed / 6 + "." + inningStatus.ballsPlayed % 6 + "/" + GameManager.getInstance().totalOvers;


        if (GameManager.getInstance().currentInningIndex == 1)
        {
            // Range(0, 10) yields 0 to 9, so values 0 to 4 pick the target, half of the outcomes.
            if (Random.Range(0, 10) < 5)
            {
                infoLable_2.text = "Target " + inningStatus.targetScore;
            }
            else
            {
                // The speed is appended as a plain float, without the two-decimal format used in
                // updateScoreBar.
                infoLable_2.text = GameManager.getInstance().GetComponent<UIController>().bowlingControls.GetComponent<BowlingCotrols>().currentBallSpeed + " Kmph";
            }

            int runsLeft = inningStatus.targetScore - inningStatus.runsScored;

            if (runsLeft < 20)
            {
                pitchText.gameObject.SetActive(true);
                pitchText.text = "Need " + runsLeft + " In \n" + inningStatus.remainingBalls + " Balls";
            }
            else
            {
                pitchText.gameObject.SetActive(false);
            }


        }
        else
        {
            infoLable_2.text = GameManager.getInstance().GetComponent<UIController>().bowlingControls.GetComponent<BowlingCotrols>().currentBallSpeed + " Kmph";
            pitchText.gameObject.SetActive(false);
        }

        switch (Random.Range(0, 4))
        {
            case 0:

                // In the second innings case 0 shows the runs needed; otherwise it falls back to
                // the run rate.
                if (GameManager.getInstance().currentInningIndex == 1)
                {
                    int need_runs_1 = inningStatus.targetScore - inningStatus.runsScored;
                    infoLable_1.text = "Need " + need_runs_1 + " Runs In " + inningStatus.remainingBalls + " Balls";
                }
                else if (inningStatus.ballsPlayed > 0)
                {
                    // Same rate, computed as runs per ball times 6: 47 off 40 balls gives 1.175 *
                    // 6 = 7.05.
                    float runRate = ((float)inningStatus.runsScored / inningStatus.ballsPlayed) * 6.0f;
                    infoLable_1.text = "RR : " + runRate.ToString("F2");
                }
                else
                {
                    infoLable_1.text = "RR : 0.0";
                }

                break;

            case 1:

                List<int> ballByBall = GameManager.getInstance().getBallByBallStatus();

                string textOverStatus1 = "This Over : ";

                foreach (int value in ballByBall)
                {
                    if (value == -1)
                    {
                        textOverStatus1 += "wk ";
                    }
                    else if (value == -2)
                    {
                        textOverStatus1 += "wk ";
                    }
                    else if (value <= -10)
                    {
                        textOverStatus1 += (Mathf.Abs(value + 10) - 1) + "Nb  ";
                    }
                    else
                    {
                        textOverStatus1 += value + " ";
                    }
                }

                infoLable_1.text = textOverStatus1;

                break;

            case 2:

                if (inningStatus.ballsPlayed > 0)
                {
                    float runRate = ((float)inningStatus.runsScored / inningStatus.ballsPlayed) * 6.0f;
                    infoLable_1.text = "RR : " + runRate.ToString("F2");
                }
                else
                {
                    infoLable_1.text = "RR : 0.0";
                }

                break;

            case 3:

                // The required rate needs both the second innings and balls left; failing either,
                // the current run rate is shown instead.
                if (inningStatus.remainingBalls > 0 && GameManager.getInstance().currentInningIndex == 1)
                {
                    // 30 runs needed off 24 remaining balls gives 30 / 24 * 6 = 7.50.
                    float reqiredRunRate = ((float)(inningStatus.targetScore - inningStatus.runsScored)) / (inningStatus.remainingBalls) * 6;

                    infoLable_1.text = "Req. RR : " + reqiredRunRate.ToString("F2");
                }
                else if (inningStatus.ballsPlayed > 0)
                {
                    float runRate = ((float)inningStatus.runsScored / inningStatus.ballsPlayed) * 6.0f;
                    infoLable_1.text = "RR : " + runRate.ToString("F2");
                }
                else
                {
                    infoLable_1.text = "RR : 0.0";
                }

                break;
        }
    }

    public void showScoreBar()
    {
        // Refreshing first means the bar is never activated showing text from an earlier state.
        updateScoreBar();
        this.gameObject.SetActive(true);
    }

    public void hideScoreBar()
    {
        this.gameObject.SetActive(false);
    }

    public void setBatsmanName(string name)
    {

    }

    public void hidePitchText()
    {
        // Hides only the pitch text; the score bar itself stays as it is.
        pitchText.gameObject.SetActive(false);
    }
}

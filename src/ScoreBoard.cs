/*
 * Draws a cricket scorecard panel from the GameManager singleton's innings totals, per-player
 * stats, team lists and stored partnership data, and sends the player on when it closes.
 * showScoreBoard resets the page index and ad flag, then showCurrentScoreCard repaints the header,
 * the eleven batting rows, the packed bowling rows and the partnership bars for the page held in
 * currentTable. The paging buttons only step that index and repaint. showBattingScoreBoard and
 * showBowlingScoreBoard run the same reset and then overwrite the header with the current innings.
 * In multiplayer, Update counts time and calls onNextBtn after about five seconds; that hides the
 * panel and, after a fallen wicket, starts batsman or bowler selection.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The component's enabled flag also switches the auto-close timer: Update runs only while enabled,
/// which showScoreBoard sets only in multiplayer and onNextBtn clears.
/// </summary>
public class ScoreBoard : MonoBehaviour
{

    /// <summary>
    /// Records where the panel was opened from. showScoreBoard uses it to show the back button for
    /// pause or the next button for a wicket, and onNextBtn runs the follow-up selection only in
    /// the wicket case.
    /// </summary>
    public enum ScoreBoardFrom
    {

        SCOREBOARD_PAUSE,
        SCOREBOARD_WIKETFALLEN,
    }


    /// <summary>
    /// Eleven of these rows are read, one per batting slot. Each row's children 0 to 4 hold the
    /// name, the fielder or dismissal text, the status or bowler text, the runs and the balls. Its
    /// Image takes blueSprite while the player is batting and blackSprite otherwise.
    /// </summary>
    public GameObject[] battingScoreCardRows;
    /// <summary>
    /// Also read for eleven slots. Players who have bowled fill these from the top, with children 0
    /// to 4 holding name, overs, runs, wickets and economy, and unused rows are hidden.
    /// </summary>
    public GameObject[] scoreCardBowlingRows;

    public GameObject battingScoreBoard;
    public GameObject bowlingScoreBoard;

    public Sprite blueSprite;
    public Sprite blackSprite;

    /// <summary>
    /// Header widgets are rewritten on every page: team name and flag, score as runs/wickets, and
    /// overs. vsLabel always names the user team first.
    /// </summary>
    public Text battingTeamName;
    public Text battingTeamScore;
    public Text battingTeamOvers;
    public Image battingTeamFlag;
    public Text vsLabel;

    /// <summary>
    /// bowlingHeadings show on bowling pages and partnershipHeadings on partnership pages;
    /// showCurrentScoreCard sets both groups on every call.
    /// </summary>
    public GameObject[] bowlingHeadings;
    public GameObject[] partnershipHeadings;

    public GameObject backBtn;
    public GameObject nextBtn;

    /// <summary>
    /// Stored by showScoreBoard; showBattingScoreBoard and showBowlingScoreBoard always pass the
    /// pause type.
    /// </summary>
    public ScoreBoardFrom currentScorecardType;

    /// <summary>
    /// Seconds since the panel was opened or last closed, read only by Update.
    /// </summary>
    float updateTime;
    /// <summary>
    /// Limits the interstitial ad to one attempt per opening. It is cleared in showScoreBoard and
    /// set on the first partnership page reached, even in multiplayer, where no ad is requested.
    /// </summary>
    bool isAdShown;

    /// <summary>
    /// Each child is one partnership line filled from the partnership entry with the same index, so
    /// the stored arrays need at least as many entries as this transform has children.
    /// </summary>
    public Transform partnershipsScoreboard;

    /// <summary>
    /// Page index. In innings 0, pages 0, 1 and 2 are that innings' batting, bowling and
    /// partnerships. In any other innings, pages 0, 1 and 4 show those views for the side batting
    /// now, and pages 2, 3 and 5 show them for the other side, with page 2's score taken from
    /// innings 0.
    /// </summary>
    int currentTable;

    void Update()
    {
        // This is checked before this frame's time is added, so the close happens on the first
        // frame after more than five seconds have built up. A panel opened from pause is then just
        // hidden, without the pause menu coming back.
        if (updateTime > 5)
        {
            onNextBtn();
        }

        updateTime += Time.deltaTime;
    }
    public void showScoreBoard(ScoreBoardFrom scorecardType)
    {
        // Reset before drawing, so every opening starts on page 0 and may try the ad once more.
        isAdShown = false;
        currentTable = 0;
        showCurrentScoreCard();
        gameObject.SetActive(true);
        currentScorecardType = scorecardType;
        switch (currentScorecardType)
        {

            case ScoreBoardFrom.SCOREBOARD_PAUSE:
                backBtn.SetActive(true);
                nextBtn.SetActive(false);
                break;

            case ScoreBoardFrom.SCOREBOARD_WIKETFALLEN:
                backBtn.SetActive(false);
                nextBtn.SetActive(true);
                break;

            default:
                break;
        }
        // The auto-close timer restarts and runs only in multiplayer; in other modes the panel
        // stays until a button closes it.
        updateTime = 0;
        if (GameManager.getInstance().getGameMode() == GameManager.GameModes.MULTIPLAYER)
        {
            enabled = true;
        }

        else
        {
            enabled = false;
        }
     
    }
    public void showBattingScoreBoard()
    {
        // showScoreBoard zeroes currentTable as well, so page 0 is drawn first. The lines after it
        // then force the batting view and replace the header with the current innings through
        // updateCurrentInningsBatting.
        currentTable = 0;
        showScoreBoard(ScoreBoardFrom.SCOREBOARD_PAUSE);
        gameObject.SetActive(true);
        battingScoreBoard.SetActive(true);
        bowlingScoreBoard.SetActive(false);
        partnershipsScoreboard.gameObject.SetActive(false);
        for (int i = 0; i < bowlingHeadings.Length; i++)
        {
            bowlingHeadings[i].SetActive(false);
        }
        updateCurrentInningsBatting();
    }
    public void showBowlingScoreBoard()
    {
        // showScoreBoard draws page 0, which fills the bowling rows for the side bowling in the
        // current innings. The lines after it switch to the bowling board and its header.
        showScoreBoard(ScoreBoardFrom.SCOREBOARD_PAUSE);
        gameObject.SetActive(true);
        battingScoreBoard.SetActive(false);
        bowlingScoreBoard.SetActive(true);
        partnershipsScoreboard.gameObject.SetActive(false);
        for (int i = 0; i < bowlingHeadings.Length; i++)
        {
            bowlingHeadings[i].SetActive(true);
        }
        updateCurrentInningsBowling();
        // Hidden after updateCurrentInningsBowling wrote it; showCurrentScoreCard and
        // updateCurrentInningsBatting show it again.
        battingTeamScore.gameObject.SetActive(false);
    }





    /// <summary>
    /// Header for the side batting now: its name and flag with the current innings' total and
    /// overs. Overs are whole overs, a dot, then the leftover balls, so 23 balls at 6 per over
    /// gives "3.5". ballsPerOver must not be zero, because the integer division and remainder would
    /// throw.
    /// </summary>
    void updateCurrentInningsBatting()
    {

        int currentInningsVal = GameManager.getInstance().currentInningIndex;
        if (GameManager.getInstance().isUserBatting)
        {
            battingTeamName.text = CricketTeamInfo.getTeamInfo(GameManager.getInstance().userTeamId).displayName;
            battingTeamScore.text = "" + GameManager.getInstance().inningStats[currentInningsVal].runsScored + "/" + GameManager.getInstance().inningStats[currentInningsVal].wicketsFallen;

            battingTeamOvers.text = "" + GameManager.getInstance().inningStats[currentInningsVal].ballsPlayed / GameManager.getInstance().ballsPerOver + "." + GameManager.getInstance().inningStats[currentInningsVal].ballsPlayed % GameManager.getInstance().ballsPerOver;

            UiImageLoader.updateUiImageGraphic(CricketTeamInfo.getTeamInfo(GameManager.getInstance().userTeamId).flagFile, battingTeamFlag);
        }
        else
        {
            battingTeamName.text = CricketTeamInfo.getTeamInfo(GameManager.getInstance().opponentTeamId).displayName;
            battingTeamScore.text = "" + GameManager.getInstance().inningStats[currentInningsVal].runsScored + "/" + GameManager.getInstance().inningStats[currentInningsVal].wicketsFallen;
            battingTeamOvers.text = "" + GameManager.getInstance().inningStats[currentInningsVal].ballsPlayed / GameManager.getInstance().ballsPerOver + "." + GameManager.getInstance().inningStats[currentInningsVal].ballsPlayed % GameManager.getInstance().ballsPerOver;
            UiImageLoader.updateUiImageGraphic(CricketTeamInfo.getTeamInfo(GameManager.getInstance().opponentTeamId).flagFile, battingTeamFlag);
        }

        battingTeamScore.gameObject.SetActive(true);
    }

    /// <summary>
    /// Names the side bowling now (the opponent when the user bats, otherwise the user) but still
    /// shows the current innings' runs, wickets and overs, which are the batting side's. Only the
    /// branch where the user bowls appends " Overs" to the overs text.
    /// </summary>
    void updateCurrentInningsBowling()
    {

        int currentInningsVal = GameManager.getInstance().currentInningIndex;
        if (GameManager.getInstance().isUserBatting)
        {
            battingTeamName.text = CricketTeamInfo.getTeamInfo(GameManager.getInstance().opponentTeamId).displayName;
            battingTeamScore.text = "" + GameManager.getInstance().inningStats[currentInningsVal].runsScored + "/" + GameManager.getInstance().inningStats[currentInningsVal].wicketsFallen;
            battingTeamOvers.text = "" + GameManager.getInstance().inningStats[currentInningsVal].ballsPlayed / GameManager.getInstance().ballsPerOver + "." + GameManager.getInstance().inningStats[currentInningsVal].ballsPlayed % GameManager.getInstance().ballsPerOver;

            UiImageLoader.updateUiImageGraphic(CricketTeamInfo.getTeamInfo(GameManager.getInstance().opponentTeamId).flagFile, battingTeamFlag);
        }
        else
        {
            battingTeamName.text = CricketTeamInfo.getTeamInfo(GameManager.getInstance().userTeamId).displayName;
            battingTeamScore.text = "" + GameManager.getInstance().inningStats[currentInningsVal].runsScored + "/" + GameManager.getInstance().inningStats[currentInningsVal].wicketsFallen;
            battingTeamOvers.text = "" + GameManager.getInstance().inningStats[currentInningsVal].ballsPlayed / GameManager.getInstance().ballsPerOver + "." + GameManager.getInstance().inningStats[currentInningsVal].ballsPlayed % GameManager.getInstance().ballsPerOver + " Overs";

            UiImageLoader.updateUiImageGraphic(CricketTeamInfo.getTeamInfo(GameManager.getInstance().userTeamId).flagFile, battingTeamFlag);
        }
        vsLabel.text = CricketTeamInfo.getTeamInfo(GameManager.getInstance().userTeamId).displayName + "   vs   " + CricketTeamInfo.getTeamInfo(GameManager.getInstance().opponentTeamId).displayName;
    }

    /// <summary>
    /// Brings currentTable back into the page range and picks which board is visible and which
    /// side's name, flag, score and stats apply. It then rewrites all eleven batting rows, the
    /// bowling rows, the partnership lines and the headings. Rows on hidden boards are rewritten
    /// too, so switching views needs no extra refresh.
    /// </summary>
    public void showCurrentScoreCard()
    {

        bool isUserBatting = GameManager.getInstance().isUserBatting;
        // Each page writes the score text, so it is shown again after the bowling view hid it.
        battingTeamScore.gameObject.SetActive(true);

        // Innings 0 has three pages. Any other innings index uses the six-page layout and reads
        // inningStats[0] and inningStats[1] directly.
        if (GameManager.getInstance().currentInningIndex == 0)
        {

            // Wraps both ways, so 3 becomes 0 and -1 becomes 2, and the paging buttons cycle.
            if (currentTable > 2)
            {
                currentTable = 0;
            }

            if (currentTable < 0)
            {
                currentTable = 2;
            }
            // The partnership page falls back to page 0 when there is no user partnership data;
            // only the user array is tested here.
            if (currentTable > 1)
            {

                if (GameManager.getInstance()._rmsManager.currentMatchRms.userTeamPartnership == null)
                    currentTable = 0;
            }
            if (currentTable == 0)
            {
                battingScoreBoard.SetActive(true);
                bowlingScoreBoard.SetActive(false);
                partnershipsScoreboard.gameObject.SetActive(false);
                // Page 0 shows the batting table, so it names the side batting now; page 2 below
                // does the same for partnerships.
                if (isUserBatting)
                {
                    battingTeamName.text = CricketTeamInfo.getTeamInfo(GameManager.getInstance().userTeamId).displayName;

                    UiImageLoader.updateUiImageGraphic(CricketTeamInfo.getTeamInfo(GameManager.getInstance().userTeamId).flagFile, battingTeamFlag);
                }
                else
                {
                    battingTeamName.text = CricketTeamInfo.getTeamInfo(GameManager.getInstance().opponentTeamId).displayName;

                    UiImageLoader.updateUiImageGraphic(CricketTeamInfo.getTeamInfo(GameManager.getInstance().opponentTeamId).flagFile, battingTeamFlag);
                }
            }

            else if (currentTable == 1)
            {
                battingScoreBoard.SetActive(false);
                bowlingScoreBoard.SetActive(true);
                partnershipsScoreboard.gameObject.SetActive(false);
                // Page 1 shows the bowling table, so it names the side that is not batting.
                if (!isUserBatting)
                {
                    battingTeamName.text = CricketTeamInfo.getTeamInfo(GameManager.getInstance().userTeamId).displayName;

                    UiImageLoader.updateUiImageGraphic(CricketTeamInfo.getTeamInfo(GameManager.getInstance().userTeamId).flagFile, battingTeamFlag);
                }
                else
                {
                    battingTeamName.text = CricketTeamInfo.getTeamInfo(GameManager.getInstance().opponentTeamId).displayName;

                    UiImageLoader.updateUiImageGraphic(CricketTeamInfo.getTeamInfo(GameManager.getInstance().opponentTeamId).flagFile, battingTeamFlag);
                }
            }



            else if (currentTable == 2)
            {
                battingScoreBoard.SetActive(false);
                bowlingScoreBoard.SetActive(false);
                partnershipsScoreboard.gameObject.SetActive(true);
                if (isUserBatting)
                {
                    battingTeamName.text = CricketTeamInfo.getTeamInfo(GameManager.getInstance().userTeamId).displayName;

                    UiImageLoader.updateUiImageGraphic(CricketTeamInfo.getTeamInfo(GameManager.getInstance().userTeamId).flagFile, battingTeamFlag);
                }
                else
                {
                    battingTeamName.text = CricketTeamInfo.getTeamInfo(GameManager.getInstance().opponentTeamId).displayName;

                    UiImageLoader.updateUiImageGraphic(CricketTeamInfo.getTeamInfo(GameManager.getInstance().opponentTeamId).flagFile, battingTeamFlag);
                }

            }
            // Every first-innings page shows innings 0's totals, with six balls per over fixed
            // here instead of ballsPerOver; for example, 40 balls gives "Overs 6.4".
            battingTeamScore.text = "" + GameManager.getInstance().inningStats[0].runsScored + "/" + GameManager.getInstance().inningStats[0].wicketsFallen;
            battingTeamOvers.text = "Overs " + GameManager.getInstance().inningStats[0].ballsPlayed / 6 + "." + GameManager.getInstance().inningStats[0].ballsPlayed % 6;



        }
        else
        {

            // Six pages wrap the same way: 6 becomes 0 and -1 becomes 5.
            if (currentTable > 5)
            {
                currentTable = 0;
            }

            if (currentTable < 0)
            {
                currentTable = 5;
            }

            // A partnership page without partnership data falls back to table 0 below, so it takes
            // table 0's team.
            if (currentTable == 0 || currentTable == 3 || currentTable == 4 || (currentTable == 5 && GameManager.getInstance()._rmsManager.currentMatchRms.userTeamPartnership == null))
            {
                if (isUserBatting)
                {
                    battingTeamName.text = CricketTeamInfo.getTeamInfo(GameManager.getInstance().userTeamId).displayName;

                    UiImageLoader.updateUiImageGraphic(CricketTeamInfo.getTeamInfo(GameManager.getInstance().userTeamId).flagFile, battingTeamFlag);
                }

                else
                {
                    battingTeamName.text = CricketTeamInfo.getTeamInfo(GameManager.getInstance().opponentTeamId).displayName;

                    UiImageLoader.updateUiImageGraphic(CricketTeamInfo.getTeamInfo(GameManager.getInstance().opponentTeamId).flagFile, battingTeamFlag);
                }


            }
            else if (!isUserBatting)
            {
                // Pages 1 and 2, and page 5 when partnership data exists, name the side not
                // batting now.
                battingTeamName.text = CricketTeamInfo.getTeamInfo(GameManager.getInstance().userTeamId).displayName;
                UiImageLoader.updateUiImageGraphic(CricketTeamInfo.getTeamInfo(GameManager.getInstance().userTeamId).flagFile, battingTeamFlag);
            }

            else
            {
                battingTeamName.text = CricketTeamInfo.getTeamInfo(GameManager.getInstance().opponentTeamId).displayName;
                UiImageLoader.updateUiImageGraphic(CricketTeamInfo.getTeamInfo(GameManager.getInstance().opponentTeamId).flagFile, battingTeamFlag);
            }
            // Pages 4 and 5 fall back to page 0 without user partnership data. This comes after
            // the header choice, which already treats page 4 like page 0 and page 5 without data
            // the same way.
            if (currentTable > 3)
            {

                if (GameManager.getInstance()._rmsManager.currentMatchRms.userTeamPartnership == null)
                    currentTable = 0;
            }

            // This runs after the fallback above, so a skipped partnership page shows the batting
            // table, under the team named for it above.
            if (currentTable == 0 || currentTable == 2)
            {

                battingScoreBoard.SetActive(true);
                bowlingScoreBoard.SetActive(false);
                partnershipsScoreboard.gameObject.SetActive(false);


            }
            else if (currentTable == 1 || currentTable == 3)
            {
                battingScoreBoard.SetActive(false);
                bowlingScoreBoard.SetActive(true);
                partnershipsScoreboard.gameObject.SetActive(false);


            }
            else if (currentTable == 4 || currentTable == 5)
            {
                battingScoreBoard.SetActive(false);
                bowlingScoreBoard.SetActive(false);
                partnershipsScoreboard.gameObject.SetActive(true);

            }

            // Only page 0 (the current innings) and page 2 (innings 0) carry a total; every other
            // page blanks the score and overs.
            if (currentTable == 0)
            {

                battingTeamScore.text = "" + GameManager.getInstance().inningStats[1].runsScored + "/" + GameManager.getInstance().inningStats[1].wicketsFallen;

                battingTeamOvers.text = "Overs " + GameManager.getInstance().inningStats[1].ballsPlayed / 6 + "." + GameManager.getInstance().inningStats[1].ballsPlayed % 6;
            }

            else if (currentTable == 1 || currentTable == 3 || currentTable == 4 || currentTable == 5)
            {
                battingTeamScore.text = string.Empty;
                battingTeamOvers.text = string.Empty;
            }

            else if (currentTable == 2)
            {

                battingTeamScore.text = "" + GameManager.getInstance().inningStats[0].runsScored + "/" + GameManager.getInstance().inningStats[0].wicketsFallen;
                battingTeamOvers.text = "Overs " + GameManager.getInstance().inningStats[0].ballsPlayed / 6 + "." + GameManager.getInstance().inningStats[0].ballsPlayed % 6;
            }


        }

        // These are defaults only. The branches below pick which side's batting stats and names
        // (battingStats, firstTeamPlayersData) and which side's bowling stats and names (bowlingStats,
        // secondTeamPlayersData) apply to the page shown.
        PlayerStats.Stats[] battingStats = GameManager.getInstance().playersStats.userTeamStats;
        PlayerStats.Stats[] bowlingStats = GameManager.getInstance().playersStats.aiTeamStats;
        // One batting order array from BatsmanSelection is used for whichever side's stats are
        // drawn; row i shows player battingOrder[i].
        int[] battingOrder = GameManager.getInstance().GetComponent<UIController>().batsmanSelectionObj.GetComponent<BatsmanSelection>().battingOrder;
        System.Collections.Generic.List<GameManager.TeamPlayersData> firstTeamPlayersData = GameManager.getInstance().userTeamPlayersData;
        System.Collections.Generic.List<GameManager.TeamPlayersData> secondTeamPlayersData = GameManager.getInstance().userTeamPlayersData;

        // Next free bowling row. It grows only when a player has bowled, so bowlers are packed at
        // the top in team-list order.
        int bowlerIndex = 0;

        // In innings 0 every page describes the side batting now and its opponents.
        if (GameManager.getInstance().currentInningIndex == 0)
        {
            if (GameManager.getInstance().isUserBatting)
            {
                battingStats = GameManager.getInstance().playersStats.userTeamStats;
                bowlingStats = GameManager.getInstance().playersStats.aiTeamStats;
                firstTeamPlayersData = GameManager.getInstance().userTeamPlayersData;
                secondTeamPlayersData = GameManager.getInstance().aiTeamPlayersData;
            }
            else
            {
                battingStats = GameManager.getInstance().playersStats.aiTeamStats;
                bowlingStats = GameManager.getInstance().playersStats.userTeamStats;
                firstTeamPlayersData = GameManager.getInstance().aiTeamPlayersData;

                secondTeamPlayersData = GameManager.getInstance().userTeamPlayersData;
            }

        }
        else
        {
            // currentTable is already within 0 to 5 here. Pages 0, 1 and 4 use the side batting
            // now, and pages 2, 3 and 5 swap both stats and name lists to the other side.
            if (currentTable < 2 || currentTable == 4)
            {
                if (GameManager.getInstance().isUserBatting)
                {
                    battingStats = GameManager.getInstance().playersStats.userTeamStats;
                    bowlingStats = GameManager.getInstance().playersStats.aiTeamStats;
                    firstTeamPlayersData = GameManager.getInstance().userTeamPlayersData;
                    secondTeamPlayersData = GameManager.getInstance().aiTeamPlayersData;
                }
                else
                {
                    battingStats = GameManager.getInstance().playersStats.aiTeamStats;
                    bowlingStats = GameManager.getInstance().playersStats.userTeamStats;
                    firstTeamPlayersData = GameManager.getInstance().aiTeamPlayersData;
                    secondTeamPlayersData = GameManager.getInstance().userTeamPlayersData;
                }
            }
            else if (currentTable < 4 || currentTable == 5)
            {
                if (!GameManager.getInstance().isUserBatting)
                {
                    battingStats = GameManager.getInstance().playersStats.userTeamStats;
                    bowlingStats = GameManager.getInstance().playersStats.aiTeamStats;
                    firstTeamPlayersData = GameManager.getInstance().userTeamPlayersData;
                    secondTeamPlayersData = GameManager.getInstance().aiTeamPlayersData;
                }
                else
                {
                    battingStats = GameManager.getInstance().playersStats.aiTeamStats;
                    bowlingStats = GameManager.getInstance().playersStats.userTeamStats;
                    firstTeamPlayersData = GameManager.getInstance().aiTeamPlayersData;
                    secondTeamPlayersData = GameManager.getInstance().userTeamPlayersData;
                }
            }
        }

        // Exactly eleven slots are drawn, so both row arrays, battingOrder and the stats arrays
        // must each hold at least eleven entries.
        for (int i = 0; i < 11; i++)
        {
            battingScoreCardRows[i].transform.GetChild(0).GetComponent<Text>().text = firstTeamPlayersData[battingOrder[i]].playerName;
            // A player still to bat keeps the name cell, but every other cell is cleared and the
            // row is black.
            if (battingStats[battingOrder[i]].battingStatus != PlayerStats.BattingStatus.STILL_TO_BAT)
            {
                if (battingStats[battingOrder[i]].battingStatus == PlayerStats.BattingStatus.BATTING)
                {
                    // A batsman at the crease shows "Not Out" on a blue row, and the fielder cell
                    // is set to a single space.
                    battingScoreCardRows[i].transform.GetChild(2).GetComponent<Text>().text = "Not Out";
                    battingScoreCardRows[i].transform.GetChild(1).GetComponent<Text>().text = " ";
                    battingScoreCardRows[i].GetComponent<Image>().sprite = blueSprite;

                }
                else
                {
                    // Dismissal text follows outType. bowledBy and caughtBy index the fielding
                    // side's list in secondTeamPlayersData, and a value of -1 leaves that cell
                    // unwritten in this call. Caught gives "c catcher" and "b bowler"; lbw gives
                    // "lbw" and the bowler's name without "b ".
                    if (battingStats[battingOrder[i]].outType == PlayerStats.OutType.OUT_RUN_OUT)
                    {
                        battingScoreCardRows[i].transform.GetChild(2).GetComponent<Text>().text = "Run Out";
                        battingScoreCardRows[i].transform.GetChild(1).GetComponent<Text>().text = " ";
                    }

                    if (battingStats[battingOrder[i]].outType == PlayerStats.OutType.OUT_BOWLED)
                    {
                        if (battingStats[battingOrder[i]].bowledBy > -1)
                        {
                            battingScoreCardRows[i].transform.GetChild(2).GetComponent<Text>().text = "b " + secondTeamPlayersData[battingStats[battingOrder[i]].bowledBy].playerName;
                            battingScoreCardRows[i].transform.GetChild(1).GetComponent<Text>().text = " ";
                        }
                    }
                    if (battingStats[battingOrder[i]].outType == PlayerStats.OutType.OUT_CATCH)
                    {
                        if (battingStats[battingOrder[i]].bowledBy > -1)
                        {
                            battingScoreCardRows[i].transform.GetChild(2).GetComponent<Text>().text = "b " + secondTeamPlayersData[battingStats[battingOrder[i]].bowledBy].playerName;
                        }
                        if (battingStats[battingOrder[i]].caughtBy > -1)
                        {
                            battingScoreCardRows[i].transform.GetChild(1).GetComponent<Text>().text = "c " + secondTeamPlayersData[battingStats[battingOrder[i]].caughtBy].playerName;
                        }
                    }

                    if (battingStats[battingOrder[i]].outType == PlayerStats.OutType.OUT_LBW)
                    {
                        battingScoreCardRows[i].transform.GetChild(1).GetComponent<Text>().text = "lbw";
                        if (battingStats[battingOrder[i]].bowledBy > -1)
                        {
                            battingScoreCardRows[i].transform.GetChild(2).GetComponent<Text>().text = secondTeamPlayersData[battingStats[battingOrder[i]].bowledBy].playerName;
                        }
                    }

                    battingScoreCardRows[i].GetComponent<Image>().sprite = blackSprite;
                }

                // Runs and balls are written for everyone who has batted, the balls as, for
                // example, "( 14 )".
                battingScoreCardRows[i].transform.GetChild(3).GetComponent<Text>().text = "" + battingStats[battingOrder[i]].runsScored;
                battingScoreCardRows[i].transform.GetChild(4).GetComponent<Text>().text = "( " + battingStats[battingOrder[i]].ballsPlayed + " )";
            }
            else
            {
                battingScoreCardRows[i].transform.GetChild(1).GetComponent<Text>().text = string.Empty;
                battingScoreCardRows[i].transform.GetChild(2).GetComponent<Text>().text = string.Empty;
                battingScoreCardRows[i].transform.GetChild(3).GetComponent<Text>().text = string.Empty;
                battingScoreCardRows[i].transform.GetChild(4).GetComponent<Text>().text = string.Empty;
                battingScoreCardRows[i].GetComponent<Image>().sprite = blackSprite;
            }

            // Row i is hidden before any write, and bowlerIndex never exceeds i, so a row filled
            // on an earlier pass is never hidden by a later one. For example, if only players 2
            // and 5 bowled, rows 0 and 1 show them and rows 2 to 10 stay hidden.
            scoreCardBowlingRows[i].SetActive(false);
            if (bowlingStats[i].ballsBowled > 0)
            {
                scoreCardBowlingRows[bowlerIndex].transform.GetChild(0).GetComponent<Text>().text = (secondTeamPlayersData[i].playerName);
                string overs = " " + bowlingStats[i].ballsBowled / 6 + "." + bowlingStats[i].ballsBowled % 6;
                scoreCardBowlingRows[bowlerIndex].transform.GetChild(1).GetComponent<Text>().text = (overs);
                string runsGiven = " " + bowlingStats[i].runsGiven;
                scoreCardBowlingRows[bowlerIndex].transform.GetChild(2).GetComponent<Text>().text = runsGiven;
                string wickets = "" + bowlingStats[i].wicketsTaken;
                scoreCardBowlingRows[bowlerIndex].transform.GetChild(3).GetComponent<Text>().text = (wickets);
                // Runs per six-ball over as a float. ballsBowled is above zero inside this branch,
                // so the division is defined. For example, 20 runs in 9 balls gives 20 / 1.5 =
                // 13.33..., printed with all its float digits.
                string economy = "" + (bowlingStats[i].runsGiven / ((float)bowlingStats[i].ballsBowled / 6));
                scoreCardBowlingRows[bowlerIndex].transform.GetChild(4).GetComponent<Text>().text = (economy);
                scoreCardBowlingRows[bowlerIndex].SetActive(true);

                bowlerIndex++;
            }
        }

        // Partnership lines are drawn only when both sides have partnership arrays; otherwise the
        // lines keep what they last showed.
        if (GameManager.getInstance()._rmsManager.currentMatchRms.userTeamPartnership != null && GameManager.getInstance()._rmsManager.currentMatchRms.aiTeamPartnership != null)
        {

            int cnt = 0;
            // cnt walks the arrays in step with the board's children, and each line starts from
            // the user side's entry.
            foreach (Transform child in partnershipsScoreboard)
            {
                int batsmanId1 = GameManager.getInstance()._rmsManager.currentMatchRms.userTeamPartnership[cnt].batsman_1;
                int batsmanId2 = GameManager.getInstance()._rmsManager.currentMatchRms.userTeamPartnership[cnt].batsman_2;

                int runsEarned_1 = GameManager.getInstance()._rmsManager.currentMatchRms.userTeamPartnership[cnt].batsman_1_runs;

                int runsEarned_2 = GameManager.getInstance()._rmsManager.currentMatchRms.userTeamPartnership[cnt].batsman_2_runs;

                int total = GameManager.getInstance()._rmsManager.currentMatchRms.userTeamPartnership[cnt].totalRuns;

                // Pages 2 and 4 show the side batting now and page 5 the other side, swapping to
                // the ai entries where that side is not the user. Pages that hide this board still
                // write user entries.
                if (currentTable == 2 || currentTable == 4)
                {
                    if (!isUserBatting)
                    {

                        batsmanId1 = GameManager.getInstance()._rmsManager.currentMatchRms.aiTeamPartnership[cnt].batsman_1;
                        batsmanId2 = GameManager.getInstance()._rmsManager.currentMatchRms.aiTeamPartnership[cnt].batsman_2;

                        runsEarned_1 = GameManager.getInstance()._rmsManager.currentMatchRms.aiTeamPartnership[cnt].batsman_1_runs;

                        runsEarned_2 = GameManager.getInstance()._rmsManager.currentMatchRms.aiTeamPartnership[cnt].batsman_2_runs;

                        total = GameManager.getInstance()._rmsManager.currentMatchRms.aiTeamPartnership[cnt].totalRuns;

                    }
                }
                else if (currentTable == 5)
                {
                    if (isUserBatting)
                    {

                        batsmanId1 = GameManager.getInstance()._rmsManager.currentMatchRms.aiTeamPartnership[cnt].batsman_1;
                        batsmanId2 = GameManager.getInstance()._rmsManager.currentMatchRms.aiTeamPartnership[cnt].batsman_2;

                        runsEarned_1 = GameManager.getInstance()._rmsManager.currentMatchRms.aiTeamPartnership[cnt].batsman_1_runs;

                        runsEarned_2 = GameManager.getInstance()._rmsManager.currentMatchRms.aiTeamPartnership[cnt].batsman_2_runs;

                        total = GameManager.getInstance()._rmsManager.currentMatchRms.aiTeamPartnership[cnt].totalRuns;

                    }
                }


                // A line shows only when both batsman ids are above -1. Names come from
                // firstTeamPlayersData, which the stats choice above set to the same side as the
                // entries.
                if (batsmanId1 > -1 && batsmanId2 > -1)
                {
                    child.transform.GetChild(0).GetComponent<Text>().text = firstTeamPlayersData[batsmanId1].playerName;

                    child.transform.GetChild(4).GetComponent<Text>().text = "" + runsEarned_1;

                    Vector2 Size = child.transform.GetChild(2).GetComponent<Image>().rectTransform.rect.size;

                    // Bars are 2 units wide per run. With a centred pivot, setting the first bar's
                    // centre at -100 - width/2 puts its right edge at -100, so it grows leftward;
                    // for example, 15 runs gives width 30 spanning -130 to -100. The second bar
                    // below grows rightward from -100.
                    Size.x = runsEarned_1 * 2;

                    child.transform.GetChild(2).GetComponent<Image>().rectTransform.sizeDelta = Size;

                    Vector2 Pos = child.transform.GetChild(2).GetComponent<Image>().rectTransform.anchoredPosition;

                    Pos.x = -100 - 1 * Size.x / 2;

                    child.transform.GetChild(2).GetComponent<Image>().rectTransform.anchoredPosition = Pos;


                    child.transform.GetChild(1).GetComponent<Text>().text = firstTeamPlayersData[batsmanId2].playerName;

                    child.transform.GetChild(5).GetComponent<Text>().text = "" + runsEarned_2;

                    child.transform.GetChild(6).GetComponent<Text>().text = "" + total;

                    Size = child.transform.GetChild(3).GetComponent<Image>().rectTransform.rect.size;

                    Size.x = runsEarned_2 * 2;

                    child.transform.GetChild(3).GetComponent<Image>().rectTransform.sizeDelta = Size;

                    Pos = child.transform.GetChild(3).GetComponent<Image>().rectTransform.anchoredPosition;

                    Pos.x = -100 + 1 * Size.x / 2;

                    child.transform.GetChild(3).GetComponent<Image>().rectTransform.anchoredPosition = Pos;
                    child.gameObject.SetActive(true);
                }
                else
                {
                    child.gameObject.SetActive(false);
                }


                cnt++;
            }
        }

        // Partnership pages are page 2 in innings 0 and pages 4 and 5 later. The first one reached
        // in an opening asks GameManager for an interstitial ad outside multiplayer, and isAdShown
        // is set either way so later pages do not ask again.
        if ((currentTable == 2 && GameManager.getInstance().currentInningIndex == 0) || currentTable == 4)
        {
            if (!isAdShown)
            {
                if (GameManager.getInstance().getGameMode() != GameManager.GameModes.MULTIPLAYER)
                {
                    GameManager.getInstance().showInterstitialAd();
                }
                isAdShown = true;
            }


            for (int i = 0; i < partnershipHeadings.Length; i++)
            {
                partnershipHeadings[i].SetActive(true);
            }

            for (int i = 0; i < bowlingHeadings.Length; i++)
            {
                bowlingHeadings[i].SetActive(false);
            }
        }
        else if (currentTable == 5)
        {
            if (!isAdShown)
            {
                if (GameManager.getInstance().getGameMode() != GameManager.GameModes.MULTIPLAYER)
                {
                    GameManager.getInstance().showInterstitialAd();
                }
                isAdShown = true;
            }



            for (int i = 0; i < partnershipHeadings.Length; i++)
            {
                partnershipHeadings[i].SetActive(true);
            }

            for (int i = 0; i < bowlingHeadings.Length; i++)
            {
                bowlingHeadings[i].SetActive(false);
            }
        }
        else if (currentTable == 1 || currentTable == 3)
        {
            // Bowling pages show only the bowling headings.
            for (int i = 0; i < partnershipHeadings.Length; i++)
            {
                partnershipHeadings[i].SetActive(false);
            }

            for (int i = 0; i < bowlingHeadings.Length; i++)
            {
                bowlingHeadings[i].SetActive(true);
            }
        }
        else
        {
            // Batting pages hide both heading groups.
            for (int i = 0; i < partnershipHeadings.Length; i++)
            {
                partnershipHeadings[i].SetActive(false);
            }

            for (int i = 0; i < bowlingHeadings.Length; i++)
            {
                bowlingHeadings[i].SetActive(false);
            }
        }

        vsLabel.text = CricketTeamInfo.getTeamInfo(GameManager.getInstance().userTeamId).displayName + "   vs   " + CricketTeamInfo.getTeamInfo(GameManager.getInstance().opponentTeamId).displayName;
    }


    /// <summary>
    /// Used from the pause view: hides this panel and reopens the in-game pause menu.
    /// </summary>
    public void onBackBtn()
    {
        gameObject.SetActive(false);
        GameManager.getInstance().GetComponent<UIController>().showIngamePauseMenu();
      
    }

    /// <summary>
    /// Stops the auto-close timer first. For a fallen wicket it then hands control to whatever
    /// picks the next batsman; a panel opened from pause is just hidden.
    /// </summary>
    public void onNextBtn()
    {
        enabled = false;
        updateTime = 0;
        if (currentScorecardType == ScoreBoardFrom.SCOREBOARD_WIKETFALLEN)
        {

            // When the user bats, only the batsman picker opens here.
            if (GameManager.getInstance().isUserBatting)
            {
                GameManager.getInstance().GetComponent<UIController>().showBatsmanSelection();
            }
            else
            {
                // When the user bowls, multiplayer switches to waiting for the other side's
                // batsman, while other modes let the AI pick at once.
                if (GameManager.getInstance().getGameMode() == GameManager.GameModes.MULTIPLAYER)
                {
                    if (!GameManager.getInstance().isUserBatting)
                    {
                        GameManager.getInstance().GetComponent<MultiplayerController>().setMultiplayerState(MultiplayerController.MultiplayerStates.MULTIPLAYER_WAITING_FOR_BATSMAN);
                    }
                }
                else
                {
                    GameManager.getInstance().GetComponent<UIController>().batsmanSelectionObj.GetComponent<BatsmanSelection>().selectAiBatsman();
                }

                // A ball count divisible by ballsPerOver means an over has just ended, or none has
                // been bowled, so a new bowler is chosen; for example, 12 balls at 6 per over
                // leaves remainder 0.
                if ((GameManager.getInstance().inningStats[GameManager.getInstance().currentInningIndex].ballsPlayed % GameManager.getInstance().ballsPerOver) == 0)
                {
                    GameManager.getInstance().GetComponent<UIController>().showBowlerSelection();
                }
            }

        }



        // The panel is hidden last, after any selection screens above were opened.
        gameObject.SetActive(false);
    }

    public void onNextScoreCardBtn()
    {
        // There is no bounds check here; showCurrentScoreCard wraps the index, so in a later
        // innings page 5 steps to 6 and becomes 0.
        currentTable++;
        showCurrentScoreCard();
    }

    public void onPreviousScoreCardBtn()
    {
        // -1 wraps to the last page (2 or 5), which then drops to 0 when there is no user
        // partnership data.
        currentTable--;
        showCurrentScoreCard();
    }
}

/*
 * Builds and runs the bowler picker shown between overs. createBowlerSelection fills up to 11 rows
 * with the fielding side's players who can bowl and keeps one BowlerSelectionActions per row,
 * holding the player index, a status and the overs left. showBowlerSelection restyles the rows by
 * status. onBowlerSelect highlights a row, and onSelect commits it to the Bowler and moves the
 * statuses on so the last over's bowler is blocked for one pick. Row i of bowlerRowsContainer
 * matches availableBowlers[i], and the container needs at least 11 children. When Update is
 * enabled it calls selectAiBowler after 10 seconds, which picks a row automatically.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BowlerSelection : MonoBehaviour {
	
	public Transform bowlerRowsContainer;
    /// <summary>
    /// Kept per visible row; a struct, so changes must be written back into the list. playerId is
    /// the index into the team list and stats, which can differ from the row index.
    /// </summary>
    private struct BowlerSelectionActions
    {
        public int playerId;
        public BowlerStatus status;
        public int remainingOvers;
    }
    private enum BowlerStatus
    {
        BOWLER_PREVIOUS_OVER,
        BOWLER_OVERS_COMPLETED,
        BOWLER_AVAILABLE
    }
	
	/// <summary>
	/// selectedRow is the highlighted row, or -1 after a commit. selectedBowler is the row of the
	/// bowler committed last, which onSelect needs to release that bowler.
	/// </summary>
	private int selectedRow;
    private int selectedBowler;

    private List<BowlerSelectionActions> availableBowlers;

    public Text teamNameLabel;
    public Text vsLabel;
    public Image flageImage;

    /// <summary>
    /// Seconds since the picker was shown or last committed; Update auto-picks once it passes 10.
    /// </summary>
    private float updateTime;

    public void createBowlerSelection()
    {
        // Reuses the list so statuses and quotas are rebuilt from scratch on every call.
        if (availableBowlers == null)
        {
            availableBowlers = new List<BowlerSelectionActions>();
        }
        else
        {
            availableBowlers.Clear();
        }
        resetAllRows();

        // The fielding side is the AI team when the user bats and the user's team otherwise.
        List<GameManager.TeamPlayersData> fieldingTeamPlayers = GameManager.getInstance().userTeamPlayersData;
        if (GameManager.getInstance().isUserBatting)
        {
            fieldingTeamPlayers = GameManager.getInstance().aiTeamPlayersData;
        }
        PlayerStats.Stats[] fieldingTeamStats;
        if (GameManager.getInstance().isUserBatting)
        {
            fieldingTeamStats = GameManager.getInstance().playersStats.aiTeamStats;
            teamNameLabel.text = CricketTeamInfo.getTeamInfo(GameManager.getInstance().opponentTeamId).displayName;
            vsLabel.text = CricketTeamInfo.getTeamInfo(GameManager.getInstance().userTeamId).displayName +"   vs   " +
                CricketTeamInfo.getTeamInfo(GameManager.getInstance().opponentTeamId).displayName;
            UiImageLoader.updateUiImageGraphic(CricketTeamInfo.getTeamInfo(GameManager.getInstance().opponentTeamId).flagFile,
                flageImage, 0);
        }
        else
        {
            fieldingTeamStats = GameManager.getInstance().playersStats.userTeamStats;
            teamNameLabel.text = CricketTeamInfo.getTeamInfo(GameManager.getInstance().userTeamId).displayName;
            vsLabel.text = CricketTeamInfo.getTeamInfo(GameManager.getInstance().userTeamId).displayName + "   vs   " +
                CricketTeamInfo.getTeamInfo(GameManager.getInstance().opponentTeamId).displayName;
            UiImageLoader.updateUiImageGraphic(CricketTeamInfo.getTeamInfo(GameManager.getInstance().userTeamId).flagFile,
                flageImage, 0);
        }
        int playerIndex = 0;
        int totalBowlers = 0;
        foreach (GameManager.TeamPlayersData playerData in fieldingTeamPlayers)
        {
            // Only the first 11 players are considered, and "NA" players are skipped. If player 0
            // is "NA", player 1 goes into row 0 with playerId 1.
            if (playerIndex < 11 && playerData.bowlingType != "NA")
            {
                Debug.Log("node" + bowlerRowsContainer.GetChild(totalBowlers).GetComponent<BatsmaSelectionRow>().name);
                Debug.Log("name " + playerData.playerName);
                Debug.Log("name text " + bowlerRowsContainer.GetChild(totalBowlers).GetComponent<BatsmaSelectionRow>().name.text);
                bowlerRowsContainer.GetChild(totalBowlers).gameObject.SetActive(true);
                bowlerRowsContainer.GetChild(totalBowlers).GetComponent<BatsmaSelectionRow>().name.text = playerData.playerName;
                if (GameManager.getInstance().getGameMode() != GameManager.GameModes.MULTIPLAYER)
                {
                    bowlerRowsContainer.GetChild(totalBowlers).GetComponent<BatsmaSelectionRow>().skill.text = "" + playerData.bowlingSkill;
                }
                else
                {
                    // In multiplayer the displayed skill is doubled.
                    bowlerRowsContainer.GetChild(totalBowlers).GetComponent<BatsmaSelectionRow>().skill.text = "" + playerData.bowlingSkill*2;
                }
                bowlerRowsContainer.GetChild(totalBowlers).GetComponent<BatsmaSelectionRow>().hand.text = "" + playerData.bowlingHand;
                // The fourth child of a row holds the bowling-type text.
                bowlerRowsContainer.GetChild(totalBowlers).GetChild(3).GetComponent<Text>().text = "" + playerData.bowlingType;
                
                
                BowlerSelectionActions tempAction;
                tempAction.playerId = playerIndex;
                tempAction.status = BowlerStatus.BOWLER_AVAILABLE;
                // Quota per bowler: 1 over when totalOvers is 5 or less, otherwise totalOvers / 5.
                // Whole overs already bowled are then subtracted. For example, 20 overs gives 4,
                // and 13 balls at 6 per over subtracts 13/6 = 2, leaving 2.
                tempAction.remainingOvers = 1;
                if (GameManager.getInstance().totalOvers > 5)
                {
                    tempAction.remainingOvers = GameManager.getInstance().totalOvers / 5;
                }
                tempAction.remainingOvers -= fieldingTeamStats[playerIndex].ballsBowled / GameManager.getInstance().ballsPerOver;
                
                availableBowlers.Add(tempAction);
                totalBowlers++;
            }
            playerIndex++;
        }

        // Hides the rows left unused up to the 11th.
        for (int i = totalBowlers; i < 11; i++)
        {
            bowlerRowsContainer.GetChild(i).gameObject.SetActive(false);
        }

        // Preselects the first row so onSelect always has something to commit.
        selectedRow = 0;
        selectedBowler = selectedRow;
        onBowlerSelect(selectedBowler);
    }

    void Update()
    {
        // Fires only once in practice, because selectAiBowler reaches onSelect, which disables
        // this component and zeroes the timer.
        if (updateTime > 10)
        {
            selectAiBowler();
        }
        updateTime += Time.deltaTime;
    }

    public void showBowlerSelection()
    {
        updateTime = 0;
        gameObject.SetActive(true);
        // Builds the list only on first use. After that the statuses persist from over to over and
        // are only restyled here.
        if (availableBowlers == null)
        {
            createBowlerSelection();
        }
        PlayerStats.Stats[] fieldingTeamStats;
        if (GameManager.getInstance().isUserBatting)
        {
            fieldingTeamStats = GameManager.getInstance().playersStats.aiTeamStats;
        }
        else
        {
            fieldingTeamStats = GameManager.getInstance().playersStats.userTeamStats;
        }

        int rowIndex = 0;
        foreach (BowlerSelectionActions tempAction in availableBowlers)
        {
            // Exhausted bowlers and the last over's bowler are shown with selected(); available
            // ones become clickable and unhighlighted.
            switch (tempAction.status)
            {
                case BowlerStatus.BOWLER_OVERS_COMPLETED:
                    bowlerRowsContainer.GetChild(rowIndex).GetComponent<BatsmaSelectionRow>().selected();
                    break;
                case BowlerStatus.BOWLER_AVAILABLE:
                    bowlerRowsContainer.GetChild(rowIndex).GetComponent<BatsmaSelectionRow>().setInteractable(true);
                    bowlerRowsContainer.GetChild(rowIndex).GetComponent<BatsmaSelectionRow>().setUncliked();
                    break;
                case BowlerStatus.BOWLER_PREVIOUS_OVER:
                    bowlerRowsContainer.GetChild(rowIndex).GetComponent<BatsmaSelectionRow>().selected();
                    break;
            }
            rowIndex++;
        }
        // Update, and with it the 10-second auto-pick, is switched on here only in multiplayer
        // while the user's side fields. onSelect switches it off again.
        if (GameManager.getInstance().getGameMode() == GameManager.GameModes.MULTIPLAYER && !GameManager.getInstance().isUserBatting)
        {
            enabled = true;
        }
    }

    public void onBowlerSelect(int rowIndex)
    {
        // Removes the highlight from the previous row before highlighting the new one.
        if (selectedRow != -1)
        {
            bowlerRowsContainer.GetChild(selectedRow).GetComponent<BatsmaSelectionRow>().setUncliked();
        }
        selectedRow = rowIndex;
        bowlerRowsContainer.GetChild(selectedRow).GetComponent<BatsmaSelectionRow>().setClicked();
    }

    public void onSelect()
    {
        // Does nothing unless a row in 0..10 is highlighted, such as after a commit has set
        // selectedRow to -1.
        if(selectedRow > -1 && selectedRow < 11)
        {
        }
        else
        {
            return;
        }
        gameObject.SetActive(false);

        // The order matters. First the previous over's bowler, still at selectedBowler, is freed
        // to AVAILABLE, or to OVERS_COMPLETED if no overs are left. Only then does selectedBowler
        // move to the new row. A bowler with 1 over left who is picked drops to 0 and
        // PREVIOUS_OVER, then becomes OVERS_COMPLETED at the next pick.
        BowlerSelectionActions tempAction = availableBowlers[selectedBowler];
        tempAction.status = BowlerStatus.BOWLER_AVAILABLE;
        if (tempAction.remainingOvers <= 0)
        {
            tempAction.status = BowlerStatus.BOWLER_OVERS_COMPLETED;
        }
        availableBowlers[selectedBowler] = tempAction;
        selectedBowler = selectedRow;

        GameManager.getInstance().bowler.setSelectedBowler(availableBowlers[selectedBowler].playerId);
        // Starts play straight away only when the user is fielding and the pause menu is not in
        // its autoplay state.
        if (!GameManager.getInstance().isUserBatting && GameManager.getInstance().GetComponent<UIController>().pauseMenuObj.GetComponent<IngamePause>().currentPauseState != IngamePause.IngamePauseState.PAUSE_AUTOPLAY_UPDATE)
        {
            GameManager.getInstance().startCricketGame();
        }

        tempAction = availableBowlers[selectedBowler];
        tempAction.status = BowlerStatus.BOWLER_PREVIOUS_OVER;
        tempAction.remainingOvers--;
        availableBowlers[selectedBowler] = tempAction;
        // Clears the highlight, stops Update and resets the timer until the picker is shown again.
        selectedRow = -1;
        enabled = false;
        updateTime = 0;
    }

    public void selectAiBowler()
    {
        bool isSearching = true;
        // Searches from the last row upwards for the first AVAILABLE bowler; with statuses [A, A,
        // P] it picks row 1. If none is available it falls back to the last row.
        int bowlerRow = availableBowlers.Count - 1;
        do
        {
            if (availableBowlers[bowlerRow].status == BowlerStatus.BOWLER_AVAILABLE)
            {
                isSearching = false;
            }
            else
            {
                bowlerRow--;
            }
            if (bowlerRow < 0)
            {
                isSearching = false;
                bowlerRow = availableBowlers.Count - 1;
            }
        } while (isSearching);
        selectedRow = bowlerRow;
        onSelect();
        // After picking a bowler for the AI, also sets the AI's field.
        GameManager.getInstance().GetComponent<UIController>().fieldSettings.GetComponent<FieldSettings>().selectAiFielding();
    }

    public void resetAllRows()
    {
        // Resets every child of the container, including hidden rows, to clickable and
        // unhighlighted.
        foreach (Transform row in bowlerRowsContainer)
        {
            row.GetComponent<Button>().interactable = true;
            row.GetComponent<BatsmaSelectionRow>().setUncliked();
        }
    }
}

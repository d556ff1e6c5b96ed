/*
 * Fills the dismissal card with the current batsman's name, runs and balls played. The values are
 * read by playerId from the batting side's player data and stats; show and hide toggle the card's
 * own object.
 */
using UnityEngine;

using UnityEngine.UI;

public class BatsmanOutInfo : MonoBehaviour {


    public Text batsmanNameLabel;
    public Text batsmanRunsLabel;
    public Text batsmanBallsLabel;

    void Start () {
	
	}


    public void updateBatsmanOutInfo()
    {

        int batsmanId = GameManager.getInstance().batsman.getCurrentBatsmanInfo().playerId;

        // isUserBatting picks the user-team arrays; otherwise the AI-team arrays are read with the
        // same id.
        if (GameManager.getInstance().isUserBatting)
        {
            batsmanNameLabel.text = GameManager.getInstance().userTeamPlayersData[batsmanId].playerName;
            batsmanRunsLabel.text = "Runs   " + GameManager.getInstance().playersStats.userTeamStats[batsmanId].runsScored;
            batsmanBallsLabel.text = "Balls  " + GameManager.getInstance().playersStats.userTeamStats[batsmanId].ballsPlayed;
        }
        else
        {
            batsmanNameLabel.text = GameManager.getInstance().aiTeamPlayersData[batsmanId].playerName;
            batsmanRunsLabel.text = "Runs   " + GameManager.getInstance().playersStats.aiTeamStats[batsmanId].runsScored;
            batsmanBallsLabel.text = "Balls  " + GameManager.getInstance().playersStats.aiTeamStats[batsmanId].ballsPlayed;
        }

        // Logs the name only after all three labels are filled.
        Debug.Log("updateBatsmanOutInfo = "+ batsmanNameLabel.text);
    }

    public void showBatsmanOutInfo()
    {
        this.gameObject.SetActive(true);
    }

    public void hideBatsmanOutInfo()
    {
        this.gameObject.SetActive(false);
    }
}

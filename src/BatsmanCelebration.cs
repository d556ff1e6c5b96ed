/*
 * Fills a milestone card for the current batsman from GameManager. It shows the name, runs and
 * balls from the batting side's player data and stats, plus a 50 or 100 sprite chosen by the run
 * count; show and hide toggle the card's own object.
 */
using UnityEngine;

using UnityEngine.UI;
public class BatsmanCelebration : MonoBehaviour {



    public Text batsmanNameLabel;
    public Text batsmanRunsLabel;
    public Text batsmanBallsLabel;
    public Image celebrationImage;

    public Sprite image_50;
    public Sprite image_100;


    void Start () {
	
	}

    public void updateBatsmanOutInfo()
    {

        // The same playerId indexes both the player data array and the stats array of whichever
        // side is batting.
        int batsmanId = GameManager.getInstance().batsman.getCurrentBatsmanInfo().playerId;

        int runs_scored = 0;

        if (GameManager.getInstance().isUserBatting)
        {
            batsmanNameLabel.text = GameManager.getInstance().userTeamPlayersData[batsmanId].playerName;
            runs_scored = GameManager.getInstance().playersStats.userTeamStats[batsmanId].runsScored;
            batsmanBallsLabel.text = "Balls  " + GameManager.getInstance().playersStats.userTeamStats[batsmanId].ballsPlayed;
        }
        else
        {
            batsmanNameLabel.text = GameManager.getInstance().aiTeamPlayersData[batsmanId].playerName;
            runs_scored = GameManager.getInstance().playersStats.aiTeamStats[batsmanId].runsScored;
            batsmanBallsLabel.text = "Balls  " + GameManager.getInstance().playersStats.aiTeamStats[batsmanId].ballsPlayed;
        }

        batsmanRunsLabel.text = "Runs   " + runs_scored;


        // Any score under 100 gets the 50 image, so 73 runs shows image_50, while 100 or more
        // shows image_100.
        if(runs_scored < 100)
        {
            celebrationImage.sprite = image_50;
        }
        else
        {
            celebrationImage.sprite = image_100;
        }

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

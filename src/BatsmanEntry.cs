/*
 * Fills the incoming-batsman card with the current batsman's name, handedness and batting_avg,
 * shown as a skill figure. A second panel describes the partner, taken from the other slot of
 * batsman.batsmanInfo according to currentStrikeId. That panel is shown only during the first
 * partnership while the user bats, and is hidden when the AI bats or a later partnership is in
 * progress. showBatsmanOutInfo and hideBatsmanOutInfo toggle the whole card.
 */
using UnityEngine;

using UnityEngine.UI;

public class BatsmanEntry : MonoBehaviour {


    public Text batsmanNameLabel;
    public Text batsmanRunsLabel;
    public Text batsmanBallsLabel;

    public Text batsmanNameLabel_2;
    public Text batsmanRunsLabel_2;
    public Text batsmanBallsLabel_2;

    public GameObject batsman_info_2;
    public GameObject batsman_img_2;

    void Start () {

    }
	
	void Update () {
	
	}


    public void updateBatsmanOutInfo()
    {

        // playerId indexes the batting side's player data, chosen by isUserBatting.
        int batsmanId = GameManager.getInstance().batsman.getCurrentBatsmanInfo().playerId;

        if (GameManager.getInstance().isUserBatting)
        {
            batsmanNameLabel.text = GameManager.getInstance().userTeamPlayersData[batsmanId].playerName;
        }
        else
        {
            batsmanNameLabel.text = GameManager.getInstance().aiTeamPlayersData[batsmanId].playerName;
        }

        if (GameManager.getInstance().batsman.getCurrentBatsmanInfo().isRightHand)
        {
            batsmanRunsLabel.text = "Right Hand Batsman";
        }
        else
        {
            batsmanRunsLabel.text = "Left Hand Batsman";
        }

        // The batsman's batting_avg is what appears under the "Skill" caption.
        batsmanBallsLabel.text = "Skill  " + GameManager.getInstance().batsman.getCurrentBatsmanInfo().batting_avg;

        Batsman.BatsmanInfo[] batsman_info = GameManager.getInstance().batsman.batsmanInfo;

        int strike_id = GameManager.getInstance().batsman.currentStrikeId;

        // Only partnership index 0 considers the partner panel; any other index hides both partner
        // objects.
        if (GameManager.getInstance().batsman.currentPartnershipIndex == 0)
        {
            // With strike on slot 0 the partner shown is slot 1; any other strike id shows slot 0.
            if (strike_id == 0)
            {
                int playerId_2 = batsman_info[1].playerId;

                // A playerId of -1 marks an empty slot; in that case neither partner object is
                // touched and keeps its previous active state.
                if (playerId_2 > -1)
                {
                    if (GameManager.getInstance().isUserBatting)
                    {
                        batsmanNameLabel_2.text = GameManager.getInstance().userTeamPlayersData[playerId_2].playerName;
                        batsmanRunsLabel_2.text = batsman_info[1].isRightHand ? "Right Hand Batsman" : "Left Hand Batsman";
                        batsmanBallsLabel_2.text = "Skill   " + batsman_info[1].batting_avg;

                        batsman_info_2.SetActive(true);
                        batsman_img_2.SetActive(true);

                    }
                    else
                    {
                        // When the AI bats, the partner panel is hidden even though the slot is
                        // filled.
                        batsman_info_2.SetActive(false);
                        batsman_img_2.SetActive(false);
                    }

                }


            }
            else
            {
                int playerId_1 = batsman_info[0].playerId;

                if (playerId_1 > -1)
                {
                    if (GameManager.getInstance().isUserBatting)
                    {
                        batsmanNameLabel_2.text = GameManager.getInstance().userTeamPlayersData[playerId_1].playerName;
                        batsmanRunsLabel_2.text = batsman_info[0].isRightHand ? "Right Hand Batsman" : "Left Hand Batsman";
                        batsmanBallsLabel_2.text = "Skill   " + batsman_info[0].batting_avg;

                        batsman_info_2.SetActive(true);
                        batsman_img_2.SetActive(true);
                    }
                    else
                    {
                        batsman_info_2.SetActive(false);
                        batsman_img_2.SetActive(false);
                    }
                }
            }
        }
        else
        {
            batsman_info_2.SetActive(false);
            batsman_img_2.SetActive(false);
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

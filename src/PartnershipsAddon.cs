/*
 * Pop-up for the current batting partnership: the two batsmen's names, each one's runs and the
 * combined total. checkAvailability reads the partnership at the batsman's currentPartnershipIndex
 * from the match record, always filling the labels. It reports true only when the total passes a
 * rising threshold. showAddonItem and hideAddonItem just toggle the object.
 */
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;


public class PartnershipsAddon : MonoBehaviour, AddOnItem
{
    public Text batsman_1_name;
    public Text batsman_2_name;
    public Text batsman_1_runs;
    public Text batsman_2_runs;
    public Text totalParnershipRuns;

    /// <summary>
    /// Run threshold that must be exceeded to offer the pop-up; it jumps upward each time it is
    /// passed, and resetAchievement returns it to 10.
    /// </summary>
    int achievementTarget = 10;

    void Start ()
    {
        achievementTarget = 10;
    }
	
	void Update ()
    {
	
	}

    /// <summary>
    /// Reads the AI team's partnership first, then overwrites every value with the user team's when
    /// the user is batting. The index must therefore be valid for aiTeamPartnership in both cases.
    /// </summary>
    public bool checkAvailability()
    {
        bool available = false;

        int currentPartnershipIndex = GameManager.getInstance().batsman.currentPartnershipIndex;
        int partnerShipRuns = GameManager.getInstance()._rmsManager.currentMatchRms.aiTeamPartnership[currentPartnershipIndex].totalRuns;
        
        int batsman_1_runs = GameManager.getInstance()._rmsManager.currentMatchRms.aiTeamPartnership[currentPartnershipIndex].batsman_1_runs;
        int batsman_2_runs = GameManager.getInstance()._rmsManager.currentMatchRms.aiTeamPartnership[currentPartnershipIndex].batsman_2_runs;

        int batsman_1_id = GameManager.getInstance()._rmsManager.currentMatchRms.aiTeamPartnership[currentPartnershipIndex].batsman_1;
        int batsman_2_id = GameManager.getInstance()._rmsManager.currentMatchRms.aiTeamPartnership[currentPartnershipIndex].batsman_2;

        string batsman1Name = string.Empty;
        string batsman2Name = string.Empty;

        bool valid = true;

        // Ids 0 through 10 cover eleven players; anything else leaves the name empty and marks the
        // entry invalid.
        if (batsman_1_id > -1 && batsman_1_id < 11)
        {
           batsman1Name = GameManager.getInstance().aiTeamPlayersData[batsman_1_id].playerName;
        }
        else
        {
            valid = false;
        }


        if (batsman_2_id> -1 && batsman_2_id< 11)
        {
            batsman2Name = GameManager.getInstance().aiTeamPlayersData[batsman_2_id].playerName;
        }
        else
        {
            valid = false;
        }

        if (GameManager.getInstance().isUserBatting)
        {
            // Restarts validity so bad AI-side ids cannot block the user-team check.
            valid = true;
            partnerShipRuns = GameManager.getInstance()._rmsManager.currentMatchRms.userTeamPartnership[currentPartnershipIndex].totalRuns;

            batsman_1_runs = GameManager.getInstance()._rmsManager.currentMatchRms.userTeamPartnership[currentPartnershipIndex].batsman_1_runs;
            batsman_2_runs = GameManager.getInstance()._rmsManager.currentMatchRms.userTeamPartnership[currentPartnershipIndex].batsman_2_runs;

            batsman_1_id = GameManager.getInstance()._rmsManager.currentMatchRms.userTeamPartnership[currentPartnershipIndex].batsman_1;
            batsman_2_id = GameManager.getInstance()._rmsManager.currentMatchRms.userTeamPartnership[currentPartnershipIndex].batsman_2;

            if (batsman_1_id > -1 && batsman_1_id < 11)
            {
                batsman1Name = GameManager.getInstance().userTeamPlayersData[batsman_1_id].playerName;
            }
            else
            {
                valid = false;
            }

            if (batsman_2_id > -1 && batsman_2_id < 11)
            {
                batsman2Name = GameManager.getInstance().userTeamPlayersData[batsman_2_id].playerName;
            }
            else
            {
                valid = false;
            }
        }

        if (partnerShipRuns > achievementTarget && valid)
        {
            available = true;

            // Integer division rounds up to the next multiple of the current target. Example:
            // target 10 with 23 runs gives (2+1)*10 = 30; then 31 runs gives (1+1)*30 = 60, so
            // steps widen as the target grows.
            achievementTarget = (partnerShipRuns / achievementTarget + 1) * achievementTarget;
        }

        
        totalParnershipRuns.text = "Total Runs " + partnerShipRuns;

        batsman_1_name.text = batsman1Name;
        batsman_2_name.text = batsman2Name;

        // The this. prefix is needed because the local ints above share these fields' names.
        this.batsman_1_runs.text = string.Empty + batsman_1_runs;
        this.batsman_2_runs.text = string.Empty + batsman_2_runs;

        Debug.Log("partnerShipRuns  " + partnerShipRuns);

        return available;
    }

    public void showAddonItem()
    {
        this.gameObject.SetActive(true);
    }
    public void hideAddonItem()
    {
        this.gameObject.SetActive(false);
    }
    public bool getIsActive()
    {
        return this.gameObject.activeInHierarchy;
    }

    public void resetAchievement()
    {
        achievementTarget = 10;
    }
}

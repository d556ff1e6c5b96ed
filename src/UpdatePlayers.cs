/*
 * Runs the player upgrade screen for the 11 saved multiplayer players. showUpdatePlayers fills the
 * list rows with names and doubled skills, onSelectPlayer moves the row highlight, and
 * onUpdatePlayer opens the detail panel through showPlayerDetails, which loads the selected player
 * into currentPlayerdata and zeroes the fees. The hand toggles and +5 skill buttons edit
 * currentPlayerdata and add to battingFee or bowlingFee, and updateFills recomputes and shows the
 * total by comparing hands with the saved player. onSaveBtn charges that total and stores the
 * edited player, and the reset methods undo one skill's edits.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdatePlayers : MonoBehaviour {

	/// <summary>
	/// Player list taken from saved data in showUpdatePlayers; the reset methods read stored skills
	/// from it.
	/// </summary>
	private GameManager.TeamPlayersData[] playersData;

	public GameObject playerUpdateObj;
	public GameObject allPlayersObj;
	public GameObject coinsNotificationObj;


	public Sprite selectedRowSprite;
	public Sprite normalRowSprite;

	public InputField playerNameLabel;

	public Text battingSkillLabel;
	public Text bowlingSkillLabel;

	public Image bowlingSkillFill;
	public Image battingSkillFill;

	private int selectedPlayer;

	/// <summary>
	/// Base fee of 100 is included in every total, so saving with no changes still costs 100.
	/// </summary>
	private int coinsToPay;
	private int battingFee;
	private int bowlingFee;

	public Text coinsToPayLabel; 

	public Button bowlingUpdateBtn;
	public Button battingUpdateBtn;

	private int updateBowlingSkill;
	private int upadtedBattingSkill;

	public GameObject rightHandBatOption;
	public GameObject leftHandBatOption;

	public GameObject rightHandBowlOption;
	public GameObject leftHandBowlOption;

	GameManager.TeamPlayersData currentPlayerdata;

	// Use this for initialization
	void Start () {

	}

	public Transform playersContainer;

	public void showUpdatePlayers()
	{
		coinsNotificationObj.SetActive(false);

		playersData = GameManager.getInstance()._rmsManager.userGameData.multiplayerPlayers;
		// Unhighlights the previously selected row before the selection goes back to row 0.
		setUnSelected();

		selectedPlayer = 0;
		coinsToPay = 100;
		battingFee = 0;
		bowlingFee = 0;
		setSelected ();
		updateFills ();
		this.gameObject.SetActive(true);
		playerUpdateObj.SetActive (false);
		allPlayersObj.SetActive (true);

		// Fills exactly 11 rows, so playersContainer needs at least 11 children and the data at
		// least 11 players; skills are shown doubled.
		for (int i = 0; i<11; i++) 
		{
			playersContainer.GetChild(i).GetChild(0).GetComponent<Text>().text = playersData[i].playerName;
			playersContainer.GetChild(i).GetChild(1).GetComponent<Text>().text = ""+playersData[i].battingSkill*2;
			playersContainer.GetChild(i).GetChild(2).GetComponent<Text>().text = ""+playersData[i].bowlingSkill*2;
		}
	}

	public void onUpdatePlayer()
	{
		showPlayerDetails ();
		coinsNotificationObj.SetActive(false);
		playerUpdateObj.SetActive (true);
		allPlayersObj.SetActive (false);
	}

	public void onSelectPlayer(int id)
	{
		setUnSelected ();
		selectedPlayer = id;
		setSelected ();
	}

	public void setSelected()
	{
		playersContainer.GetChild(selectedPlayer).GetComponent<Image>().sprite = selectedRowSprite;
	}

	public void setUnSelected()
	{
		playersContainer.GetChild(selectedPlayer).GetComponent<Image>().sprite = normalRowSprite;
	}

	public void onUpdateBattingHand()
	{
		if (currentPlayerdata.battingHand == 'R') {
			currentPlayerdata.battingHand = 'L';
		} else {
			currentPlayerdata.battingHand = 'R';
		}
		updateFills ();
	}

	public void onUpdateBowlerHand()
	{
		if (currentPlayerdata.bowlingHand == 'R') {
			currentPlayerdata.bowlingHand = 'L';
		} else {
			currentPlayerdata.bowlingHand = 'R';
		}
		updateFills ();
	}

	public void onUpdateBattingSkill()
	{
		float increaseBy = 5;
		// Raises skill by 5 up to 50 and charges 10 coins per point of the new value, e.g. 42 to
		// 47 adds 470, 47 to 50 adds 500, and at 50 nothing is added.
		float skillValue = Mathf.Clamp (currentPlayerdata.battingSkill+increaseBy, 0, 50);
		if(skillValue>currentPlayerdata.battingSkill)
		{
			battingFee+= ((int)skillValue)*10;
		}
		currentPlayerdata.battingSkill = skillValue;
		updateFills ();

		if (currentPlayerdata.battingSkill >= 50) 
		{
			// Disabling the Button component at the cap stops further clicks.
			battingUpdateBtn.enabled = false;
		} else {
			battingUpdateBtn.enabled = true;

		}
	}

	public void onUpdateBowlingSkill()
	{
		float increaseBy = 5;
		float skillValue = Mathf.Clamp (currentPlayerdata.bowlingSkill+increaseBy, 0, 50);
		if(skillValue>currentPlayerdata.bowlingSkill)
		{
			skillValue = Mathf.Clamp (skillValue, 0, 50);
			bowlingFee+= ((int)skillValue)*10;
		}
		currentPlayerdata.bowlingSkill = (skillValue);
		updateFills ();
		if (currentPlayerdata.bowlingSkill >= 50)
		{
			bowlingUpdateBtn.enabled = false;
		} else {
			bowlingUpdateBtn.enabled = true;

		}
	}

	public void showPlayerDetails()
	{
		GameManager.TeamPlayersData playerdata = GameManager.getInstance()._rmsManager.userGameData.multiplayerPlayers [selectedPlayer];
		currentPlayerdata = playerdata;
		coinsToPay = 100;
		battingFee=0;
		bowlingFee = 0;

		playerNameLabel.text = playerdata.playerName;
		// Stored skill runs 0–50 and is shown doubled, so skill 35 fills 70 / 100 = 0.7.
		bowlingSkillFill.fillAmount = (playerdata.bowlingSkill*2)/100;
		battingSkillFill.fillAmount = (playerdata.battingSkill*2)/100;
		bowlingSkillLabel.text = ""+playerdata.bowlingSkill*2;
		battingSkillLabel.text = ""+playerdata.battingSkill*2;

		bowlingUpdateBtn.enabled = true;
		battingUpdateBtn.enabled = true;

		updateFills ();
	}

	void updateFills()
	{
		int fees = coinsToPay;

		// Each hand that differs from the saved player adds 100, e.g. a changed batting hand plus
		// batting 40 to 45 totals 100 + 100 + 450 = 650.
		if (currentPlayerdata.battingHand!= GameManager.getInstance()._rmsManager.userGameData.multiplayerPlayers[selectedPlayer].battingHand) {
			fees += 100;
		}

		if (currentPlayerdata.bowlingHand!= GameManager.getInstance()._rmsManager.userGameData.multiplayerPlayers[selectedPlayer].bowlingHand) {
			fees += 100;
		}

		fees += battingFee;
		fees += bowlingFee;

		coinsToPayLabel.text = "Coins To Pay: "+fees;
		battingSkillFill.fillAmount = (currentPlayerdata.battingSkill*2)/100;
		battingSkillLabel.text = ""+currentPlayerdata.battingSkill*2;

		bowlingSkillFill.fillAmount = (currentPlayerdata.bowlingSkill*2)/100;
		bowlingSkillLabel.text = ""+currentPlayerdata.bowlingSkill*2;

		// Bowling shows the option for the other hand, while batting shows the option for the
		// current one.
		if(currentPlayerdata.bowlingHand== 'R'){
			leftHandBowlOption.SetActive(true);
			rightHandBowlOption.SetActive(false);
		}else{
			leftHandBowlOption.SetActive(false);
			rightHandBowlOption.SetActive(true);
		}
		if(currentPlayerdata.battingHand== 'R'){
			rightHandBatOption.SetActive(true);
			leftHandBatOption.SetActive(false);
		}else{
			rightHandBatOption.SetActive(false);
			leftHandBatOption.SetActive(true);
		}

	}

	public void onSaveBtn()
	{
		// Recomputes the same total as updateFills rather than reading the label.
		int fees = coinsToPay;

		if (currentPlayerdata.battingHand!= GameManager.getInstance()._rmsManager.userGameData.multiplayerPlayers[selectedPlayer].battingHand) {
			fees += 100;
		}

		if (currentPlayerdata.bowlingHand!= GameManager.getInstance()._rmsManager.userGameData.multiplayerPlayers[selectedPlayer].bowlingHand) {
			fees += 100;
		}

		fees += battingFee;
		fees += bowlingFee;

		// A balance equal to the fee is accepted; a shortfall only shows the notification and
		// changes nothing.
		if(fees> GameManager.getInstance()._rmsManager.userGameData.coinsEarned)
		{
			coinsNotificationObj.SetActive(true);
			return;

		}
		// Commits the edited player and deducts the fee; showUpdatePlayers then reloads the list,
		// resets selection to row 0 and zeroes the fees before the data is saved.
		GameManager.getInstance()._rmsManager.userGameData.multiplayerPlayers [selectedPlayer] = currentPlayerdata;
		GameManager.getInstance()._rmsManager.userGameData.coinsEarned-=fees;

		showUpdatePlayers ();

		GameManager.getInstance()._rmsManager.SaveData();

		// About an 80% chance of a video ad after a save.
		if(Random.Range(0,100)<80)
		{
			GameManager.getInstance().GetComponent<AdmobIntegration>().showVideoAdOnly();	
		}
	}

	public void onCancelBtn()
	{
		playerUpdateObj.SetActive (false);
		allPlayersObj.SetActive (true);
	}

	public void onGetCoinsBtn()
	{
		this.gameObject.SetActive(false);
		GameManager.getInstance().GetComponent<UIController>().mainMenuObj.GetComponent<MainMenu>().setCurrentTab((int)MainMenu.MainMenuTab.TAB_SHOP_MENU);
	}

	public void onCancelCoinsBtn()
	{
		this.gameObject.SetActive(false);

	}

	public void setPalyerName()
	{
		currentPlayerdata.playerName = playerNameLabel.text;
		Debug.Log(" playerNameLabel.text= "+playerNameLabel.text);
	}

	public void onClosePlayersUpdate()
	{
		GameManager.getInstance().GetComponent<UIController>().mainMenuObj.GetComponent<MainMenu>().setCurrentTab((int)MainMenu.MainMenuTab.TAB_SERIES_MENU);
		this.gameObject.SetActive(false);
		GameManager.getInstance().showInterstitialAd();

	}


	public void resetBowlingSkill()
	{
		// Restores the stored skill and drops the bowling fee so far, then refreshes the total.
		currentPlayerdata.bowlingSkill = playersData [selectedPlayer].bowlingSkill;
		bowlingFee = 0;
		updateFills() ;
	}

	public void resetBattingSkill()
	{
		currentPlayerdata.battingSkill =  playersData [selectedPlayer].battingSkill;	
		battingFee = 0;
		updateFills() ;
	}

}

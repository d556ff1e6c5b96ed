/*
 * Runs an in-game panel for choosing one of 16 fielding layouts, each a set of 11 marker positions
 * drawn on a mini ground, and for buying extra matches that unlock a layout.
 * initiateFielderSettings must run first, because it fetches the Animator, hides the controls and
 * fills the position table. Opening the panel pauses the game. The arrow buttons move a preview
 * index, tempFieldSetting, which drives both the drawn markers and the lock state read from the
 * saved per-layout match counts. Done copies the preview into currentFieldSetting, Cancel resets
 * the preview from it, and both then ask the fielder manager to refresh. The purchase panel
 * adjusts availableMatches, prices the difference in coins and writes it to the saved data.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class FieldSettings : MonoBehaviour {
	
	/// <summary>
	/// Indexed [layout, fielder]. initiateFielderSettings fills it as 16 by 11, in the units later
	/// written to the markers' anchoredPosition.
	/// </summary>
	public Vector2[,] fielderPositions;

	/// <summary>
	/// The layout in force. It changes only through Done, selectAiFielding and
	/// initiateFielderSettings.
	/// </summary>
	public int currentFieldSetting;
	/// <summary>
	/// The layout being previewed while the panel is open. The arrows move it, and
	/// updateFielderPositions, updateItems and the purchase code all read it.
	/// </summary>
	private int tempFieldSetting;

	/// <summary>
	/// Width and height of the pitch RectTransform, taken in initiateFielderSettings. Only the
	/// height is used, to flip the stored y coordinates.
	/// </summary>
	public Vector2 miniGroundSize;

	public GameObject leftArrowBtn;
	public GameObject rightArrowBtn;
	public GameObject doneBtn;
	public GameObject cancelFieldSettingsBtn;
	public GameObject fieldSettingsBg;

	/// <summary>
	/// Assigned in initiateFielderSettings. The integer anim_id is set to 1 when the panel opens
	/// and to 0 when it closes.
	/// </summary>
	Animator _animator;

	/// <summary>
	/// Set to 16 together with the table, matching its first dimension. It bounds the right arrow
	/// and the random AI pick.
	/// </summary>
	public int totalFieldSettings;

	public bool isFieldSettingsActive;

	public List<RectTransform> _fielderObjs;
	public GameObject pitchObj;

	public GameObject lockIconObj;

	public GameObject unlockFieldSettingsBtn;

	public GameObject updateFieldSettingsBtn;
	public GameObject updateFieldingObj;

	public GameObject notificationObj;
	public GameObject updateLeftArrowBtn;

	public Text unlockHeadingLable;
	public Text availableMatchesLabel;
	public Text updateMatchesLabel;
	public Text coinsToPayLabel;

	/// <summary>
	/// Shared by two flows. updateItems loads the saved count for the previewed layout into it, and
	/// the purchase panel then raises or lowers it as the proposed new count.
	/// </summary>
	private int availableMatches;


	/// <summary>
	/// Empty. Setup lives in initiateFielderSettings, which has to be called before anything else
	/// here because it assigns _animator and the position table.
	/// </summary>
	void Awake()
	{

	}

	public void updateFielderPositions()
	{
		// Expects at least 11 entries in _fielderObjs. Each marker gets the stored x and the
		// ground height minus the stored y, so the table's y runs from the opposite edge. For
		// example, with a ground 400 high, a stored (202,147) is placed at (202,253).
		for (int i = 0; i < 11; i++) {
			_fielderObjs[i].anchoredPosition = new Vector2 (fielderPositions [tempFieldSetting,i].x,miniGroundSize.y - fielderPositions [tempFieldSetting,i].y);
		}
	}

	public void onRightBtn()
	{
		// There is no bounds check here. Staying within 0..15 depends on updateItems hiding the
		// right arrow on the last layout.
		tempFieldSetting++;
		updateItems ();
		updateFielderPositions ();
	}

	public void onLeftBtn()
	{
		// There is no bounds check here either. It relies on updateItems hiding the left arrow on
		// layout 0.
		tempFieldSetting--;
		updateItems ();
		updateFielderPositions ();
	}

	public void updateItems()
	{


		// The left arrow hides only on layout 0. The right arrow hides once the index exceeds 14,
		// which with 16 layouts is only on layout 15.
		if (tempFieldSetting < 1) {
			leftArrowBtn.SetActive (false);
		} else {
			leftArrowBtn.SetActive (true);
		}

		if (tempFieldSetting > totalFieldSettings -2) {
			rightArrowBtn.SetActive (false);
		} else {
			rightArrowBtn.SetActive	(true);
		}

		// The saved value for each layout is its count of available matches. A count of 0 or less
		// shows the lock icon.
		availableMatches = GameManager.getInstance ().GetComponent<RmsManager> ().userGameData.fieldSettings [tempFieldSetting];

		if (GameManager.getInstance().GetComponent<RmsManager> ().userGameData.fieldSettings.Count > tempFieldSetting) {
			if (availableMatches > 0) {
				lockIconObj.SetActive (false);
			}
			else {
				lockIconObj.SetActive (true);
			}
		}

		// Done shows only while the lock icon is not active in the hierarchy, so a locked layout
		// cannot be confirmed.
		doneBtn.SetActive (!lockIconObj.activeInHierarchy);

		unlockHeadingLable.gameObject.SetActive (true);
		availableMatchesLabel.text = "Available Matches  " + availableMatches;

		// In multiplayer the unlock and update buttons are left as they were. Otherwise a locked
		// layout offers the unlock button and an unlocked one offers the update button.
		if (GameManager.getInstance().getGameMode() != GameManager.GameModes.MULTIPLAYER) {

			if (availableMatches < 1) {
				unlockHeadingLable.text = "Locked";
				unlockFieldSettingsBtn.SetActive (true);
				updateFieldSettingsBtn.SetActive (false);
			} else {
				unlockHeadingLable.text = "UnLocked";
				unlockFieldSettingsBtn.SetActive (false);
				updateFieldSettingsBtn.SetActive (true);
			}
		}

		// Above 35 available matches, the count label and both purchase buttons are hidden in
		// every game mode.
		if(availableMatches>35)
		{
			availableMatchesLabel.gameObject.SetActive (false);
			unlockFieldSettingsBtn.SetActive (false);
			updateFieldSettingsBtn.SetActive (false);
		}
		else
		{
			availableMatchesLabel.gameObject.SetActive (true);
		}

	}


	public void enableFieldSettings()
	{
		// Pauses the game and disables this object's own Button so the panel cannot be reopened
		// while it is open. The arrows and Done are not shown here; onDoneAnimation turns them on.
		isFieldSettingsActive = true;
		_animator.SetInteger ("anim_id", 1);
		GameManager.getInstance ().onPause ();
		GetComponent<Button> ().enabled = false;
		GameManager.getInstance ().GetComponent<UIController> ().pauseMenuObj.SetActive (false);
		updateFieldingObj.SetActive (false);

	}

	public void onFieldSettingsDone()
	{
		// Hides the panel controls, resumes the game and re-enables the opener button.
		isFieldSettingsActive = false;
		_animator.SetInteger ("anim_id",0);
		leftArrowBtn.SetActive (false);
		rightArrowBtn.SetActive (false);
		doneBtn.SetActive (false);
		GetComponent<Button> ().enabled = true;
		GameManager.getInstance ().onResume ();

		// Commits the preview before calling the fielder manager's refresh. The mini-ground
		// markers already show this layout, so they are not redrawn here.
		currentFieldSetting = tempFieldSetting;
		GameManager.getInstance()._fielderManager.updateFielderPositions ();
		GameManager.getInstance().GetComponent<UIController>().pauseMenuObj.SetActive(true);
		updateFieldingObj.SetActive (false);

		unlockHeadingLable.gameObject.SetActive (false);
		availableMatchesLabel.gameObject.SetActive (false);
		unlockFieldSettingsBtn.SetActive (false);
		updateFieldSettingsBtn.SetActive (false);

	}

	public void onCloseFieldSettings()
	{
		// Runs the same close sequence as Done, but throws the preview away instead of committing
		// it.
		isFieldSettingsActive = false;
		_animator.SetInteger ("anim_id",0);
		leftArrowBtn.SetActive (false);
		rightArrowBtn.SetActive (false);
		doneBtn.SetActive (false);
		GetComponent<Button> ().enabled = true;
		GameManager.getInstance ().onResume ();

		// Resets the preview to the committed layout and redraws the markers, so they stop showing
		// the discarded choice.
		tempFieldSetting = currentFieldSetting;
		updateFielderPositions ();
		GameManager.getInstance()._fielderManager.updateFielderPositions ();
		GameManager.getInstance().GetComponent<UIController>().pauseMenuObj.SetActive(true);
		updateFieldingObj.SetActive (false);

		// Unlike Done, this also hides the lock icon.
		lockIconObj.SetActive (false);
		unlockHeadingLable.gameObject.SetActive (false);
		availableMatchesLabel.gameObject.SetActive (false);
		unlockFieldSettingsBtn.SetActive (false);
		updateFieldSettingsBtn.SetActive (false);
	}

	public void onDoneAnimation()
	{
		// Turns on both arrows and Done, then updateItems hides whichever ones the current index
		// and lock state rule out.
		leftArrowBtn.SetActive (true);
		rightArrowBtn.SetActive (true);
		
		doneBtn.SetActive (true);
		updateItems ();

	}



	public void selectAiFielding()
	{
		// Random.Range with int arguments excludes the upper bound, so this picks a layout from 0
		// to 15. Both indices are set so the preview and the committed layout agree.
		currentFieldSetting = UnityEngine.Random.Range (0, totalFieldSettings);
		tempFieldSetting = currentFieldSetting;
		updateFielderPositions ();
		GameManager.getInstance()._fielderManager.updateFielderPositions ();
	}

	public void showFieldSettings(bool canShow)
	{
		// The opener button is enabled only when the user is not batting.
		gameObject.SetActive (canShow);
		if (GameManager.getInstance ().isUserBatting) {
			GetComponent<Button>().enabled=false;
		}
		else
		{
			GetComponent<Button>().enabled=true;
		}
	}

	public void onUpdateFieldingRightBtn()
	{
		// The purchase panel arrows change the proposed count and reprice it. Only the left arrow
		// has a limit, which updateUnlockUI applies.
		availableMatches++;
		updateUnlockUI ();
	}

	public void onUpddateFieldingLeftBtn()
	{
		availableMatches--;
		updateUnlockUI ();
	}

	private void updateUnlockUI()
	{
		// The price is 50 coins per match above the saved count, plus 50. For saved 0 and proposed
		// 2, innings is 2 and the price is (200+100)/2 = 150. Saved 3 and proposed 5 also costs
		// 150.
		int innings = availableMatches - GameManager.getInstance()._rmsManager.userGameData.fieldSettings [tempFieldSetting];
		int coins = ((innings * 100) + 100)/2;
		coinsToPayLabel.text = "" + coins;
		updateMatchesLabel.text = availableMatches + " Matches";
		// The left arrow hides once the proposal falls below the saved count plus 2, so it can
		// lower the count no further than saved+1. For saved 3, a proposal of 5 shows the arrow
		// and a proposal of 4 hides it.
		if (availableMatches < (GameManager.getInstance()._rmsManager.userGameData.fieldSettings [tempFieldSetting]+2)) {
			updateLeftArrowBtn.SetActive (false);
		} else {
			updateLeftArrowBtn.SetActive (true);
		}
	}

	public void onUpdateFieldingBtn()
	{
		// Starts the proposal at the saved count, or at 2 when the saved count is below 1. For
		// saved 3 the opening proposal is 3, priced at 50 coins.
		availableMatches =GameManager.getInstance()._rmsManager.userGameData.fieldSettings [tempFieldSetting];
		updateFieldingObj.SetActive (true);
		updateFieldingObj.transform.GetChild (0).gameObject.SetActive (true);
		notificationObj.SetActive (false);
		if (availableMatches < 1) {
			availableMatches = 2;
		}
		updateUnlockUI ();
	}

	public void onUnlockFieldingBtn()
	{
		// Unlocking always starts from a proposal of 2.
		availableMatches = 2;
		updateFieldingObj.SetActive (true);
		updateFieldingObj.transform.GetChild (0).gameObject.SetActive (true);
		notificationObj.SetActive (false);
		updateUnlockUI ();
	}

	/// <summary>
	/// Closes the purchase panel and its first child, and leaves the notification as it is.
	/// </summary>
	public void onCancelSaving()
	{
		updateFieldingObj.SetActive (false);
		updateFieldingObj.transform.GetChild (0).gameObject.SetActive (false);
	}

	public void onSaveFieldeingUpateBtn()
	{
		// Recomputes the same price that updateUnlockUI displayed.
		int innings = availableMatches - GameManager.getInstance()._rmsManager.userGameData.fieldSettings [tempFieldSetting];
		int coins = ((innings * 100) + 100)/2;
		// The price is taken from coinsEarned only when there are enough coins.
		if (coins > GameManager.getInstance()._rmsManager.userGameData.coinsEarned) {
			// When coins are short, hides the purchase child and shows the notification, and
			// nothing is written.
			updateFieldingObj.transform.GetChild (0).gameObject.SetActive (false);
			notificationObj.SetActive (true);

		}
		else
		{
			// Stores the proposed count and deducts the price. updateItems has to run after this
			// write so the lock icon and label read the new count, and SaveData then persists both
			// changes.
			GameManager.getInstance()._rmsManager.userGameData.fieldSettings [tempFieldSetting] = availableMatches;
			GameManager.getInstance()._rmsManager.userGameData.coinsEarned -= coins;
			updateFieldingObj.transform.GetChild (0).gameObject.SetActive (false);
			updateFieldingObj.SetActive (false);
			updateItems ();
			GameManager.getInstance()._rmsManager.SaveData ();
		}

	}

	/// <summary>
	/// Closes the notification and the purchase panel.
	/// </summary>
	public void onCancelUpdate()
	{
		notificationObj.SetActive (false);
		updateFieldingObj.SetActive (false);
	}


	public void initiateFielderSettings()
	{
		// Resets both indices to layout 0 and hides every panel control, leaving the opener button
		// enabled.
		_animator = GetComponent<Animator> ();
		currentFieldSetting = 0;
		tempFieldSetting = 0;
		lockIconObj.SetActive (false);
		leftArrowBtn.SetActive (false);
		rightArrowBtn.SetActive (false);
		doneBtn.SetActive (false);
		unlockHeadingLable.gameObject.SetActive (false);
		availableMatchesLabel.gameObject.SetActive (false);
		updateFieldingObj.SetActive (false);
		unlockFieldSettingsBtn.SetActive (false);
		cancelFieldSettingsBtn.SetActive (false);
		fieldSettingsBg.SetActive(false);
		GetComponent<Button> ().enabled = true;
	
		// Read here, before updateFielderPositions can use the height to flip y.
		miniGroundSize = new Vector2 (pitchObj.GetComponent<RectTransform> ().rect.width,pitchObj.GetComponent<RectTransform> ().rect.height);

		// Layout 0 places fielders 0 and 1 at (202,147) and (205,259). Every other layout places
		// them at (200,149) and (200,300) and differs only in fielders 2 to 10.
		fielderPositions = new Vector2[16,11];
		totalFieldSettings = 16;
		fielderPositions [0,0] = new Vector2 (202,147);
		fielderPositions [0,1] = new Vector2 (205,259);
		fielderPositions [0,2] = new Vector2 (170,140);
		fielderPositions [0,3] = new Vector2 (94,80);
		fielderPositions [0,4] = new Vector2 (111,167);
		fielderPositions [0,5] = new Vector2 (89,203);
		fielderPositions [0,6] = new Vector2 (99,264);		
		fielderPositions [0,7] = new Vector2 (148,327);
		fielderPositions [0,8] = new Vector2 (319,241);
		fielderPositions [0,9] = new Vector2 (316,188);
		fielderPositions [0,10] = new Vector2 (314,91);

		fielderPositions [1,0] = new Vector2 (200,149);
		fielderPositions [1,1] = new Vector2 (200,300);
		fielderPositions [1,2] = new Vector2 (95,85);
		fielderPositions [1,3] = new Vector2 (93,145);
		fielderPositions [1,4] = new Vector2 (32,229);
		fielderPositions [1,5] = new Vector2 (97,260);
		fielderPositions [1,6] = new Vector2 (142,317);		
		fielderPositions [1,7] = new Vector2 (251,313);
		fielderPositions [1,8] = new Vector2 (282,255);
		fielderPositions [1,9] = new Vector2 (330,153);
		fielderPositions [1,10] = new Vector2 (285,63);


		fielderPositions [2,0] = new Vector2 (200,149);
		fielderPositions [2,1] = new Vector2 (200,300);
		fielderPositions [2,2] = new Vector2 (136,115);
		fielderPositions [2,3] = new Vector2 (23,153);
		fielderPositions [2,4] = new Vector2 (68,210);
		fielderPositions [2,5] = new Vector2 (85,253);
		fielderPositions [2,6] = new Vector2 (120,318);		
		fielderPositions [2,7] = new Vector2 (271,350);
		fielderPositions [2,8] = new Vector2 (270,238);
		fielderPositions [2,9] = new Vector2 (327,141);
		fielderPositions [2,10] = new Vector2 (293,70);



		fielderPositions [3,0] = new Vector2 (200,149);
		fielderPositions [3,1] = new Vector2 (200,300);
		fielderPositions [3,2] = new Vector2 (127,113);
		fielderPositions [3,3] = new Vector2 (87,145);
		fielderPositions [3,4] = new Vector2 (75,204);
		fielderPositions [3,5] = new Vector2 (92,262);
		fielderPositions [3,6] = new Vector2 (99,351);		
		fielderPositions [3,7] = new Vector2 (241,366);
		fielderPositions [3,8] = new Vector2 (333,301);
		fielderPositions [3,9] = new Vector2 (358,157);
		fielderPositions [3,10] = new Vector2 (259,111);


		fielderPositions [4,0] = new Vector2 (200,149);
		fielderPositions [4,1] = new Vector2 (200,300);
		fielderPositions [4,2] = new Vector2 (127,105);
		fielderPositions [4,3] = new Vector2 (87,148);
		fielderPositions [4,4] = new Vector2 (75,204);
		fielderPositions [4,5] = new Vector2 (92,262);
		fielderPositions [4,6] = new Vector2 (152,325);		
		fielderPositions [4,7] = new Vector2 (264,365);
		fielderPositions [4,8] = new Vector2 (345,292);
		fielderPositions [4,9] = new Vector2 (363,176);
		fielderPositions [4,10] = new Vector2 (285,60);



		fielderPositions [5,0] = new Vector2 (200,149);
		fielderPositions [5,1] = new Vector2 (200,300);
		fielderPositions [5,2] = new Vector2 (104,80);
		fielderPositions [5,3] = new Vector2 (46,114);
		fielderPositions [5,4] = new Vector2 (28,184);
		fielderPositions [5,5] = new Vector2 (99,254);
		fielderPositions [5,6] = new Vector2 (126,307);		
		fielderPositions [5,7] = new Vector2 (268,297);
		fielderPositions [5,8] = new Vector2 (290,244);
		fielderPositions [5,9] = new Vector2 (350,155);
		fielderPositions [5,10] = new Vector2 (253,111);




		fielderPositions [6,0] = new Vector2 (200,149);
		fielderPositions [6,1] = new Vector2 (200,300);
		fielderPositions [6,2] = new Vector2 (78,88);
		fielderPositions [6,3] = new Vector2 (83,177);
		fielderPositions [6,4] = new Vector2 (37,244);
		fielderPositions [6,5] = new Vector2 (123,214);
		fielderPositions [6,6] = new Vector2 (123,360);		
		fielderPositions [6,7] = new Vector2 (290,362);
		fielderPositions [6,8] = new Vector2 (290,251);
		fielderPositions [6,9] = new Vector2 (284,170);
		fielderPositions [6,10] = new Vector2 (280,72);



		fielderPositions [7,0] = new Vector2 (200,149);
		fielderPositions [7,1] = new Vector2 (200,300);
		fielderPositions [7,2] = new Vector2 (62,105);
		fielderPositions [7,3] = new Vector2 (96,205);
		fielderPositions [7,4] = new Vector2 (150,296);
		fielderPositions [7,5] = new Vector2 (268,291);
		fielderPositions [7,6] = new Vector2 (291,133);		
		fielderPositions [7,7] = new Vector2 (248,143);
		fielderPositions [7,8] = new Vector2 (300,76);
		fielderPositions [7,9] = new Vector2 (235,134);
		fielderPositions [7,10] =new Vector2 (221,124);


		fielderPositions [8,0] = new Vector2 (200,149);
		fielderPositions [8,1] = new Vector2 (200,300);
		fielderPositions [8,2] = new Vector2 (120,57);
		fielderPositions [8,3] = new Vector2 (106,160);
		fielderPositions [8,4] = new Vector2 (145,296);
		fielderPositions [8,5] = new Vector2 (270,290);
		fielderPositions [8,6] = new Vector2 (376,252);		
		fielderPositions [8,7] = new Vector2 (257,203);
		fielderPositions [8,8] = new Vector2 (298,146);
		fielderPositions [8,9] = new Vector2 (243,140);
		fielderPositions [8,10] = new Vector2 (225,131);

		fielderPositions [9,0] = new Vector2 (200,149);
		fielderPositions [9,1] = new Vector2 (200,300);
		fielderPositions [9,2] = new Vector2 (110,70);
		fielderPositions [9,3] = new Vector2 (100,163);
		fielderPositions [9,4] = new Vector2 (51,301);
		fielderPositions [9,5] = new Vector2 (273,285);
		fielderPositions [9,6] = new Vector2 (257,210);		
		fielderPositions [9,7] = new Vector2 (314,212);
		fielderPositions [9,8] = new Vector2 (302,146);
		fielderPositions [9,9] = new Vector2 (228,132);
		fielderPositions [9,10] =new Vector2 (142,290);


		fielderPositions [10,0] = new Vector2 (200,149);
		fielderPositions [10,1] = new Vector2 (200,300);
		fielderPositions [10,2] = new Vector2 (141,104);
		fielderPositions [10,3] = new Vector2 (96,167);
		fielderPositions [10,4] = new Vector2 (99,241);
		fielderPositions [10,5] = new Vector2 (92,355);
		fielderPositions [10,6] = new Vector2 (300,358);		
		fielderPositions [10,7] = new Vector2 (307,240);
		fielderPositions [10,8] = new Vector2 (314,178);
		fielderPositions [10,9] = new Vector2 (284,129);
		fielderPositions [10,10] =new Vector2 (219,140);


		fielderPositions [11,0] = new Vector2 (200,149);
		fielderPositions [11,1] = new Vector2 (200,300);
		fielderPositions [11,2] = new Vector2 (107,70);
		fielderPositions [11,3] = new Vector2 (101,162);
		fielderPositions [11,4] = new Vector2 (106,243);
		fielderPositions [11,5] = new Vector2 (102,356);
		fielderPositions [11,6] = new Vector2 (296,358);		
		fielderPositions [11,7] = new Vector2 (369,285);
		fielderPositions [11,8] = new Vector2 (314,216);
		fielderPositions [11,9] = new Vector2 (307,159);
		fielderPositions [11,10] =new Vector2 (271,57);		

		fielderPositions [12,0] = new Vector2 (200,149);
		fielderPositions [12,1] = new Vector2 (200,300);
		fielderPositions [12,2] = new Vector2 (120,60);
		fielderPositions [12,3] = new Vector2 (35,152);
		fielderPositions [12,4] = new Vector2 (105,248);
		fielderPositions [12,5] = new Vector2 (123,368);
		fielderPositions [12,6] = new Vector2 (280,284);		
		fielderPositions [12,7] = new Vector2 (370,288);
		fielderPositions [12,8] = new Vector2 (315,179);
		fielderPositions [12,9] = new Vector2 (350,132);
		fielderPositions [12,10] =new Vector2 (258,100);	


		fielderPositions [13,0] = new Vector2 (200,149);
		fielderPositions [13,1] = new Vector2 (200,300);
		fielderPositions [13,2] = new Vector2 (152,109);
		fielderPositions [13,3] = new Vector2 (64,108);
		fielderPositions [13,4] = new Vector2 (50,306);
		fielderPositions [13,5] = new Vector2 (148,303);
		fielderPositions [13,6] = new Vector2 (300,364);		
		fielderPositions [13,7] = new Vector2 (311,234);
		fielderPositions [13,8] = new Vector2 (312,179);
		fielderPositions [13,9] = new Vector2 (350,128);
		fielderPositions [13,10] =new Vector2 (248,140);	

		fielderPositions [14,0] = new Vector2 (200,149);
		fielderPositions [14,1] = new Vector2 (200,300);
		fielderPositions [14,2] = new Vector2 (155,101);
		fielderPositions [14,3] = new Vector2 (25,150);
		fielderPositions [14,4] = new Vector2 (104,253);
		fielderPositions [14,5] = new Vector2 (105,359);
		fielderPositions [14,6] = new Vector2 (300,360);		
		fielderPositions [14,7] = new Vector2 (304,241);
		fielderPositions [14,8] = new Vector2 (386,199);
		fielderPositions [14,9] = new Vector2 (295,132);
		fielderPositions [14,10] =new Vector2 (235,136);	


		fielderPositions [15,0] = new Vector2 (200,149);
		fielderPositions [15,1] = new Vector2 (200,300);
		fielderPositions [15,2] = new Vector2 (110,72);
		fielderPositions [15,3] = new Vector2 (19,174);
		fielderPositions [15,4] = new Vector2 (129,207);
		fielderPositions [15,5] = new Vector2 (58,313);
		fielderPositions [15,6] = new Vector2 (141,381);		
		fielderPositions [15,7] = new Vector2 (283,280);
		fielderPositions [15,8] = new Vector2 (318,219);
		fielderPositions [15,9] = new Vector2 (305,158);
		fielderPositions [15,10] =new Vector2 (254,103);

	}
}

/*
 * Drives the pre-match team and overs picker for quick play and tournament starts.
 * showteamSelection must run first: it picks the team list for the mode, loads one flag sprite per
 * team so that flagSprites and tournamentParticipants share indices, and seeds the user and
 * opponent indices. The arrow handlers move those indices, and updateItems redraws flags, names
 * and arrow visibility from them. updateOvers records the chosen overs slot. onPlaybtn pushes the
 * picks into GameManager or TournamentManager and opens the next screen, onBackBtn returns home,
 * and both destroy this panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TeamSelection : MonoBehaviour
{

	/// <summary>
	/// Set to the first participant on show and handed to TournamentManager at once; onPlaybtn
	/// sends the final pick again in tournament mode.
	/// </summary>
	TournamentManager.TournamentTeamIds userTeam;


	public Text teamNameLable;
	/// <summary>
	/// Team list for the current mode; index i here matches flagSprites[i], and both sprite indices
	/// point into it.
	/// </summary>
	List<TournamentManager.TournamentTeamIds> tournamentParticipants;
	public List<TournamentManager.TournamentTeamIds> quickplayTeams;
	List<Sprite> flagSprites;

	public Image userTeamSprite;
	public Image opponentTeamSprite;

	public Button userFlagRightBtn;
	public Button userFlagLeftBtn;
	public Button opponentFlagRightBtn;
	public Button opponentFlagLeftBtn;

	public Text userTeamName;
	public Text opponentTeamName;

	public Sprite oversSpriteSelected;
	public Sprite oversSpriteNormal;

	public int[] availableOvers;
	public Image[] oversBtns;
	public Text selectedOversLabel;
	public Text vsLabel;

	public GameObject vsImage;

	/// <summary>
	/// Quick play position of the user flag's parent, where zero means not yet captured. Tournament
	/// mode moves that parent to x = 0, so quick play restores it from this value.
	/// </summary>
	Vector2 userFlagResetPos = Vector2.zero;

	int userSpriteIndex;
	int opponentSpriteIndex;
	int selectedOversIndex;

	public void showteamSelection()
	{
		// Captured on the first show, before tournament mode has had a chance to shift the parent.
		if (userFlagResetPos == Vector2.zero) {
			userFlagResetPos = userTeamSprite.transform.parent.GetComponent<RectTransform> ().anchoredPosition;
		}

		if( GameManager.getInstance().getGameMode() == GameManager.GameModes.QUICK_PLAY)
		{
			tournamentParticipants = quickplayTeams;

			userTeamSprite.gameObject.SetActive (true);
			opponentTeamSprite.gameObject.SetActive (true);

			userTeamSprite.transform.parent.GetComponent<RectTransform>().anchoredPosition = userFlagResetPos;

			opponentTeamSprite.transform.parent.gameObject.SetActive(true);

			vsImage.SetActive (true);
		}
		else
		{
			tournamentParticipants = GameManager.getInstance().GetComponent<TournamentManager>().getTournamentParticipants();

			userTeamSprite.gameObject.SetActive (true);

			opponentTeamSprite.transform.parent.gameObject.SetActive(false);

			// Centres the lone user flag horizontally and keeps its y.
			Vector2 vec = userTeamSprite.transform.parent.GetComponent<RectTransform>().anchoredPosition;
			vec.x = 0.0f;
			userTeamSprite.transform.parent.GetComponent<RectTransform>().anchoredPosition = vec;

			vsImage.SetActive (false);
		}

		userTeam = tournamentParticipants [0];

		flagSprites = new List<Sprite>();

		this.gameObject.SetActive(true);

		GameManager.getInstance().GetComponent<TournamentManager>().setUserTeam(userTeam);

		// Loads ui/logos/ plus the lowercased team enum name from Resources for each participant,
		// in list order.
		for (int i = 0; i < tournamentParticipants.Count; ++i) {
			string fileName = "ui/logos/" + tournamentParticipants [i].ToString().ToLower();
			flagSprites.Add (Resources.Load<Sprite> (fileName));
		}

		// Integer Random.Range excludes its upper bound, so the user index falls in 0..Count-2 and
		// the opponent, one higher, in 1..Count-1. With 8 teams, a roll of 6 gives user 6 and
		// opponent 7.
		userSpriteIndex = Random.Range (0, flagSprites.Count- 1);
		opponentSpriteIndex = userSpriteIndex + 1;

		userTeamSprite.sprite = flagSprites [userSpriteIndex];
		opponentTeamSprite.sprite = flagSprites [opponentSpriteIndex];

		updateItems ();

		// Preselects overs slot 1, which is the second entry of both availableOvers and oversBtns.
		updateOvers (1);

		// Integer Random.Range(0, 100) yields 0..99, so 10 of the 100 values show an interstitial
		// in quick play.
		if( GameManager.getInstance().getGameMode() == GameManager.GameModes.QUICK_PLAY &&
		   Random.Range(0, 100) < 10)
		{
			GameManager.getInstance().GetComponent<AdmobIntegration> ().showIntersitialOnly ();
		}
	}

	/// <summary>
	/// Quick play writes both team ids and the chosen overs to GameManager, marks and saves the
	/// current match record, and opens the toss screen. Other modes store overs and user team in
	/// TournamentManager and start the tournament. They then load the match record under "match_"
	/// plus the lowercased mode name, reset it, save it with the overs, and read both teams back
	/// from TournamentManager before opening the tournament menu.
	/// </summary>
	public void onPlaybtn()
	{
		if ( GameManager.getInstance ().getGameMode () == GameManager.GameModes.QUICK_PLAY) {
			GameManager.getInstance ().userTeamId = tournamentParticipants [userSpriteIndex];
			GameManager.getInstance ().opponentTeamId = tournamentParticipants [opponentSpriteIndex];

			GameManager.getInstance ()._rmsManager.currentMatchRms.isAvailable = true;

			GameManager.getInstance().GetComponent<UIController> ().showTossSelection ();
			GameManager.getInstance ().totalOvers = availableOvers [selectedOversIndex];
			GameManager.getInstance ()._rmsManager.saveCurrentMatchRms ();

			GameManager.getInstance ().resetCricketGame ();


		} else {
			GameManager.getInstance ().GetComponent<TournamentManager> ().tournamentOvers = availableOvers [selectedOversIndex];
			GameManager.getInstance ().GetComponent<TournamentManager> ().setUserTeam (tournamentParticipants [userSpriteIndex]);

			GameManager.getInstance ().GetComponent<TournamentManager> ().saveTournamentRms (true);
			GameManager.getInstance ().GetComponent<TournamentManager> ().startTournament ();

			GameManager.getInstance()._rmsManager.loadCurrentMatchRms ("match_"+GameManager.getInstance ().getGameMode().ToString().ToLower());

			GameManager.getInstance().resetCricketGame();

			GameManager.getInstance ()._rmsManager.resetCurrentMatchRms ();

			GameManager.getInstance ().totalOvers = availableOvers [selectedOversIndex];
			GameManager.getInstance ()._rmsManager.saveCurrentMatchRms ();

			GameManager.getInstance ().userTeamId = GameManager.getInstance().GetComponent<TournamentManager> ().getUserSelectedTeam ();
			GameManager.getInstance ().opponentTeamId = GameManager.getInstance().GetComponent<TournamentManager> ().getOpponentTeam ();

			GameManager.getInstance().GetComponent<UIController> ().showTournamentMenu ();

		}

		// The panel is destroyed after a play, so its lists and indices do not carry over to a
		// later visit.
		DestroyObject (this.gameObject);


	}

	public void onBackBtn()
	{
		this.gameObject.SetActive (false);

		GameManager.getInstance().GetComponent<UIController> ().showHomeMenu ();

		// Outside quick play, the main menu is also switched to tab 1 after returning home.
		if ( GameManager.getInstance().getGameMode() != GameManager.GameModes.QUICK_PLAY) {

			GameManager.getInstance ().GetComponent<UIController> ().mainMenuObj.GetComponent<MainMenu> ().setCurrentTab (1);
		}

		DestroyObject (this.gameObject);

	}

	/// <summary>
	/// In quick play the user hops over the opponent's index; for example, user 2 with opponent 3
	/// lands on 4. updateItems hides the arrow whenever a step would leave the list.
	/// </summary>
	public void onUserTeamRightArrow()
	{
		userSpriteIndex ++;


		if (GameManager.getInstance().getGameMode() == GameManager.GameModes.QUICK_PLAY && userSpriteIndex == opponentSpriteIndex) {
			userSpriteIndex++;
		}

		updateItems ();
	}

	/// <summary>
	/// Mirror of the right arrow: user 4 with opponent 3 moves to 2.
	/// </summary>
	public void onUserTeamLeftArrow()
	{
		userSpriteIndex --;

		if (GameManager.getInstance().getGameMode() == GameManager.GameModes.QUICK_PLAY && userSpriteIndex == opponentSpriteIndex) {

			userSpriteIndex--;
		}

		updateItems ();
	}

	/// <summary>
	/// The opponent always hops over the user's index; its flag is shown only in quick play.
	/// </summary>
	public void onOpponentTeamRightArrow()
	{
		opponentSpriteIndex ++;

		if (userSpriteIndex == opponentSpriteIndex) {
			opponentSpriteIndex++;
		}

		updateItems ();
	}

	public void onOpponentTeamLeftArrow()
	{
		opponentSpriteIndex --;

		if (userSpriteIndex == opponentSpriteIndex) {

			opponentSpriteIndex--;
		}

		updateItems ();
	}

	/// <summary>
	/// Redraws from userSpriteIndex and opponentSpriteIndex and hides any arrow whose next step,
	/// including the hop over the other team, would leave 0..Count-1.
	/// </summary>
	void updateItems()
	{
		if ( GameManager.getInstance().getGameMode() == GameManager.GameModes.QUICK_PLAY) {
			// The left arrow also hides when the user is at 1 and the opponent at 0, because the
			// hop would land on -1.
			if (userSpriteIndex <= 0 || (opponentSpriteIndex == 0 && userSpriteIndex == 1)) {
				userFlagLeftBtn.gameObject.SetActive (false);
			} else {
				userFlagLeftBtn.gameObject.SetActive (true);
			}

			// The right side works the same way: with 8 teams, user 6 and opponent 7 would hop to
			// 8.
			if (userSpriteIndex >= flagSprites.Count - 1 || (opponentSpriteIndex == flagSprites.Count - 1 && userSpriteIndex == flagSprites.Count - 2)) {
				userFlagRightBtn.gameObject.SetActive (false);
			} else {
				userFlagRightBtn.gameObject.SetActive (true);
			}

			// These are the same two checks for the opponent, with the roles swapped.
			if (opponentSpriteIndex <= 0 || (userSpriteIndex == 0 && opponentSpriteIndex == 1)) {
				opponentFlagLeftBtn.gameObject.SetActive (false);
			} else {
				opponentFlagLeftBtn.gameObject.SetActive (true);
			}

			if (opponentSpriteIndex >= flagSprites.Count - 1 || (userSpriteIndex == flagSprites.Count - 1 && opponentSpriteIndex == flagSprites.Count - 2)) {
				opponentFlagRightBtn.gameObject.SetActive (false);
			} else {
				opponentFlagRightBtn.gameObject.SetActive (true);
			}

			opponentTeamSprite.sprite = flagSprites [opponentSpriteIndex];

			userTeamSprite.sprite = flagSprites [userSpriteIndex];

			string userTeamStr = CricketTeamInfo.getTeamInfo (tournamentParticipants [userSpriteIndex]).displayName;
			string oppTeamStr = CricketTeamInfo.getTeamInfo (tournamentParticipants [opponentSpriteIndex]).displayName;

			userTeamName.text = userTeamStr;
			opponentTeamName.text = oppTeamStr;

			vsLabel.text = userTeamStr + "   vs   " + oppTeamStr;
		} else {
			// Tournament mode has no opponent, so only the user arrows are bounded: the left hides
			// at 0 and the right at Count-1.
			if (userSpriteIndex < 1) {
				userFlagLeftBtn.gameObject.SetActive (false);
			} else {
				userFlagLeftBtn.gameObject.SetActive (true);
			}

			if (userSpriteIndex > flagSprites.Count - 2) {
				userFlagRightBtn.gameObject.SetActive (false);
			} else {
				userFlagRightBtn.gameObject.SetActive (true);
			}

			userTeamSprite.sprite = flagSprites [userSpriteIndex];

			string userTeamStr = CricketTeamInfo.getTeamInfo (tournamentParticipants [userSpriteIndex]).displayName;

			userTeamName.text = userTeamStr;
			vsLabel.text = string.Empty;
		}
	}

	/// <summary>
	/// Takes an index into both oversBtns and availableOvers, which must line up. Every button gets
	/// the normal sprite, then only the chosen one gets the selected sprite, so exactly one stays
	/// highlighted.
	/// </summary>
	public void updateOvers(int oversIndex)
	{
		selectedOversIndex = oversIndex;

		foreach (Image img in oversBtns) {
			img.sprite = oversSpriteNormal;
		}

		oversBtns [oversIndex].sprite = oversSpriteSelected;

		selectedOversLabel.text = "Selected Overs : " + availableOvers[selectedOversIndex];
	}
}

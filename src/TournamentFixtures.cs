/*
 * Shows the tournament schedule as pages of fixture rows with left/right paging. createFixtures
 * trims tablesContainer to its first table and that table to its first row. It then fills the
 * first table to totalRowsPerTable rows and adds one hidden cloned table for each extra page.
 * refreshFixturesData fills rows across the pages in schedule order with number, teams and any
 * winner, then opens the page holding the current match. currentActiveTable is the page index
 * shared by showCurrentTable and the arrow handlers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TournamentFixtures : MonoBehaviour {

	public GameObject fixtureTable;
	public GameObject fixtureRow;
	public GameObject tablesContainer;

	List<GameObject> fixtureTablesList;
	int currentActiveTable;

	public Image userTeamFlag;

	public int totalRowsPerTable = 6;

	public void createFixtures()
	{
		this.gameObject.SetActive (true);

		if (fixtureTablesList == null) {
			fixtureTablesList = new List<GameObject> ();
		} else {
			fixtureTablesList.Clear ();
		}

		// DestroyImmediate removes children at once, so childCount and GetChild(0) below see only
		// the kept template. Counting down keeps indices valid while removing.
		if (tablesContainer.transform.childCount > 1) {
			for (int i = tablesContainer.transform.childCount - 1; i > 0; i--) {
				DestroyImmediate (tablesContainer.transform.GetChild (i).gameObject);
			}
		}

		Transform defTable = tablesContainer.transform.GetChild (0);

		fixtureTablesList.Add (defTable.gameObject);

		if (defTable.childCount > 1) {
			for (int i = defTable.childCount - 1; i > 0; i--) {
				DestroyImmediate (defTable.GetChild (i).gameObject);
			}
		}

		List<TournamentManager.MatchSchedule> sched = GameManager.getInstance ().GetComponent<TournamentManager> ().getTournamentSchedule ();

		int totMatchs = sched.Count;

		// The page count rounds up: 15 matches at 6 rows give 15 / 6 = 2, plus 1 for the
		// remainder, so 3 pages.
		int tblCount = totMatchs / totalRowsPerTable;

		if (totMatchs % totalRowsPerTable != 0) {
			tblCount++;
		}
		// The template keeps one row, so 5 more make 6.
		for (int i = 0; i < totalRowsPerTable-1; i++) {
			Instantiate (fixtureRow, defTable.transform);
		}

		// One page already exists, so tblCount - 1 clones are added, hidden until paged to.
		for (int i = 0; i < tblCount - 1; i++) {
			GameObject newTable = Instantiate (fixtureTable, tablesContainer.transform);
			newTable.SetActive (false);

			fixtureTablesList.Add (newTable);
		}

		refreshFixturesData ();

		UiImageLoader.updateUiImageGraphic (CricketTeamInfo.getTeamInfo( GameManager.getInstance ().GetComponent<TournamentManager> ().getUserSelectedTeam ()).flagFile, userTeamFlag);

	}

	public void refreshFixturesData()
	{
		List<TournamentManager.MatchSchedule> sched = GameManager.getInstance ().GetComponent<TournamentManager> ().getTournamentSchedule ();

		TournamentManager tManager = GameManager.getInstance ().GetComponent<TournamentManager> ();

		List<TournamentManager.TournamentTeamIds> winners = tManager.getTournamentMatchWinners ();

		int currentDispMatchIdx = 0;
		int totMatchs = sched.Count;

		// Match numbering runs on through every page, so at 6 rows the first row of page 2 shows
		// match 7. Rows past the schedule are hidden; with 15 matches, that is the last three rows
		// of page 3.
		for (int i = 0; i < tablesContainer.transform.childCount; i++) {

			Transform fixTable = tablesContainer.transform.GetChild (i);

			for (int j = 0; j < fixTable.childCount; j++) {
				Transform fixRow = fixTable.GetChild (j);

				if (currentDispMatchIdx < totMatchs) {
					fixRow.GetChild (0).GetComponent<Text> ().text = "" + (currentDispMatchIdx + 1);
					fixRow.GetChild (1).GetComponent<Text> ().text = sched [currentDispMatchIdx].team1 + " vs " + sched [currentDispMatchIdx].team2;

					// winners follows schedule order, so matches at or past winners.Count show no
					// result yet.
					if (currentDispMatchIdx < winners.Count) {
						fixRow.GetChild (2).GetComponent<Text> ().text = winners [currentDispMatchIdx] + " Won The Match";
					} else {
						fixRow.GetChild (2).GetComponent<Text> ().text = "";
					}
				} else {
					fixRow.gameObject.SetActive (false);
				}

				currentDispMatchIdx++;
			}
			fixTable.gameObject.SetActive (false);
		}

		// Opens the page holding the current match, e.g. match index 7 at 6 rows is page 1; once
		// every match is played, the page of the last one. The loop above has hidden every page.
		currentActiveTable = Mathf.Min (tManager.getCurrentMatchIndex (), totMatchs - 1) / totalRowsPerTable;
		showCurrentTable (true);


	}

	/// <summary>
	/// currentActiveTable must be a valid child index of tablesContainer.
	/// </summary>
	void showCurrentTable(bool canshow)
	{
		tablesContainer.transform.GetChild (currentActiveTable).gameObject.SetActive (canshow);
	}

	/// <summary>
	/// Wraps from the last page back to the first.
	/// </summary>
	public void onRightBtn()
	{
		showCurrentTable (false);
		currentActiveTable++;
		if (currentActiveTable > tablesContainer.transform.childCount - 1) {
			currentActiveTable = 0;
		}
		showCurrentTable (true);
	}

	/// <summary>
	/// Wraps from the first page to the last.
	/// </summary>
	public void onLeftBtn()
	{
		showCurrentTable (false);
		currentActiveTable--;
		if (currentActiveTable < 0) {
			currentActiveTable = tablesContainer.transform.childCount - 1;
		}
		showCurrentTable (true);
	}
}

/*
 * Drives a leaderboard screen with three independent selections: which board (points, runs, fours,
 * sixes or wickets), which time span (all time, weekly or daily) and whether public or friends'
 * scores are shown. Each button handler changes one of three private fields and then calls
 * updateUIItems. That method redraws every button from those fields and asks the LeaderBoards
 * component on the same GameObject to load the matching board. Start sets public, all-time and
 * points as the defaults and draws once.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.UI;

using UnityEngine.SocialPlatforms;

public class LeaderboardsMenu : MonoBehaviour
{
	/// <summary>
	/// The five board IDs come from GPGSId, and updateUIItems maps the selected ID back to a button
	/// index by string equality.
	/// </summary>
	private const string leaderboard_playerpoints = GPGSId.leaderboard_totalpoins;
	private const string leaderboard_highestruns = GPGSId.leaderboard_totoal_runs;
	private const string leaderboard_numberoffours = GPGSId.leaderboard_total_fours;
	private const string leaderboard_numberofsixers = GPGSId.leaderboard_total_sixes;
	private const string leaderboard_numberofwickets = GPGSId.leaderboard_total_wickets;

	public Sprite timeSpanSprite_Active;
	public Sprite timeSpanSprite_Normal;
	public Sprite scoreTypeSprite_Active;
	public Sprite scoreTypeSprite_Normal;
	public Image[] timeSpanBtns;
	public Image[] scoreTypeBtns;
	public Image collectionGlobalBtn;
	public Image collectionFriendsBtn;
	public Sprite globalSpriteActive;
	public Sprite globalSpriteNormal;
	public Sprite friendsSpriteActive;
	public Sprite friendsSpriteNormal;
	private LeaderboardCollection collectionType;
	private LeaderboardTimeSpan timeSpanType;
	private string gpgLeaderBoardId;


	/// <summary>
	/// Start restores these defaults each time the component starts, so earlier selections are not
	/// kept.
	/// </summary>
	private void Start ()
	{
		collectionType = LeaderboardCollection.Public;
		timeSpanType = LeaderboardTimeSpan.AllTime;
		gpgLeaderBoardId = leaderboard_playerpoints;
		updateUIItems ();
	}

	public void onFoursBtn ()
	{
		gpgLeaderBoardId = leaderboard_numberoffours;
		updateUIItems ();
	}

	public void onPoinsBtn ()
	{
		gpgLeaderBoardId = leaderboard_playerpoints;
		updateUIItems ();
	}

	public void onRunsBtn ()
	{
		gpgLeaderBoardId = leaderboard_highestruns;
		updateUIItems ();
	}

	public void onSixesBtn ()
	{
		gpgLeaderBoardId = leaderboard_numberofsixers;
		updateUIItems ();
	}

	public void onWicketsBtn ()
	{
		gpgLeaderBoardId = leaderboard_numberofwickets;
		updateUIItems ();
	}

	public void onAlltimeBtn ()
	{
		timeSpanType = LeaderboardTimeSpan.AllTime;
		updateUIItems ();
	}

	public void onWeeklyBtn ()
	{
		timeSpanType = LeaderboardTimeSpan.Weekly;
		updateUIItems ();
	}

	public void onDailyBtn ()
	{
		timeSpanType = LeaderboardTimeSpan.Daily;
		updateUIItems ();
	}

	public void onFriendsBtn ()
	{
		collectionType = LeaderboardCollection.Social;
		updateUIItems ();
	}

	public void onGlobalBtn ()
	{
		collectionType = LeaderboardCollection.Public;
		updateUIItems ();
	}

	/// <summary>
	/// Both button rows are reset to the normal sprite with a white label before one button in each
	/// row is highlighted with a black label, so exactly one per row ends up active. Every button
	/// needs a Text on its first child.
	/// </summary>
	public void updateUIItems ()
	{
		//Button Reset
		foreach (Image curBtn in timeSpanBtns) {
			curBtn.sprite = timeSpanSprite_Normal;
			curBtn.transform.GetChild (0).GetComponent<Text> ().color = Color.white;
		}

		//Activate Btn
		if (timeSpanType == LeaderboardTimeSpan.AllTime) {
			timeSpanBtns [0].sprite = timeSpanSprite_Active;
			timeSpanBtns [0].transform.GetChild (0).GetComponent<Text> ().color = Color.black;
		} else if (timeSpanType == LeaderboardTimeSpan.Weekly) {
			timeSpanBtns [1].sprite = timeSpanSprite_Active;
			timeSpanBtns [1].transform.GetChild (0).GetComponent<Text> ().color = Color.black;
		} else if (timeSpanType == LeaderboardTimeSpan.Daily) {
			timeSpanBtns [2].sprite = timeSpanSprite_Active;
			timeSpanBtns [2].transform.GetChild (0).GetComponent<Text> ().color = Color.black;
		}

		//Button Reset
		foreach (Image curBtn in scoreTypeBtns) {
			curBtn.sprite = scoreTypeSprite_Normal;
			curBtn.transform.GetChild (0).GetComponent<Text> ().color = Color.white;
		}

		//Activate Btn
		int btnId = 0;
		if (gpgLeaderBoardId == leaderboard_playerpoints)
			btnId = 0;
		else if (gpgLeaderBoardId == leaderboard_highestruns)
			btnId = 1;
		else if (gpgLeaderBoardId == leaderboard_numberoffours)
			btnId = 2;
		else if (gpgLeaderBoardId == leaderboard_numberofsixers)
			btnId = 3;
		else if (gpgLeaderBoardId == leaderboard_numberofwickets)
			btnId = 4;

		scoreTypeBtns [btnId].sprite = scoreTypeSprite_Active;
		scoreTypeBtns [btnId].transform.GetChild (0).GetComponent<Text> ().color = Color.black;

		// Any collection other than Public is drawn as the friends choice.
		if (collectionType == LeaderboardCollection.Public) {
			collectionFriendsBtn.sprite = friendsSpriteNormal;
			collectionGlobalBtn.sprite = globalSpriteActive;
		} else {
			collectionFriendsBtn.sprite = friendsSpriteActive;
			collectionGlobalBtn.sprite = globalSpriteNormal;
		}


		// Requests 20 entries centred on the player for the chosen board, collection and time
		// span.
		GetComponent<LeaderBoards> ().updateLeaderboardUI (gpgLeaderBoardId, LeaderboardStart.PlayerCentered, 20, collectionType, timeSpanType);
	}

	public void onBackBtn ()
	{
		// The whole menu GameObject is destroyed, so it has to be created again to reappear.
		Destroy (gameObject);
	}
}

/*
 * Tags a GameObject with a tournament team id, set in the Inspector.
 */
using UnityEngine;

public class TeamInfo : MonoBehaviour {


	public TournamentManager.TournamentTeamIds teamId;
}

namespace GooglePlayGames.BasicApi {

/* Summary
 *
 * This delegate is useful for passing to the RegisterInvitationDelegate method of
 * IRealTimeMultiplayerClient or ITurnBasedMultiplayerClient.  If the shouldAutoAccept flag
 * is set, the application should immediately transition into a mode where it can join the
 * invited game when the CreateWithInvitationScreen is completed.
 */
    public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept);
}

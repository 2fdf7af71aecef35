/*
 * Declares the callback signature for an arriving multiplayer invitation, with a flag for
 * automatic acceptance.
 */
namespace GooglePlayGames.BasicApi {
	public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept);
}

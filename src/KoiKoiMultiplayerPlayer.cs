using UnityEngine;

/// <summary>
/// Extends Player to manage player in multiplayer.
/// </summary>
[RequireComponent(typeof(Hand))]
[RequireComponent(typeof(HandView))]
public class KoiKoiMultiplayerPlayer : Player
{
    private bool isHost = false;

    private bool isRealPlayer = false;

    private string participantId = string.Empty;

    /// <summary>
    /// Gets or sets the participant identifier.
    /// </summary>
    /// <value>The participant identifier.</value>
    public string ParticipantId
    {
        get { return participantId; }
        set { this.participantId = value; }
    }

    /// <summary>
    /// Gets or sets the information indicate if the player is a host in the game.
    /// </summary>
    /// <value><c>true</c> if this instance is host; otherwise, <c>false</c>.</value>
    public bool IsHost
    {
        get { return isHost; }
        set { this.isHost = value; }
    }

    /// <summary>
    /// Gets or sets the value that indicate if the player is an opponent or not.
    /// </summary>
    /// <value><c>true</c> if this instance is real player; otherwise, <c>false</c>.</value>
    public bool IsRealPlayer
    {
        get { return isRealPlayer; }
        set { this.isRealPlayer = value; }
    }

    public bool CanPlay(string participantId) {
        return isRealPlayer && MustPlay && this.participantId == participantId && !Camera.main.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>().enabled;
    }


    public override void SelectCardFromHand(Card card)
    {
        if (isRealPlayer && MustPlay && !Camera.main.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>().enabled)
        {
            if (card == cardSelected)
            {
                cardSelected = null;
                card.Play(this);
            }
            else
            {
                if (cardSelected != null) { cardSelected.Unselect(); }

                card.Select();
                cardSelected = card;
                CallOnCardSelected(this, card);
            }
        }

    }
}

/*
 * Lays out a multiplayer player's hand by tweening each card to a local x of -index * cardOffset
 * and setting its rotation to -90 in x for the real player or 90 for the other player. On tall
 * portrait screens (aspect below 0.7) it also moves the player object to x 8.7 or -8.7 and widens
 * the card spacing to 2.5 before placing each card.
 */
using UnityEngine;

public class KoiKoiMultiplayerHandView : HandView
{
    private KoiKoiMultiplayerPlayer multiplayerPlayer;

    protected override void OnAwake()
    {
        // The player component is fetched before base.OnAwake runs, so it is already set when the
        // base class initialises.
        multiplayerPlayer = GetComponent<KoiKoiMultiplayerPlayer>();
        base.OnAwake();
    }

    public override void Refresh()
    {
        // Card positions follow this index; for example, the third card (index 2) with an offset
        // of 2.5 lands at local x -5.
        int index = 0;
        foreach (Card c in cardStack.Cards)
        {
            // Tablet, tall screen
            if (Camera.main.aspect < 0.7f && Screen.orientation == ScreenOrientation.Portrait)
            {
                // Increase the player zone by increasing his x
                Vector3 temp = multiplayerPlayer.transform.position;
              
                temp.x = 8.7f;
                if (!multiplayerPlayer.IsRealPlayer)
                    temp.x = -8.7f;

                multiplayerPlayer.transform.position = temp;

                // Increase cards offset (spacing between cards in hand)
                cardOffset = 2.5f;
            }

            if (!multiplayerPlayer.IsRealPlayer)
                iTween.MoveTo(c.gameObject,
                              iTween.Hash("x", -index * cardOffset,
                                          "y", 0,
                                          "z", 0,
                                          "isLocal", true));
            else
                iTween.MoveTo(c.gameObject,
                              iTween.Hash("x", -index * cardOffset,
                                          "y", 0,
                                          "z", 0,
                                          "isLocal", true));

            float rotx = -90;
            if (!multiplayerPlayer.IsRealPlayer)
            {
                // oponent player
                rotx = 90;
            }
            // The rotation is set immediately rather than tweened, so cards turn at once while
            // their position still animates.
            c.gameObject.transform.localRotation = Quaternion.Euler(rotx, 180, 0);

            ++index;
        } 
    }
}

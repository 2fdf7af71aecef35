/*
 * Decodes one received real-time message and forwards it to the game's update listener. The first
 * byte is an ASCII tag, and the length must equal the size the formatter produces for that tag.
 * Payload bytes are turned back into ints or into a UTF-8 name. Messages with an unknown tag or a
 * wrong length are dropped without notice. Each handler checks the listener for null, so messages
 * that arrive without one are ignored.
 */
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Analyze messages received during multiplayer game.
/// </summary>
public class KoiKoiMultiplayerMessageAnalyzer
{
    public KoiKoiMultiplayerMessageAnalyzer()
    {

    }

    /// <summary>
    /// Analyze the message received during multiplayer game.
    /// </summary>
    /// <param name="updateListener">Update listener.</param>
    /// <param name="isReliable">If set to <c>true</c> is reliable.</param>
    /// <param name="senderId">Sender identifier.</param>
    /// <param name="data">Data.</param>
    public void Analyze(KoiKoiMultiplayerUpdateListener updateListener, bool isReliable, string senderId, byte[] data)
    {
        // Reads the tag from the first byte. An empty array makes this index throw
        // IndexOutOfRangeException.
        char messageIdentifier = (char)data[0];
        // This check stands apart from the else-if chain below, so an 'A' message is also tested
        // against that chain, where no other tag matches it.
        if (messageIdentifier == 'A' && data.Length == 1)
        {
            //AskForName
            AskForName(updateListener);
        }

        // Only 'N' has no length check, because a name may have any length. The other tags need an
        // exact total size: 4 bytes for I, 49 for D, 2 for P and B, and 1 for K and S.
        if (messageIdentifier == 'I' && data.Length == 4)
        {
            //Initialisation
            Initialisation(updateListener, data);
        }
        else if(messageIdentifier == 'N')
        {
            //To receive the name of the player
            PlayerName(updateListener, data);
        }
        else if (messageIdentifier == 'D' && data.Length == 49)
        {
            /*Update the deck from host to non host*/
            UpdateDeck(updateListener, data);
        }
        else if (messageIdentifier == 'P' && data.Length == 2)
        {
            /*Opponent plays a card*/
            PlayCard(updateListener, data);
        }
        else if (messageIdentifier == 'B' && data.Length == 2)
        {
            /*Current player play a card from ba*/
            ChooseCardFromBa(updateListener, data);
        }
        else if (messageIdentifier == 'K' && data.Length == 1)
        {
            /*Current player declares koi-koi*/
            KoiKoi(updateListener);
        }
        else if (messageIdentifier == 'S' && data.Length == 1)
        {
            /*Current player declares Stop*/
            Stop(updateListener);
        }
    }

    private void AskForName(KoiKoiMultiplayerUpdateListener updateListener)
    {
        if (updateListener != null)
        {
            updateListener.SendName();
        }
    }

    private void Initialisation(KoiKoiMultiplayerUpdateListener updateListener, byte[] data)
    {
        // Each value is a single unsigned byte, so it ranges from 0 to 255. For example, the bytes
        // 'I', 10, 12, 3 give 10 host coins, 12 coins for the other player and 3 rounds.
        int hostCoins = data[1];
        int otherPlayerCoins = data[2];
        int nbRounds = data[3];

        if (updateListener != null)
        {
            updateListener.InitialisationUpdateReceived(hostCoins, otherPlayerCoins, nbRounds);
        }
    }

    private void PlayerName(KoiKoiMultiplayerUpdateListener updateListener, byte[] data)
    {
        List<byte> arrayData = new List<byte>();

        // Every byte after index 0 is copied, which drops the tag. A lone 'N' therefore yields an
        // empty name.
        for (int i = 0; i < data.Length; ++i)
        {
            if (i > 0)
            {
                arrayData.Add(data[i]);
            }
        }

        // Decoded as UTF-8, the same encoding PlayerNameMessage uses.
        string name = Encoding.UTF8.GetString(arrayData.ToArray());

        if (updateListener != null)
        {
            updateListener.PlayerNameReceived(name);
        }
    }

    private void UpdateDeck(KoiKoiMultiplayerUpdateListener updateListener, byte[] data)
    {
        var cardsId = new List<int>();
        // Reads the 48 card ids from indexes 1 to 48 in order, so the listener gets them in the
        // order the host's deck listed them.
        for (int i = 0; i < 48; ++i)
        {
            cardsId.Add(data[i + 1]);
        }
        if (updateListener != null)
        {
            updateListener.DeckUpdateReceived(cardsId);
        }
    }

    private void PlayCard(KoiKoiMultiplayerUpdateListener updateListener, byte[] data)
    {
        if (updateListener != null)
        {
            // The card id is the single byte after the tag, so it ranges from 0 to 255.
            updateListener.PlayCardReceived(data[1]);
        }
    }

    private void ChooseCardFromBa(KoiKoiMultiplayerUpdateListener updateListener, byte[] data)
    {
        if (updateListener != null)
        {
            updateListener.ChooseCardFromBaReceived(data[1]);
        }
    }

    private void KoiKoi(KoiKoiMultiplayerUpdateListener updateListener)
    {
        if (updateListener != null)
        {
            updateListener.KoiKoiReceived();
        }
    }

    private void Stop(KoiKoiMultiplayerUpdateListener updateListener)
    {
        if (updateListener != null)
        {
            updateListener.StopReceived();
        }
    }
}

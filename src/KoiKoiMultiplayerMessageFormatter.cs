using System.Collections.Generic;
using System.Text;

/// <summary>
/// Format messages which are sent during multiplayer game.
/// </summary>
public class KoiKoiMultiplayerMessageFormatter
{
    public KoiKoiMultiplayerMessageFormatter()
    {

    }

    /// <summary>
    /// The message which tells that a player wants to know the name of the other player.
    /// </summary>
    public static byte[] AskForNameMessage()
    {
        var message = new List<byte>(1);
        message.Add((byte)'A');
        return message.ToArray();
    }

    /// <summary>
    /// The message to init a multiplayer game.
    /// </summary>
    /// <param name="hostCoins">The number of coins of the player who host the game.</param>
    /// <param name="otherPlayerCoins">The number of coins of the other player.</param>
    /// <param name="nbRounds">The number of rounds of the game.</param>
    public static byte[] InitialisationMessage(int hostCoins, int otherPlayerCoins, int nbRounds)
    {
        var message = new List<byte>(4);
        message.Add((byte)'I');
        message.Add((byte)hostCoins);
        message.Add((byte)otherPlayerCoins);
        message.Add((byte)nbRounds);
        return message.ToArray();
    }

    /// <summary>
    /// The message to send the player name to the other player.
    /// </summary>
    public static byte[] PlayerNameMessage(string name)
    {
        var message = new List<byte>();
        message.Add((byte)'N');
        message.AddRange(Encoding.UTF8.GetBytes(name));
        return message.ToArray();
    }

    /// <summary>
    /// The message to update the deck of the game.
    /// </summary>
    /// <param name="cardsId">The id of all cards in this deck, sorted by order.</param>
    public static byte[] UpdateDeckMessage(List<int> cardsId)
    {
        var message = new List<byte>(49);
        message.Add((byte)'D');
        foreach (var id in cardsId)
        {
            message.Add((byte)id);
        }
        return message.ToArray();
    }

    /// <summary>
    /// Send this message when the opponent player played a card from his hand.
    /// </summary>
    /// <param name="cardId">The id of the card selected.</param>
    public static byte[] PlayCardMessage(int cardId)
    {
        var message = new List<byte>(2);
        message.Add((byte)'P');
        message.Add((byte)cardId);
        return message.ToArray();
    }

    /// <summary>
    /// Send this message when the opponent player played a card from ba.
    /// </summary>
    /// <param name="cardId">The id of the card selected.</param>
    public static byte[] ChooseCardFromBaMessage(int cardId)
    {
        var message = new List<byte>(2);
        message.Add((byte)'B');
        message.Add((byte)cardId);
        return message.ToArray();
    }

    /// <summary>
    /// The message that declares a koi-koi.
    /// </summary>
    public static byte[] KoiKoiMessage()
    {
        var message = new List<byte>(1);
        message.Add((byte)'K');
        return message.ToArray();
    }

    /// <summary>
    /// The message that declares a stop.
    /// </summary>
    public static byte[] StopMessage()
    {
        var message = new List<byte>(1);
        message.Add((byte)'S');
        return message.ToArray();
    }
}

/*
 * Declares the callbacks a Koi-Koi online match handler implements: sending the local name, plus
 * handling received setup values, names, deck order, played or chosen cards, koi-koi or stop
 * calls, and room departures.
 */
using System.Collections.Generic;

public interface KoiKoiMultiplayerUpdateListener {

    void SendName();

    void InitialisationUpdateReceived(int hostCoins, int otherPlayerCoins, int nbRounds);

    void PlayerNameReceived(string name);

    void DeckUpdateReceived(List<int> cardsId);

    void PlayCardReceived(int cardId);

    void ChooseCardFromBaReceived(int cardId);

    void KoiKoiReceived();

    void StopReceived();

    void LeftRoomConfirmed();

    void PlayerLeftRoom(string participantId);

    void StartLeftRoomCoroutine();
}

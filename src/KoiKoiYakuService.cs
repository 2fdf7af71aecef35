/*
 * Scores the current player's captured cards, announces each yaku found through the static OnYaku
 * event and stores the totals on the player. YakuProcess queries the player's zone by point value
 * or by card id and calls one scoring method per yaku. Each of those methods returns its points
 * after Notify raises the event. Points and narutomakis are summed separately, and the narutomaki
 * total leaves out HanamiDeIppai and TsukimiDeIppai. The order of the checks is the order in which
 * listeners receive the yakus.
 */
using System.Collections.Generic;
using UnityEngine;

public class KoiKoiYakuService {
    public delegate void YakuAction(Yaku yaku, int points, List<Card> cards, int narutomakis);
    public static event YakuAction OnYaku;

    KoiKoiController controller;
    
    public KoiKoiYakuService(KoiKoiController ctrl) {
        controller = ctrl;
    }

    /// <summary>
    /// RoundPoints and RoundNarutomakis are overwritten with totals recomputed from the whole zone
    /// rather than added to. Calling this again on an unchanged zone gives the same totals but
    /// raises every yaku event again.
    /// </summary>
    public void YakuProcess() {
        int points = 0;
        int narutomakis = 0;

        CardStack playerZone = controller.CurrentPlayer.playerZone;
        List<Card> cards;

        // Kasu needs at least 10 one-point cards; Kasu turns the count into points.
        cards = playerZone.CardsByPoints(1, null);
        if(cards.Count >= 10) {
            int p = Kasu(cards);
            points += p;
            narutomakis += p;
        }

        cards = playerZone.CardsByPoints(5, null);
        if(cards.Count >= 5) {
            int p = Tanzaku(cards);
            points += p;
            narutomakis += p;
        }

        cards = playerZone.CardsByPoints(10, null);
        if(cards.Count >= 5) {
            int p = Tane(cards);
            points += p;
            narutomakis += p;
        }

        cards = playerZone.CardsById(new List<int>() { 21, 33, 37 });
        if(cards.Count == 3) {
            int p = Aotan(cards);
            points += p;
            narutomakis += p;
        }

        cards = playerZone.CardsById(new List<int>() { 1, 5, 9 });
        if(cards.Count == 3) {
            int p = Akatan(cards);
            points += p;
            narutomakis += p;
        }

        cards = playerZone.CardsById(new List<int>() { 20, 24, 36 });
        if(cards.Count == 3) {
            int p = InoShikaCho(cards);
            points += p;
            narutomakis += p;
        }

        // These two yakus score only when the played level allows them, and they add to points but
        // not to narutomakis. Id 32 is in both sets, so holding 8, 28 and 32 scores both for 6
        // points.
        if (LevelSpecificities.HanamiAndTsukimi(Save.LevelPlayed()))
        {
            cards = playerZone.CardsById(new List<int>() { 8, 32 });
            if (cards.Count == 2) {
                points += HanamiDeIppai(cards);
            }

            cards = playerZone.CardsById(new List<int>() { 28, 32 });
            if (cards.Count == 2) {
                points += TsukimiDeIppai(cards);
            }
        }

        // The light yakus are exclusive, and only the first matching branch scores. Five 20-point
        // cards give Goko. Four give AmeShiko if card 44 is among them, and Shiko otherwise. Three
        // give Sanko only without card 44, so three that include 44 score no light yaku.
        cards = playerZone.CardsByPoints(20, null);

        // Goko first (5 Hikari cards)
        if (cards.Count == 5) {
            int p = Goko(cards);
            points += p;
            narutomakis += p;
        }
        // Ame Shiko (4 Hikari cards including card 44)
        else if (playerZone.CardsByPoints(20, null).Count == 4 && playerZone.HasCard(44)) {
            int p = AmeShiko(cards);
            points += p;
            narutomakis += p;
        }
        // Shiko (4 Hikari cards without card 44)
        else if (playerZone.CardsByPoints(20, null).Count == 4 && !playerZone.HasCard(44)) {
            int p = Shiko(cards);
            points += p;
            narutomakis += p;
        }
        // Sanko (3 Hikari cards without card 44)
        else if (playerZone.CardsByPoints(20, null).Count == 3 && !playerZone.HasCard(44)) {
            int p = Sanko(cards);
            points += p;
            narutomakis += p;
        }

        controller.CurrentPlayer.RoundPoints = points;
        controller.CurrentPlayer.RoundNarutomakis = narutomakis;

        if(Debug.isDebugBuild)
            Debug.Log("RoundPoints : " + controller.CurrentPlayer.RoundPoints);

        if (Debug.isDebugBuild)
            Debug.Log("HasMadeAYaku : " + controller.CurrentPlayer.HasMadeAYaku);
    }

    int Kasu(List<Card> cards) {
        // Scores one point for the tenth card and one for each extra card: 10 cards give 1, and 12
        // give 3.
        int points = cards.Count - 9;
        Notify(Yaku.Kasu, points, cards);
        return points;
    }

    int Tanzaku(List<Card> cards) {
        // Five cards give 1 point and 7 give 3; Tane applies the same rule to 10-point cards.
        int points = cards.Count - 4;
        Notify(Yaku.Tanzaku, points, cards);
        return points;
    }

    int Tane(List<Card> cards) {
        int points = cards.Count - 4;
        Notify(Yaku.Tane, points, cards);
        return points;
    }

    int Aotan(List<Card> cards) {
        Notify(Yaku.Aotan, 6, cards);
        return 6;
    }

    int Akatan(List<Card> cards) {
        Notify(Yaku.Akatan, 6, cards);
        return 6;
    }

    int InoShikaCho(List<Card> cards) {
        Notify(Yaku.InoShikaCho, 5, cards);
        return 5;
    }

    int TsukimiDeIppai(List<Card> cards) {
        Notify(Yaku.TsukimiDeIppai, 3, cards);
        return 3;
    }

    int HanamiDeIppai(List<Card> cards) {
        Notify(Yaku.HanamiDeIppai, 3, cards);
        return 3;
    }

    int Goko(List<Card> cards) {
        Notify(Yaku.Goko, 15, cards);
        return 15;
    }

    int AmeShiko(List<Card> cards) {
        Notify(Yaku.AmeShiko, 8, cards);
        return 8;
    }

    int Shiko(List<Card> cards) {
        Notify(Yaku.Shiko, 10, cards);
        return 10;
    }

    int Sanko(List<Card> cards) {
        Notify(Yaku.Sanko, 6, cards);
        return 6;
    }

    /// <summary>
    /// The narutomakis passed to listeners equal the points, except that HanamiDeIppai and
    /// TsukimiDeIppai get 0, the same rule YakuEntity applies.
    /// </summary>
    void Notify(Yaku yaku, int points, List<Card> cards) {
        if(Debug.isDebugBuild)
            Debug.Log(yaku + " : " + points);

        int narutomakis = 0;
        if(yaku != Yaku.HanamiDeIppai && yaku != Yaku.TsukimiDeIppai)
            narutomakis = points;

        if (OnYaku != null)
            OnYaku(yaku, points, cards, narutomakis);
    }
}

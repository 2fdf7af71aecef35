/*
 * Level 8 variant of the same move chooser. Play and ChooseCardFromBa reset the shared wanted
 * lists and then, on an even coin flip, fill them from either Player.playerZone or
 * Opponent.playerZone, so each call looks at one zone only. BaCardsWanted and then HandCardsWanted
 * read those lists in that order. ChooseKoiKoi uses whichever zone's wants the latest call left
 * behind.
 */
using System.Collections.Generic;
using UnityEngine;

public class KoiKoiIALevel8 : KoiKoiIALevel
{
  // Card wanted, use it for one player or both on chooseKoiKoi
  private List<int> wantedValues = new List<int>();
  private List<int> wantedIds = new List<int>();
  private List<Card> baCardsWanted = new List<Card>();
  private List<Card> handCardsWanted = new List<Card>();

  public KoiKoiIALevel8() : base() {
  }

  public override int Level() {
    return 8;
  }

  public override Card Play() {
    // Reset Cards Wanted
    wantedValues = new List<int>();
    wantedIds = new List<int>();
    baCardsWanted = new List<Card>();
    handCardsWanted = new List<Card>();

    // Get Cards Wanted
    if (Random.Range(0,2) == 0) {
      CardsWanted(Player.playerZone);
    }
    else {
      CardsWanted(Opponent.playerZone);
    }

    // Wanted Cards in BA
    BaCardsWanted();

    // Wanted Cards in Hand
    HandCardsWanted();

    Card choosedCard = null;

    // With no wanted hand card, fall back to hand cards sharing a month with a Ba card, preferring
    // id 32 or a 20-point card.
    if (handCardsWanted.Count == 0) {
      List<Card> cardsToPlay = new List<Card>();

      foreach (Card baCard in Ba.Cards){
        foreach (Card playerCard in Player.Hand.Cards){
          if (playerCard.Month == baCard.Month){
            cardsToPlay.Add(playerCard);
          }
        }
      }

      foreach (Card card in cardsToPlay) {
        if (card.Id == 32 || card.Points == 20) {
          choosedCard = card;
          break;
        }
      }

      if (choosedCard == null) {
        if (cardsToPlay.Count > 0) {
          choosedCard = cardsToPlay[Random.Range(0,cardsToPlay.Count)];
        }
      }
    }
    else {
      // A card listed several times in handCardsWanted is proportionally more likely to be picked
      // here.
      choosedCard = handCardsWanted[Random.Range(0,handCardsWanted.Count)];
    }
    // Choose a random Card if there is not a wanted Card
    if (choosedCard == null) {
      // Needs a non-empty hand; an empty list would make this index throw.
      choosedCard = Player.Hand.Cards[Random.Range(0,Player.Hand.Cards.Count)];
    }

    return choosedCard;
  }

  /// <summary>
  /// Appends and never clears. Point values 1, 5 and 10 are wanted at exactly nine, four and four
  /// cards. Each id group is wanted when exactly the count shown of its ids is held, and then the
  /// whole group is added, held ids included.
  /// </summary>
  private void CardsWanted(CardStack pz) {
    List<Card> cards = new List<Card>();
    cards = pz.CardsByPoints(1);
    if (cards.Count == 9) {
      wantedValues.Add(1);
    }

    cards = pz.CardsByPoints(5);
    if (cards.Count == 4) {
      wantedValues.Add(5);
    }

    cards = pz.CardsByPoints(10);
    if (cards.Count == 4) {
      wantedValues.Add(10);
    }

    List<Card> aotanCards = pz.CardsById(new List<int>(){21,33,37});
    if (aotanCards.Count == 2) {
      wantedIds.Add(21);
      wantedIds.Add(33);
      wantedIds.Add(37);
    }

    List<Card> akatanCards = pz.CardsById(new List<int>(){1,5,9});
    if (akatanCards.Count == 2) {
      wantedIds.Add(1);
      wantedIds.Add(5);
      wantedIds.Add(9);
    }

    List<Card> inoShikaChoCards = pz.CardsById(new List<int>(){20,24,36});
    if (inoShikaChoCards.Count == 2) {
      wantedIds.Add(20);
      wantedIds.Add(24);
      wantedIds.Add(36);
    }

    List<Card> hanamiCards = pz.CardsById(new List<int>(){8,32});
    if (hanamiCards.Count == 1) {
      wantedIds.Add(8);
      wantedIds.Add(32);
    }

    List<Card> tsukimiCards = pz.CardsById(new List<int>(){28,32});
    if (tsukimiCards.Count == 1) {
      wantedIds.Add(28);
      wantedIds.Add(32);
    }

    // All branches add 20: three or four 20-point cards always qualify, and two only without card
    // 44.
    List<Card> brightCards = pz.CardsByPoints(20);
    if (brightCards.Count == 4) {
      wantedValues.Add(20);
    }
    else if (pz.CardsByPoints(20).Count == 3 && pz.HasCard(44)) {
      wantedValues.Add(20);
    }
    else if (pz.CardsByPoints(20).Count == 3 && !pz.HasCard(44)) {
      wantedValues.Add(20);
    }

    else if (pz.CardsByPoints(20).Count == 2 && !pz.HasCard(44)) {
      wantedValues.Add(20);
    }
  }

  /**
   * Get Wanted Cards in the BA
   */
  private void BaCardsWanted() {
    // A Ba card matching both a value and an id is added twice.
    foreach (Card baCard in Ba.Cards) {
      foreach (int wantedValue in wantedValues) {
        if (baCard.Points == wantedValue) {
          baCardsWanted.Add(baCard);
        }
      }
      foreach (int wantedId in wantedIds) {
        if (baCard.Id == wantedId) {
          baCardsWanted.Add(baCard);
        }
      }
    }
  }

  /**
   * Get Wanted Cards in the Hand (matching with wanted Month)
   */
  private void HandCardsWanted() {

    foreach (Card playerCard in Player.Hand.Cards) {
      foreach (int wantedValue in wantedValues) {
        if (playerCard.Points == wantedValue) {
          handCardsWanted.Add(playerCard);
        }
      }
      foreach (int wantedId in wantedIds) {
        if (playerCard.Id == wantedId) {
          handCardsWanted.Add(playerCard);
        }
      }
      // One entry per same-month wanted Ba card, on top of any value and id matches.
      foreach (Card baCard in baCardsWanted) {
        if (baCard.Month == playerCard.Month) {
          handCardsWanted.Add(playerCard);
        }
      }
    }
  }

  public override Card ChooseCardFromBa(List<Card> cards) {
    wantedValues = new List<int>();
    wantedIds = new List<int>();
    baCardsWanted = new List<Card>();

    /* Get Cards Wanted */
    if (Random.Range(0,2) == 0) {
      CardsWanted(Player.playerZone);
    }
    else {
      CardsWanted(Opponent.playerZone);
    }

    /* BA Cards wanted */
    BaCardsWanted();

    Card choosedCard = null;

    // Priority: a wanted 20-point card that is also offered, then any offered 20-point card, then
    // a random wanted Ba card.
    foreach (Card baCard in baCardsWanted) {
      if (baCard.Points == 20 && cards.Contains(baCard)) {
        choosedCard = baCard;
        break;
      }
    }

    if (choosedCard == null) {
      foreach (Card card in cards) {
        if (card.Points == 20) {
          choosedCard = card;
          break;
        }
      }
    }
    if (choosedCard == null) {
      if (baCardsWanted.Count > 0) {
        choosedCard = baCardsWanted[Random.Range(0,baCardsWanted.Count)];
      }
    }

    // A random wanted card that is not in cards is discarded here; cards must hold at least one
    // element.
    if (choosedCard == null || !cards.Contains(choosedCard)) {
      choosedCard = cards[Random.Range(0,cards.Count)];
    }

    return choosedCard;
  }

  /// <summary>
  /// When players[1] has more coins than players[0], returns true only on a 1-in-10 draw and never
  /// after round 10. Otherwise, with no round limit, returns true when players[1] + roundPoints
  /// &lt; players[0] - roundPoints, for example 10 + 4 &lt; 22 - 4. Up to round 4, more than one
  /// wanted value or id also returns true; failing all of these, a 1-in-3 draw decides.
  /// </summary>
  public override bool ChooseKoiKoi(KoiKoiController controller, int roundPoints) {
    int player1Coins = KoiKoiController.instance.players[0].Coins;
    int player2Coins = KoiKoiController.instance.players[1].Coins;

    if (player2Coins > player1Coins) {
      if (controller.Round <= 10) {
        int random = Random.Range(0,10);
        if (random == 0) {
          return true;
        }
      }
      return false;
    }
    else if (player2Coins + roundPoints < player1Coins - roundPoints) {
      return true;
    }
    else if (controller.Round <= 4 && (wantedValues.Count > 1 || wantedIds.Count > 1)) {
      return true;
    }

    int rnd = Random.Range(0,3);
    if (rnd == 0) {
      return true;
    }

    return false;
  }

}

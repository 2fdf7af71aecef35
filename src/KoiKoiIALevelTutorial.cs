/*
 * Scripted tutorial opponent. Play returns a fixed hand position for each hand size from eight
 * down to one, so the same hand order always gives the same play. ChooseCardFromBa picks at
 * random, and ChooseKoiKoi always returns true.
 */
using System.Collections.Generic;
using UnityEngine;

public class KoiKoiIALevelTutorial : KoiKoiIALevel
{
  public KoiKoiIALevelTutorial() : base() {}

  public override int Level() {
    return -1;
  }

  public override Card Play() {
    int handCount = this.Player.Hand.Cards.Count;

    #region players2

    Card selectedCard = null;
    // A hand size outside 1 to 8 matches no case, so Play returns null.
    switch (handCount) {
      case 8:
        selectedCard = Player.Hand.Cards[5];
        break;
      case 7:
        selectedCard = Player.Hand.Cards[6];
        break;
      case 6:
        selectedCard = Player.Hand.Cards[1];
        break;

      case 5:
        selectedCard = Player.Hand.Cards[4];
        break;

      case 4:
        selectedCard = Player.Hand.Cards[0];
        break;

      case 3:
        selectedCard = Player.Hand.Cards[1];
        break;

      case 2:
        selectedCard = Player.Hand.Cards[1];
        break;
      case 1:
        selectedCard = Player.Hand.Cards[0];
        break;
    }
    #endregion

    return selectedCard;
  }

  public override Card ChooseCardFromBa(List<Card> cards) {
    // Expects at least one card in cards.
    return cards[Random.Range(0,cards.Count)];
  }

  public override bool ChooseKoiKoi(KoiKoiController controller, int roundPoints) {
    return true;
  }

}

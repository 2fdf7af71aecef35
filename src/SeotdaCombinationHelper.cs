/*
 * Scores a two-card hand as one integer, so hands can be compared with a plain greater-than, and
 * maps the top scores to a bonus multiplier. CombinationValue checks the strongest shapes first
 * and falls through to a last-digit count. Bonus reads only that score, so the two tables must
 * stay in step.
 */
using UnityEngine;
using System.Collections.Generic;

public class SeotdaCombinationHelper {
	/// <summary>
	/// Scans the hand by Id; an empty hand gives false.
	/// </summary>
	private static bool HasCard(int id, List<Card> cards)
	{
		foreach(Card card in cards) {
			if (card.Id == id) return true;
		}

		return false;
	}

	/// <summary>
	/// True only if every id is found, and an empty id list gives true. The loop keeps going after
	/// a miss, so the result depends only on which ids are present, not on their order.
	/// </summary>
	private static bool HasCards(List<int> ids, List<Card> cards)
	{
		bool result = true;

		foreach(int id in ids) {
			if (!HasCard (id, cards))
				result = false;
		}

		return result;
	}

	/// <summary>
	/// Reads only cards[0] and cards[1], so the hand needs at least two cards. The 8/28 pair scores
	/// 170, month pairs score 160 (October) down to 70 (January), named mixed pairs score 60 to 10,
	/// and anything else scores 0 to 9. The else-if order matters because a pair must beat every
	/// mixed hand.
	/// </summary>
	public static int CombinationValue(List<Card> cards)
	{
		int combination = 0;

		if (HasCards (new List<int> () {8,28}, cards)) {
			combination = 170;
		} else if(cards[0].Month == cards[1].Month) {
			switch (cards [0].Month) {
			case Month.October:
				combination = 160;
				break;
			case Month.September:
				combination = 150;
				break;
			case Month.August:
				combination = 140;
				break;
			case Month.July:
				combination = 130;
				break;
			case Month.June:
				combination = 120;
				break;
			case Month.May:
				combination = 110;
				break;
			case Month.April:
				combination = 100;
				break;
			case Month.March:
				combination = 90;
				break;
			case Month.February:
				combination = 80;
				break;
			case Month.January:
				combination = 70;
				break;
			default:
				if(Debug.isDebugBuild) Debug.Log ("???");
				break;
			}
		} else if((cards[0].Month == Month.January && cards[1].Month == Month.February) || (cards[1].Month == Month.January && cards[0].Month == Month.February)) {
			combination = 60;
		} else if((cards[0].Month == Month.January && cards[1].Month == Month.April) || (cards[1].Month == Month.January && cards[0].Month == Month.April)) {
			combination = 50;
		} else if((cards[0].Month == Month.October && cards[1].Month == Month.April) || (cards[1].Month == Month.October && cards[0].Month == Month.April)) {
			combination = 40;
		} else if((cards[0].Month == Month.October && cards[1].Month == Month.January) || (cards[1].Month == Month.October && cards[0].Month == Month.January)) {
			combination = 30;
		} else if((cards[0].Month == Month.January && cards[1].Month == Month.September) || (cards[1].Month == Month.January && cards[0].Month == Month.September)) {
			combination = 20;
		} else if((cards[0].Month == Month.June && cards[1].Month == Month.April) || (cards[1].Month == Month.June && cards[0].Month == Month.April)) {
			combination = 10;
		} else {
			// Sums each month's cast value plus one and keeps only the last digit: cast values 4
			// and 6 give 5 + 7 = 12, which becomes 2.
			int card1 = (int)cards[0].Month + 1;
			int card2 = (int)cards[1].Month + 1;

			int total = card1 + card2;

			if(total > 9)
				total -= 10;

			combination = total;
		}

		return combination;
	}

	/// <summary>
	/// A score of 170 gives 10, 160 gives 5, and any other month pair (70 to 150) gives 3. Every
	/// lower score, including 0, gives no bonus.
	/// </summary>
	public static int Bonus(int combinationValue)
	{
		int bonus = 0;

		if(combinationValue == 170)
			bonus = 10;
		else if(combinationValue == 160)
			bonus = 5;
		else if(combinationValue <= 150 && combinationValue >= 70)
			bonus = 3;

		return bonus;
	}
}

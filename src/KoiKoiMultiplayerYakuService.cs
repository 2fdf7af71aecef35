/*
 * Scores the current player's captured cards for the round. YakuProcess checks each card
 * combination in the player's zone. Each match adds a fixed or count-based score and raises the
 * static OnYaku event with its cards. The sum then overwrites the player's RoundPoints. The
 * controller passed to the constructor supplies the current player and is read again on each call,
 * and different combinations add together.
 */
using UnityEngine;
using System.Collections.Generic;
public class KoiKoiMultiplayerYakuService
{
	public delegate void YakuAction(Yaku yaku,int points,List<Card> cards);
	public static event YakuAction OnYaku;
	KoiKoiMultiplayerController controller;

	public KoiKoiMultiplayerYakuService(KoiKoiMultiplayerController ctrl)
	{
		controller = ctrl;
	}

	public void YakuProcess()
	{
		int points = 0;
		CardStack pzone = controller.CurrentPlayer.playerZone;
		List<Card> cards = new List<Card> ();

		// Kasu needs ten one-point cards and scores one per card beyond nine, so 12 cards give 3.
		cards = pzone.CardsByPoints (1);
		if (cards.Count >= 10) {
			points += Kasu (cards);
		}

		cards = pzone.CardsByPoints (5);
		// Tanzaku and Tane each need five cards and score one per card beyond four, so 7 cards
		// give 3.
		if (cards.Count >= 5) {
			points += Tanzaku (cards);
		}

		cards = pzone.CardsByPoints (10);
		if (cards.Count >= 5) {
			points += Tane (cards);
		}

		// Fixed sets must be complete; holding two of the three IDs scores nothing.
		List<Card> specialcards = pzone.CardsById (new List<int> { 21, 33, 37 });
		if (specialcards.Count == 3) {
			points += Aotan (specialcards);
		}

		specialcards = pzone.CardsById (new List<int> { 1, 5, 9 });
		if (specialcards.Count == 3) {
			points += Akatan (specialcards);
		}

		specialcards = pzone.CardsById (new List<int> { 20, 24, 36 });
		if (specialcards.Count == 3) {
			points += InoShikaCho (specialcards);
		}

		// These two sets only count when the level being played enables them, and card 32 belongs
		// to both.
		if (LevelSpecificities.HanamiAndTsukimi (Save.LevelPlayed ())) {
			specialcards = pzone.CardsById (new List<int> { 8, 32 });
			if (specialcards.Count == 2) {
				points += HanamiDeIppai (specialcards);
			}

			specialcards = pzone.CardsById (new List<int> { 28, 32 });
			if (specialcards.Count == 2) {
				points += TsukimiDeIppai (specialcards);
			}
		}

		cards = pzone.CardsByPoints (20);
		// Only one tier of twenty-point sets scores, tested from highest. With four such cards,
		// holding card 44 gives 8 instead of 10; with three cards and card 44 held, nothing
		// scores.
		if (cards.Count == 5) {
			points += Goko (cards);
		} else if (pzone.CardsByPoints (20).Count == 4 && pzone.HasCard (44)) {
			points += AmeShiko (cards);
		} else if (pzone.CardsByPoints (20).Count == 4 && !pzone.HasCard (44)) {
			points += Shiko (cards);
		} else if (pzone.CardsByPoints (20).Count == 3 && !pzone.HasCard (44)) {
			points += Sanko (cards);
		}

		// Assigned rather than added, so each call replaces the previous total.
		controller.CurrentPlayer.RoundPoints = points;
		if (Debug.isDebugBuild) {
			Debug.Log ("RoundPoints : " + (controller.CurrentPlayer.RoundPoints));
		}
		if (Debug.isDebugBuild) {
			Debug.Log ("HasMadeAYaku : " + controller.CurrentPlayer.HasMadeAYaku);
		}
	}

	int Kasu(List<Card> cards){
		int points =  cards.Count - 9;
		Notify (Yaku.Kasu, points, cards);
		return points;
	}

	int Tanzaku(List<Card> cards){
		int points =  cards.Count - 4;
		Notify (Yaku.Tanzaku, points, cards);
		return points;
	}

	int Tane(List<Card> cards){
		int points =  cards.Count - 4;
		Notify (Yaku.Tane, points, cards);
		return points;
	}

	int Aotan(List<Card> cards){
		Notify (Yaku.Aotan, 6, cards);
		return 6;
	}

	int Akatan(List<Card> cards){
		Notify (Yaku.Akatan, 6, cards);
		return 6;
	}

	int InoShikaCho(List<Card> cards){
		Notify (Yaku.InoShikaCho, 5, cards);
		return 5;
	}

	int TsukimiDeIppai(List<Card> cards){
		Notify (Yaku.TsukimiDeIppai, 3, cards);
		return 3;
	}

	int HanamiDeIppai(List<Card> cards){
		Notify (Yaku.HanamiDeIppai, 3, cards);
		return 3;
	}

	int Goko(List<Card> cards){
		Notify (Yaku.Goko, 15, cards);
		return 15;
	}

	int AmeShiko(List<Card> cards){
		Notify (Yaku.AmeShiko, 8, cards);
		return 8;
	}

	int Shiko(List<Card> cards){
		Notify (Yaku.Shiko, 10, cards);
		return 10;
	}

	int Sanko(List<Card> cards){
		Notify (Yaku.Sanko, 6, cards);
		return 6;
	}

	/// <summary>
	/// Listeners hear each combination as soon as it is found, in the order YakuProcess checks
	/// them.
	/// </summary>
	void Notify(Yaku yaku, int points, List<Card> cards){
		// Log only in debug
		if(Debug.isDebugBuild)
			Debug.Log (yaku.ToString () + " : " + points);
		// Send event
		if (OnYaku != null) {
			OnYaku (yaku, points, cards);
		}
	}

}

/*
 * Defines four computer opponents; each picks follow, outbid or give up for its player and passes
 * that choice, with the current top bidder, to Action. When no bid has been made yet, each raises
 * only on a high random draw bounded by its hand score, or on a successful Bluff. Three of them
 * play on with a combination of 10 or more (any named pair or better) or a Bluff, while Ryu
 * ignores its hand after the opening. All of them finally turn some give-ups into follows at
 * random. They differ in thresholds, odds and the number passed to the base constructor.
 */
using UnityEngine;

public class SeotdaAtsuroIA : SeotdaPlayerIA
{
	public SeotdaAtsuroIA(SeotdaPlayer p) : base(p, "Atsurō", 25) {}

	public override void ChooseAnAction(SeotdaPlayer bestBidPlayer)
	{
		string action = "follow";

		if(bestBidPlayer.Bid == 0)
		{
			// Random.Range with ints excludes its upper bound, so a score of 100 or less never
			// draws above 100 and only Bluff can lead to a raise. A score of 170 draws from 0 to
			// 169.
			int random = Random.Range (0, player.Combination ());

			if(random > 100 || Bluff ())
				action = "outbid";
			else
				action = "follow";
		}
		else if(player.Coins <= 0)
		{
			action = "follow";
		}
		else if(player.Bid > 500)
		{
			action = "follow";
		}
		else if(player.Combination () >= 10 || Bluff ())
		{
			// With at most 10 coins left above the top bid, the player gives up one time in three
			// before deciding.
			if(player.Coins - bestBidPlayer.Bid <= 10)
			{
				int random = Random.Range (0, 3);

				if(random == 0)
					action = "giveup";
			}

			if(action != "giveup")
			{
				if(player.Coins > bestBidPlayer.Bid)
					action = "outbid";
				else
					action = "follow";
			}
		}
		else
		{
			action = "giveup";

			if(player.Bid >= player.Coins)
			{
				int random = Random.Range (0, 2);

				if(random == 0)
					action = "follow";
			}
		}

		// Turns one give-up in five into a follow.
		if(action == "giveup")
		{
			int random = Random.Range (0, 5);

			if(random == 0)
				action = "follow";
		}

		Action (action, bestBidPlayer);
	}
}

public class SeotdaEkichiIA : SeotdaPlayerIA
{
	public SeotdaEkichiIA(SeotdaPlayer p) : base(p, "Eikichi", 50) {}

	public override void ChooseAnAction(SeotdaPlayer bestBidPlayer)
	{
		string action = "follow";

		if(bestBidPlayer.Bid == 0)
		{
			// Adds a random 0 to 49 to the range, so hands weaker than Atsuro needs can still open
			// with a raise.
			int random = Random.Range (0, player.Combination () + Random.Range (0,50));

			if(random > 100 || Bluff ())
				action = "outbid";
			else
				action = "follow";
		}
		else if(player.Coins <= 0)
		{
			action = "follow";
		}
		else if(player.Combination () >= 10 || Bluff ())
		{
			if(player.Coins - bestBidPlayer.Bid <= 10)
			{
				int random = Random.Range (0, 4);

				if(random == 0)
					action = "giveup";
			}

			if(action != "giveup")
			{
				if(player.Coins > bestBidPlayer.Bid || Bluff ())
					action = "outbid";
				else
					action = "follow";
			}
		}
		else
		{
			action = "giveup";

			if(player.Bid >= player.Coins)
			{
				int random = Random.Range (0, 2);

				if(random == 0)
					action = "follow";
			}
		}

		// Turns one give-up in four into a follow.
		if(action == "giveup")
		{
			int random = Random.Range (0, 4);

			if(random == 0)
				action = "follow";
		}

		Action (action, bestBidPlayer);
	}
}

public class SeotdaRyuIA : SeotdaPlayerIA
{
	public SeotdaRyuIA(SeotdaPlayer p) : base(p, "Ryū", 40) {}

	public override void ChooseAnAction(SeotdaPlayer bestBidPlayer)
	{
		string action = "follow";

		if(bestBidPlayer.Bid == 0)
		{
			int random = Random.Range (0, player.Combination () + Random.Range (0,50));

			if(random > 60 || Bluff ())
				action = "outbid";
			else
				action = "follow";
		}
		else if(player.Coins <= 0)
		{
			action = "follow";
		}
		else
		{
			// Ignores its own hand here: it outbids one time in four when it has at least as many
			// coins as the top bidder, and otherwise leaves the choice to two Bluff calls.
			if(player.Coins >= bestBidPlayer.Coins)
			{
				int random = Random.Range (0, 4);

				if(random == 0)
					action = "outbid";
			}

			if(action != "outbid")
			{
				if(player.Coins - bestBidPlayer.Bid <= 10)
				{
					int random = Random.Range (0, 5);

					if(random == 0)
						action = "giveup";
				}

				if(action != "giveup")
				{
					if(Bluff ())
						action = "outbid";
					else if(Bluff ())
						action = "follow";
					else
						action = "giveup";
				}
			}
		}

		// Turns one give-up in three into a follow.
		if(action == "giveup")
		{
			int random = Random.Range (0, 3);

			if(random == 0)
				action = "follow";
		}

		Action (action, bestBidPlayer);
	}
}

public class SeotdaToshiIA : SeotdaPlayerIA
{
	public SeotdaToshiIA(SeotdaPlayer p) : base(p, "Toshi", 15) {}

	public override void ChooseAnAction(SeotdaPlayer bestBidPlayer)
	{
		string action = "follow";

		if(bestBidPlayer.Bid == 0)
		{
			int random = Random.Range (0, player.Combination ());

			// Needs a draw above 120, so without a bluff only scores of 130 (July pair) or better
			// can open with a raise.
			if(random > 120 || Bluff ())
				action = "outbid";
			else
				action = "follow";
		}
		else if(player.Coins <= 0)
		{
			action = "follow";
		}
		else if(player.Combination () >= 10 || Bluff ())
		{
			if(player.Coins - bestBidPlayer.Bid <= 10)
			{
				int random = Random.Range (0, 2);

				if(random == 0)
					action = "giveup";
			}

			if(action != "giveup")
			{
				// Raises whenever it holds more than 100 coins, regardless of the size of the top
				// bid.
				if(player.Coins > 100 || Bluff ())
					action = "outbid";
				else
					action = "follow";
			}
		}
		else
		{
			action = "giveup";

			if(player.Bid >= player.Coins)
			{
				int random = Random.Range (0, 3);

				if(random == 0)
					action = "follow";
			}
		}

		if(action == "giveup")
		{
			int random = Random.Range (0, 5);

			if(random == 0)
				action = "follow";
		}

		Action (action, bestBidPlayer);
	}
}

/*
 * Base class for computer opponents: each subclass decides in ChooseAnAction and reports its
 * choice as a string to Action, which turns it into a legal move on the player. GetIA picks a
 * personality name at random from a static pool and removes it, so names stay unique until Reset
 * refills the pool. The constructor writes the chosen name onto the player and onto its UI.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Intelligence artificielle du joueur.
/// L'ia possède un taux de "bluff".
/// </summary>
public abstract class SeotdaPlayerIA
{
    protected SeotdaPlayer player;
    /// <summary>
    /// A percentage: Random.Range(0, 100) yields 0 to 99, so a rate of 50 makes Bluff return true
    /// for 50 of the 100 values.
    /// </summary>
    int bluffRate = 50;

    public static List<string> ias = new List<string> {"Atsuro", "Ekichi", "Ryu", "Toshi"};

    protected bool Bluff()
    {
        int bluff = Random.Range(0, 100);
        if (bluff < bluffRate){
            return true;
        }
        return false;
    }

    protected void Action(string action, SeotdaPlayer bestBidPlayer)
    {
        // Any string other than "giveup" or "outbid" becomes Follow.
        if (action == "giveup"){
            player.GiveUp();
        }
        else if (action == "outbid")
        {
			// A raise turns into a follow when this player already holds the best bid, when the
			// best bidder has no coins left, or when CanOutbid fails.
			if (player == bestBidPlayer || bestBidPlayer.Coins == 0)
            {
				player.Follow();
            }
            else if (player.CanOutbid(bestBidPlayer.Bid))
            {
                player.Outbid();
            }
            else
            {
                player.Follow();
            }
        }
        else
        {
            player.Follow();
        }
    }

    public static void Reset()
    {
        // Refills the pool that GetIA drains.
        ias = new List<string>() { "Atsuro", "Ekichi", "Ryu", "Toshi" };
    }

	public abstract void ChooseAnAction(SeotdaPlayer bestBidPlayer);

    public static SeotdaPlayerIA GetIA(SeotdaPlayer player)
    {
        int iaId = Random.Range(0, ias.Count);
        Debug.Log(iaId);
        string iaName = ias[iaId];
        SeotdaPlayerIA ia = null;

        switch (iaName)
        {
            case "Atsuro":
                ia = new SeotdaAtsuroIA(player);
                break;

            case "Ekichi":
                ia = new SeotdaEkichiIA(player);
                break;

            case "Ryu":
                ia = new SeotdaRyuIA(player);
                break;

            case "Toshi":
                ia = new SeotdaToshiIA(player);
                break;

            default:
            	ia = new SeotdaAtsuroIA(player);
                break;
        }
        // Removing the chosen name keeps later seats from getting the same personality.
        ias.RemoveAt(iaId);

        return ia;
    }

    public SeotdaPlayerIA(SeotdaPlayer p, string name, int bluff)
    {
        player = p; bluffRate = bluff;
        // Overrides the pseudo that Awake would otherwise leave unset for computer seats.
        player.Pseudo = name;
        if(player.playerUI != null){
            player.playerUI.transform.Find("Panel").Find("NameTxt").GetComponent<Text>().text = name;
        }
    }
}

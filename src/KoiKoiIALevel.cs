/*
 * Base for computer opponents: subclasses get their player, opponent and Ba through properties and
 * implement card play, table-card choice and the koi-koi decision.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class KoiKoiIALevel : MonoBehaviour
{

	private Player player;
	public Player Player { set { player = value; } get { return player; } }
	private Player opponent;
	public Player Opponent { set { opponent = value; } get { return opponent; } }
	private Ba ba;
	public Ba Ba { set { ba = value; } get { return ba; } }

	public abstract int Level ();
	public abstract Card Play ();
	public abstract Card ChooseCardFromBa (List<Card> cards);
	public abstract bool ChooseKoiKoi (KoiKoiController controller, int roundPoints);

}

/*
 * Card component that holds a card's id, month and points, and links game actions to static events
 * that game logic subscribes to. Play and PlayFromDeck only raise OnPlayed or OnPlayedFromDeck;
 * the card does not move itself. Smash lifts the card over a table card, and when that tween ends
 * Match raises OnMatched. SmashInBa lowers a card onto the table and raises OnCardPutInBa. The
 * remaining methods are tweens and a looping pulse coroutine that marks a card as playable.
 */
using UnityEngine;
using System.Collections;

public class Card : MonoBehaviour
{
	public int id;
	public Month month;
	public int points;
	public delegate void CardAction(Player player, Card card);
	public static event CardAction OnPlayed;
	public static event CardAction OnPlayedFromDeck;
	public delegate void MatchAction(Card cardPlayed, Card baCard);
	public static event MatchAction OnMatched;
	public delegate void BaAction();
	public static event BaAction OnCardPutInBa;
	private CardStack cardStack;
	private TrailRenderer tr;
	/// <summary>
	/// Set after the first OnCardPutInBa, so that event fires at most once for each card; this
	/// class never resets it.
	/// </summary>
	private bool baSoundPlayed = false;

	public int Id
    {
        get
        {
			return this.id;
        }
    }

	public Month Month
    {
        get
        {
			return this.month;
        }
    }

	public int Points
    {
        get
        {
            return this.points;
        }
    }

    public CardStack CardStack
    {
        get
        {
            return this.cardStack;
        }
        set
        {
            this.cardStack = value;
        }
    }

    public TrailRenderer TrailRenderer
    {
        get
        {
            return this.tr;
        }
    }

    void Awake()
    {
		// The prefab must carry a TrailRenderer, or GetComponent returns null and the next line
		// throws. The trail starts off.
		this.tr = gameObject.GetComponent<TrailRenderer> ();
		this.tr.enabled = false;
    }

	public void Select()
	{
		// Select lifts the card 3 units along local z, and Unselect puts it back to 0.
		iTween.MoveTo (gameObject, iTween.Hash ("z", 3, "isLocal", true));
	}

	public void Unselect()
	{
		iTween.MoveTo(gameObject, iTween.Hash("z", 0, "isLocal", true));
	}

	public void Play(Player player)
	{
		if (Card.OnPlayed != null)
        {
            Card.OnPlayed(player, this);
        }
	}

	public void PlayFromDeck(Player player)
	{
        if (UnityEngine.Debug.isDebugBuild)
        {
            UnityEngine.Debug.Log("PlayFromDeck");
        }
        
        if (Card.OnPlayedFromDeck != null)
		{
            Card.OnPlayedFromDeck(player, this);
		}
	}

	public void Smash(Card baCard)
	{
		Vector3 pos = baCard.transform.position;
        // Moves the card one unit above the table card's height in 0.2 s. iTween then calls Match
        // with baCard, so OnMatched fires only after the motion ends.
        iTween.MoveTo(gameObject, iTween.Hash("y", pos.y + 1f, "oncomplete", "Match", "oncompleteparams", baCard, "time", .2f));
    }

	public void SmashInBa()
	{
        iTween.MoveTo(gameObject, iTween.Hash("y", .1, "time", .2f, "oncomplete", "SmashInBaComplete"));
    }

	private void SmashInBaComplete()
	{
		if (!baSoundPlayed)
		{
			if(Card.OnCardPutInBa != null)
			{
				Card.OnCardPutInBa();
			}

			baSoundPlayed = true;
        }
	}

    public void Match(Card baCard)
    {
        if (Card.OnMatched != null)
        {
            Card.OnMatched(this, baCard);
        }
    }

    public void Remove()
    {
        if (this.cardStack != null)
        {
            this.cardStack.Remove(this);
        }
    }

    public void FlipUp()
    {
        iTween.RotateTo(gameObject, iTween.Hash("x", 270, "y", 180, "isLocal", true, "time", .5f));
    }

    public void MoveUp()
    {
        iTween.MoveTo(gameObject, iTween.Hash("y", 12, "isLocal", true));
    }

    public void MoveDown()
    {
        iTween.MoveTo(gameObject, iTween.Hash("y", .1, "isLocal", true));
    }

    public void StartPlayableAnimation()
    {
        // Stopping first keeps two pulse loops from running at once on a card that is marked
        // again.
        this.StopAllCoroutines();
        this.StartCoroutine(this.StartPlayableAnimationCoroutine());
    }

    public void StopPlayableAnimation()
    {
        this.StopAllCoroutines();
        // Stopping can freeze the pulse partway through, so the scale is reset to 1 on every axis.
        this.transform.localScale = Vector3.one;
    }

    private IEnumerator StartPlayableAnimationCoroutine()
    {
        yield return new WaitForSeconds(1);
        this.StartCoroutine(this.PlayableAnimationCoroutine());
    }

    private IEnumerator PlayableAnimationCoroutine()
    {
        Vector3 scale = this.transform.localScale;

        // Each half adds steps of about 0.01 until i reaches 0.1, one step every 0.025 s. This
        // grows x and y from 1 to about 1.1 and then shrinks them back, roughly half a second for
        // each cycle.
        for (float i = 0f; i < 0.1f; i += 0.01f)
        {
            scale.x = 1f + i;
            scale.y = 1f + i;
            this.transform.localScale = scale;
            yield return new WaitForSeconds(0.025f);
        }

        for (float i = 0f; i < 0.1f; i += 0.01f)
        {
            scale.x = 1.1f - i;
            scale.y = 1.1f - i;
            this.transform.localScale = scale;
            yield return new WaitForSeconds(0.025f);
        }

        // Starts a fresh copy of itself rather than looping, so the pulse goes on until
        // StopAllCoroutines.
        this.StartCoroutine(this.PlayableAnimationCoroutine());
    }
}

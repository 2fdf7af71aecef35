/*
 * Collects the yakus announced during a turn and plays them one after another as pop-up panels
 * over a blurred camera, then hands the full list to OnYakuDialog listeners. Yakus arrive through
 * both the single-player and multiplayer yaku events and go into two lists: PlayYaku and YakuStop
 * consume one as a queue, while the other stays whole for the dialog. Both lists are emptied on
 * each new turn from either controller. PlayYaku starts the chain, YakuDezoom waits, and YakuStop
 * either plays the next queued yaku or ends the sequence. Hiki separately shows a played card with
 * the cards it took and raises OnHiki after a fixed delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class KoiKoiYakuAnimationService : MonoBehaviour {

    public delegate void UIAction(List<YakuEntity> yakus);
	public static event UIAction OnYakuDialog;

    public delegate void HikiAction (Card cardPlayed, List<Card> cards);
    public static event HikiAction OnHiki;

    public delegate void YakuAction();
    public static event YakuAction OnYakuSound;
    public static event YakuAction OnYakuParticles;
    public static event YakuAction OnHikiParticles;

    public GameObject background;
    public GameObject kasu;
    public GameObject tanzaku;
    public GameObject tane;
    public GameObject aotan;
    public GameObject akatan;
    public GameObject inoShikaCho;
    public GameObject tsukimiDeIppai;
    public GameObject hanamiDeIppai;
    public GameObject goko;
    public GameObject ameShiko;
    public GameObject shiko;
    public GameObject sanko;
    public GameObject hiki;

	public GameObject UIBaseElements;

    /// <summary>
    /// Queue of yakus still to animate; PlayYaku always takes and removes the first entry.
    /// </summary>
    List<YakuEntity> yakus;
    /// <summary>
    /// Holds the same entries as yakus but is never consumed, so the dialog receives every yaku of
    /// the turn.
    /// </summary>
    List<YakuEntity> yakusForYakuDialog;

	void Awake () {
        yakus = new List<YakuEntity>();
        yakusForYakuDialog = new List<YakuEntity>();
	}

    void OnEnable()
    {
        KoiKoiYakuService.OnYaku += OnYakuNarutomakis;
        KoiKoiController.OnNewTurn += OnNewTurn;
        KoiKoiMultiplayerYakuService.OnYaku += OnYaku;
        KoiKoiMultiplayerController.OnNewTurn += OnNewTurn;
    }
    void OnDisable()
    {
        KoiKoiYakuService.OnYaku -= OnYakuNarutomakis;
        KoiKoiController.OnNewTurn -= OnNewTurn;
        KoiKoiMultiplayerYakuService.OnYaku -= OnYaku;
        KoiKoiMultiplayerController.OnNewTurn -= OnNewTurn;
    }

    /// <summary>
    /// The narutomakis argument is not stored; YakuEntity derives its own count from the yaku and
    /// the points.
    /// </summary>
    void OnYakuNarutomakis(Yaku yaku, int points, List<Card> cards, int narutomakis)
    {
        yakus.Add(new YakuEntity(yaku, points, cards));
        yakusForYakuDialog.Add(new YakuEntity(yaku, points, cards));
    }
    void OnYaku(Yaku yaku, int points, List<Card> cards)
    {
        yakus.Add(new YakuEntity(yaku, points, cards));
        yakusForYakuDialog.Add(new YakuEntity(yaku, points, cards));
    }


    /// <summary>
    /// Both lists are emptied at each new turn from either controller, so yakus never carry over
    /// between turns.
    /// </summary>
    void OnNewTurn()
    {
        yakus.Clear();
        yakusForYakuDialog.Clear();
    }

    /// <summary>
    /// Precondition: at least one yaku must be queued, since the first entry is read by index
    /// without a check. The sound and particle events fire, the background pops in, the blur turns
    /// on and the base UI shrinks away before the yaku panel is chosen.
    /// </summary>
    public void PlayYaku()
    {
        if (OnYakuSound != null)
            OnYakuSound();

        if (OnYakuParticles != null)
            OnYakuParticles();

        iTween.ScaleFrom(background, iTween.Hash("x", 0, "y", 0, "z", 0, "easeType", iTween.EaseType.easeOutBounce, "time", 0.5f));
        background.SetActive(true);
		background.transform.Find ("Chopsticks").gameObject.SetActive (false);
        Camera.main.GetComponent<BlurOptimized>().enabled = true;
        iTween.ScaleTo(UIBaseElements, iTween.Hash("x", 0, "y", 0, "z", 0, "time", 0.5f));

        YakuEntity yakuEntity = yakus[0];
        yakus.Remove(yakuEntity);

        GameObject go = null;

        // The Kasu, Tanzaku and Tane panels are cleared first and then filled with every collected
        // card, with slot CardN taking cards[N-1]. AmeShiko and Sanko fill exactly 4 and 3 slots,
        // so their lists must hold at least that many cards. The other yakus show a fixed panel
        // with no card images.
        switch (yakuEntity.yaku)
        {
            case Yaku.Kasu:
                HideCards(kasu);
                for (int i = 0; i < yakuEntity.cards.Count; i++)
                    ShowCard(kasu, i + 1, yakuEntity.cards[i]);
                go = kasu;
                break;
            case Yaku.Tanzaku:
                HideCards(tanzaku);
                for (int i = 0; i < yakuEntity.cards.Count; i++)
                    ShowCard(tanzaku, i + 1, yakuEntity.cards[i]);
                go = tanzaku;
                break;
            case Yaku.Tane:
                HideCards(tane);
                for (int i = 0; i < yakuEntity.cards.Count; i++)
                    ShowCard(tane, i + 1, yakuEntity.cards[i]);
                go = tane;
                break;
            case Yaku.Aotan:
                go = aotan;
                break;
            case Yaku.Akatan:
                go = akatan;
                break;
            case Yaku.InoShikaCho:
                go = inoShikaCho;
                break;
            case Yaku.TsukimiDeIppai:
                go = tsukimiDeIppai;
                break;
            case Yaku.HanamiDeIppai:
                go = hanamiDeIppai;
                break;
            case Yaku.Goko:
                go = goko;
                break;
            case Yaku.AmeShiko:
                HideCards(ameShiko);
                for (int i = 0; i < 4; i++)
                    ShowCard(ameShiko, i + 1, yakuEntity.cards[i]);
                go = ameShiko;
                break;
            case Yaku.Shiko:
                go = shiko;
                break;
            case Yaku.Sanko:
                HideCards(sanko);
                for (int i = 0; i < 3; i++)
                    ShowCard(sanko, i + 1, yakuEntity.cards[i]);
                go = sanko;
                break;
        }

        if (go != null)
        {
            Text points = go.transform.Find("Points").GetComponent<Text>();
            // Produces "(1 point)" for 1 point and "(3 points)" for 3.
            points.text = "(" + yakuEntity.points + " point";
            if (yakuEntity.points > 1)
                points.text += "s";
            points.text += ")";
			// Narutomaki counters appear only in a challenge game and only for a human player. The
			// bonus shown equals the points, except that Hanami and Tsukimi show +0, which matches
			// YakuEntity.
			if(KoiKoiController.instance != null && KoiKoiController.instance.koiKoiChallenge != null)
			{
				if(KoiKoiController.instance != null && KoiKoiController.instance.CurrentPlayer.isComputer) {
					go.transform.Find("Narutomaki").gameObject.SetActive(false);
					go.transform.Find("Narutomakis").gameObject.SetActive(false);
				}
				else {
                    go.transform.Find("Narutomaki").gameObject.SetActive(true);
                    go.transform.Find("Narutomakis").gameObject.SetActive(true);
                    Text narutomakis = go.transform.Find("Narutomakis").GetComponent<Text>();
                    narutomakis.text = "+" + yakuEntity.points + "    ";
                    if (yakuEntity.yaku == Yaku.HanamiDeIppai || yakuEntity.yaku == Yaku.TsukimiDeIppai)
                        narutomakis.text = "+0" + "    ";
                }
			}

            go.SetActive(true);
            iTween.ScaleFrom(go, iTween.Hash("x", 0, "y", 0, "z", 0, "easeType", iTween.EaseType.easeOutBounce, "time", 1.0f));
            StartCoroutine(YakuDezoom(go));
        }
    }

    /// <summary>
    /// Keeps the panel on screen for 2.3 seconds, starts a 0.6-second shrink, then calls YakuStop
    /// at once without waiting for the tween to finish.
    /// </summary>
    IEnumerator YakuDezoom(GameObject yakuObject)
    {
        yield return new WaitForSeconds(2.3f);

        iTween.ScaleTo(yakuObject, iTween.Hash("x", 0, "y", 0, "z", 0, "easeType", iTween.EaseType.easeInOutBack, "time", 0.6f));
        YakuStop(yakuObject);
    }

    /// <summary>
    /// Deactivates the finished panel, then calls PlayYaku again while entries remain. After the
    /// last one, it turns the blur off, raises OnYakuDialog with the whole turn's list, hides the
    /// background and re-enables its Chopsticks child.
    /// </summary>
    void YakuStop(GameObject yaku)
    {
        yaku.SetActive(false);
        if (yakus.Count > 0)
            PlayYaku();
        else {
            Camera.main.GetComponent<BlurOptimized>().enabled = false;
            if(OnYakuDialog != null) {
                Debug.Log(yakusForYakuDialog.Count);
                OnYakuDialog(yakusForYakuDialog);
            }
            background.SetActive(false);
			background.transform.Find ("Chopsticks").gameObject.SetActive (true);
        }
    }

    /// <summary>
    /// Slot Card1 receives the played card and Card2 onward receive the taken cards in order; for
    /// example, two taken cards fill Card2 and Card3.
    /// </summary>
    public void Hiki(Card cardPlayed, List<Card> cards)
    {
        if (OnHikiParticles != null)
            OnHikiParticles();

        background.SetActive(true);
		background.transform.Find ("Chopsticks").gameObject.SetActive (false);

        ShowCard(hiki, 1, cardPlayed);
        for (int i = 0; i < cards.Count; i++)
            ShowCard(hiki, i + 2, cards[i]);
        hiki.SetActive(true);

        iTween.ScaleFrom(hiki, iTween.Hash("x", 0, "y", 0, "z", 0, "easeType", iTween.EaseType.easeOutBounce, "time", 0.7f));

        StartCoroutine(HikiDezoom(cardPlayed, cards));
    }

    /// <summary>
    /// After 3 seconds, hides the panel and the background, then passes the same card and list
    /// through OnHiki, so listeners act only once the animation has ended.
    /// </summary>
    IEnumerator HikiDezoom(Card cardPlayed, List<Card> cards)
    {
        yield return new WaitForSeconds(3.0f);

        hiki.SetActive(false);
        background.SetActive(false);
		background.transform.Find ("Chopsticks").gameObject.SetActive (true);

        if (OnHiki != null)
            OnHiki(cardPlayed, cards);
    }

    /// <summary>
    /// Copies the sprite from the referenced card's Front SpriteRenderer child into the Image of
    /// the child named "Card" plus the index (index 2 targets Card2), then activates that child.
    /// </summary>
    void ShowCard(GameObject parent, int index, Card cardRef)
    {
        GameObject card = parent.transform.FindChild("Card" + index).gameObject;
        if (card != null)
        {
            card.GetComponent<Image>().sprite = cardRef.gameObject.transform.FindChild("Front").GetComponent<SpriteRenderer>().sprite;
            card.SetActive(true);
        }
    }

    /// <summary>
    /// Deactivates Card1, Card2 and so on up to Card19, stopping at the first missing slot, so
    /// panels with fewer slots are handled as well.
    /// </summary>
    void HideCards(GameObject parent)
    {
        for (int i = 1; i < 20; i++)
        {
            Transform cardTransform = parent.transform.FindChild("Card" + i);
            if (cardTransform == null)
                break;

            GameObject card = cardTransform.gameObject;
            card.SetActive(false);
        }
    }
}

/// <summary>
/// Holds one announced yaku. Its narutomakis value equals the points, except for HanamiDeIppai and
/// TsukimiDeIppai, where it stays at the default 0.
/// </summary>
public class YakuEntity
{
    public Yaku yaku;
    public int points;
    public List<Card> cards;
    int narutomakis;

    public YakuEntity(Yaku y, int pts, List<Card> cardsList)
    {
        yaku = y;
        points = pts;
        cards = cardsList;

        if (y != Yaku.HanamiDeIppai && y != Yaku.TsukimiDeIppai)
            narutomakis = points;
    }

    public int Narutomakis
    {
        get { return narutomakis; }
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A service to process oya in multiplayer game.
/// </summary>
public class KoiKoiMultiplayerOyaService
{

    public delegate void KoiKoiOyaAction();
    /// <summary>
    /// The event which will be fired when a player is oya.
    /// </summary>
    public static event KoiKoiOyaAction OnOya;

    /// <summary>
    /// The event which will be fired when oya sound needs to be played.
    /// </summary>
    public static event KoiKoiOyaAction OnOyaSound;

    public delegate void KoiKoiOyaParticles(Card card);
    /// <summary>
    /// The event which will be fired when particles are to be played
    /// </summary>
    public static event KoiKoiOyaParticles OnOyaParticles;

    private KoiKoiMultiplayerController controller;
    private KoiKoiMultiplayerSetupService setupService;
    private Text oyaMonthOpponentTxt;
    private Text oyaMonthPlayerTxt;
    private KoiKoiMultiplayerPlayer oya;

    public KoiKoiMultiplayerOyaService(KoiKoiMultiplayerController ctrl, KoiKoiMultiplayerSetupService setup, Text oyaMonthOpponent, Text oyaMonthPlayer)
    {
        controller = ctrl;
        setupService = setup;
        oyaMonthOpponentTxt = oyaMonthOpponent;
        oyaMonthPlayerTxt = oyaMonthPlayer;
    }

    /// <summary>
    /// Gets the current oya.
    /// </summary>
    public KoiKoiMultiplayerPlayer CurrentOya
    {
        get { return oya; }
    }

    /// <summary>
    /// Process the oya.
    /// </summary>
    public void Oya()
    {
        if (Debug.isDebugBuild) { Debug.Log("Oya"); }
        if (Debug.isDebugBuild) { Debug.Log(controller.deck); }
        if (controller.LastWinner == null)
        {
            //Take 1 card from deck and put him on table, for each player.
            if (controller.player.IsHost)
            {
                controller.player.OyaCard = controller.deck.TakeFirstCard();
                controller.opponent.OyaCard = controller.deck.TakeFirstCard();
            }
            else
            {
                controller.opponent.OyaCard = controller.deck.TakeFirstCard();
                controller.player.OyaCard = controller.deck.TakeFirstCard();
            }


            //Do the animation.
            iTween.MoveTo(controller.player.OyaCard.gameObject, iTween.Hash("x", 9, "y", 12, "z", -5, "isLocal", true, "time", 1.5f, "delay", 1, "oncomplete", "FlipUp"));
            iTween.MoveTo(controller.opponent.OyaCard.gameObject, iTween.Hash("x", 9, "y", 12, "z", 5, "isLocal", true, "time", 1.5f, "delay", 1, "oncomplete", "FlipUp"));

            //After, determine who is oya.
            controller.StartCoroutine(OyaCoroutine());
        }
        else
        { // If we have a winner from last round, default Oya

            DetermineOya(controller.LastWinner);
        }
    }

    private System.Collections.IEnumerator OyaCoroutine()
    {
        yield return new WaitForSeconds(3);

        oyaMonthOpponentTxt.text = Lang.Str(controller.opponent.OyaCard.Month.ToString());
        oyaMonthPlayerTxt.text = Lang.Str(controller.player.OyaCard.Month.ToString());

        if (controller.player.OyaCard.Month < controller.opponent.OyaCard.Month)
        {
            if(OnOyaParticles != null)
            {
                OnOyaParticles(controller.player.OyaCard);
            }
        }
        else if (controller.player.OyaCard.Month > controller.opponent.OyaCard.Month)
        {
            if(OnOyaParticles != null)
            {
                OnOyaParticles(controller.opponent.OyaCard);
            }
        }

        if (OnOyaSound != null)
        {
            OnOyaSound();
        }

        oyaMonthOpponentTxt.gameObject.SetActive(true);
        oyaMonthPlayerTxt.gameObject.SetActive(true);

        iTween.ScaleFrom(oyaMonthOpponentTxt.gameObject, iTween.Hash("y", 0, "z", 0, "easeType", "easeOutElastic", "time", 2));
        iTween.ScaleFrom(oyaMonthPlayerTxt.gameObject, iTween.Hash("y", 0, "z", 0, "easeType", "easeOutElastic", "time", 2));

        yield return new WaitForSeconds(2);

        if (Debug.isDebugBuild) { Debug.Log(controller.deck); }

        oyaMonthOpponentTxt.gameObject.SetActive(false);
        oyaMonthPlayerTxt.gameObject.SetActive(false);

        OyaProcess();
    }

    private void OyaProcess()
    {
        KoiKoiTutorial.OnOyaProcess -= OyaProcess;
        if (Debug.isDebugBuild) { Debug.Log("OyaProcess"); }
        if (Debug.isDebugBuild) { Debug.Log(controller.deck); }
        if (controller.player.OyaCard != null)
        {
            Object.Destroy(controller.player.OyaCard.gameObject);
        }
        if (controller.opponent.OyaCard != null)
        {
            Object.Destroy(controller.opponent.OyaCard.gameObject);
        }
        setupService.Prepare();

        //If we have the same month then repeat.
        if (controller.player.OyaCard.Month == controller.opponent.OyaCard.Month)
        {
            Oya();
        }
        else
        {
            if (controller.player.OyaCard.Month < controller.opponent.OyaCard.Month)
            {
                DetermineOya(controller.player);
            }
            else
            {
                DetermineOya(controller.opponent);
            }
        }
    }

    private void DetermineOya(KoiKoiMultiplayerPlayer p)
    {
        oya = p;

        controller.CurrentParticipantId = p.ParticipantId;

        if (OnOya != null)
        {
            OnOya();
        }

    }

}

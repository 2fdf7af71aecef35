/*
 * Lazily creates and caches the multiplayer services for the KoiKoiMultiplayerController on the
 * same GameObject. Each service receives that controller, so they all act on one game state. The
 * oya service is built with the cached setup service, so both use the same setup instance.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A contaner that allows to manage depencies between game controller and all services for multiplayer.
/// </summary>
public class KoiKoiMultiplayerServiceContainer : MonoBehaviour
{
    public Text oyaMonthOpponentTxt;
    public Text oyaMonthPlayerTxt;

    private KoiKoiMultiplayerYakuService yakuService;
    private KoiKoiMultiplayerOyaService oyaService;
    private KoiKoiMultiplayerSetupService setupService;
    private KoiKoiYakuAnimationService yakuAnimationService;
    private KoiKoiMultiplayerController controller;

    private void Awake()
    {
        // The controller is normally fetched here. OnServiceIsCalled fetches it again if a service
        // is requested before this Awake has run.
        this.controller = this.GetComponent<KoiKoiMultiplayerController>();
    }

    public KoiKoiMultiplayerYakuService YakuService()
    {
        if (yakuService == null)
        {
            OnServiceIsCalled();
            yakuService = new KoiKoiMultiplayerYakuService(controller);
        }
        return yakuService;
    }

    public KoiKoiMultiplayerOyaService OyaService()
    {
        if (oyaService == null)
        {
            OnServiceIsCalled();
            // Calls SetupService() rather than constructing a new setup service, so the oya
            // service and other callers share the cached one.
            oyaService = new KoiKoiMultiplayerOyaService(controller, SetupService(), oyaMonthOpponentTxt, oyaMonthPlayerTxt);
        }
        return oyaService;
    }

    public KoiKoiMultiplayerSetupService SetupService()
    {
        if (setupService == null)
        {
            OnServiceIsCalled();
            setupService = new KoiKoiMultiplayerSetupService(controller);
        }
        return setupService;
    }

    public KoiKoiYakuAnimationService YakuAnimationService()
    {
        if (yakuAnimationService == null)
        {
            OnServiceIsCalled();
            // The result is cached only when it is non-null. If the component is missing, null is
            // returned and the lookup repeats on the next call.
            yakuAnimationService = this.controller.GetComponent<KoiKoiYakuAnimationService>();
        }
        return yakuAnimationService;
    }

    private void OnServiceIsCalled()
    {
        if (controller == null)
        {
            controller = this.GetComponent<KoiKoiMultiplayerController>();
        }
    }
}

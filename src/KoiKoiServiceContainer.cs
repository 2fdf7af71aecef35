/*
 * Lazily creates and caches the round's services on first request, all built around the
 * KoiKoiController on this GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class KoiKoiServiceContainer : MonoBehaviour {

	private KoiKoiYakuService           yakuService;
	private KoiKoiOyaService            oyaService;
	private KoiKoiSetupService          setupService;
	private KoiKoiYakuAnimationService  yakuAnimationService;
	private KoiKoiController            controller;

	public Text oyaMonthOpponentTxt;
	public Text oyaMonthPlayerTxt;

	void Awake(){
		controller = GetComponent<KoiKoiController>();
	}

	public KoiKoiYakuService YakuService(){
		if(yakuService == null){
			OnServiceIsCalled();
			yakuService = new KoiKoiYakuService(controller);
		}
		
		return yakuService;
	}

	public KoiKoiOyaService OyaService(){
		if(oyaService == null){
			OnServiceIsCalled();
			// The setup instance comes from SetupService(), so this service shares the cached one.
			oyaService = new KoiKoiOyaService(controller, SetupService(), oyaMonthOpponentTxt, oyaMonthPlayerTxt);
		}
		
		return oyaService;
	}

	public KoiKoiSetupService SetupService(){
		if(setupService == null){
			OnServiceIsCalled();
			setupService = new KoiKoiSetupService(controller);
		}
		
		return setupService;
	}

	public KoiKoiYakuAnimationService YakuAnimationService(){
		if(yakuAnimationService == null){
			OnServiceIsCalled();
			// This service is a component that is looked up, not constructed; if it is missing,
			// the field stays null and each call looks again.
			yakuAnimationService = controller.GetComponent<KoiKoiYakuAnimationService>();
		}
		
		return yakuAnimationService;
	}

	/// <summary>
	/// Accessors can run before this Awake, so the controller is fetched here if it is still null.
	/// </summary>
	private void OnServiceIsCalled(){
		if(controller == null){
			controller = GetComponent<KoiKoiController>();
		}
	}
	
}

using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class UnityAds : MonoBehaviour {

	void OnEnable () {
		KoiKoiUIManager.OnReturnToMenu += OnReturnToMenu;
		SolitaireUIManager.OnReturnToMenu += OnReturnToMenu;
		Solitaire2UIManager.OnReturnToMenu += OnReturnToMenu;
		SeotdaUIManager.OnReturnToMenu += OnReturnToMenu;
		KoiKoiMultiplayerUIManager.OnReturnToMenu += OnReturnToMenu;
	}

	void OnDisable () {
		KoiKoiUIManager.OnReturnToMenu -= OnReturnToMenu;
		SolitaireUIManager.OnReturnToMenu -= OnReturnToMenu;
		Solitaire2UIManager.OnReturnToMenu -= OnReturnToMenu;
		SeotdaUIManager.OnReturnToMenu -= OnReturnToMenu;
		KoiKoiMultiplayerUIManager.OnReturnToMenu -= OnReturnToMenu;
	}

	private void ShowAd () {
		if(Purchaser.NoAdsIsBought()) {
			return;
		}

        if (Advertisement.IsReady())
        {
#if UNITY_EDITOR
			Debug.LogWarning ("Editor doesn't support any ad. Compile to android/ios to see it.");
#else
            Advertisement.Show();
#endif
        }
	}

	private void OnReturnToMenu() {
		if(UnityEngine.Random.Range(0,4) < 3) {
			ShowAd();
		}
	}
}

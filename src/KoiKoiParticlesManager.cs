/*
 * Spawns particle effects in response to static events from the single-player and multiplayer game
 * code. Each handler instantiates a prefab and parents it either to a card or to the main camera.
 * Most effects have looping turned off and are destroyed after one run, but the win effect loops
 * and is left in place.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KoiKoiParticlesManager : MonoBehaviour {

	public ParticleSystem oyaParticles;
	public List<ParticleSystem> matchParticles;
	public ParticleSystem matchParticlesExplosion;
	public ParticleSystem yakuParticles;
	public ParticleSystem koikoiParticles;
	public ParticleSystem stopParticles;
	public ParticleSystem hikiParticles;
	public ParticleSystem winParticles;
	public ParticleSystem loseParticles;
	public ParticleSystem drawParticles;

	/// <summary>
	/// The events are static, so every subscription here is undone in OnDisable; single-player and
	/// multiplayer sources share the same handlers.
	/// </summary>
	void OnEnable(){
		KoiKoiOyaService.OnOyaParticles += OyaParticles;
		Card.OnMatched += OnCardMatch;
		KoiKoiYakuAnimationService.OnYakuParticles += OnYakuParticles;
		KoiKoiYakuAnimationService.OnHikiParticles += OnHiki;
		KoiKoiUIManager.OnKoiKoiParticles += OnKoiKoi;
		KoiKoiUIManager.OnStopParticles += OnStop;
		KoiKoiController.OnEndGame += OnEndGame;
		KoiKoiMultiplayerOyaService.OnOyaParticles += OyaParticles;
		KoiKoiMultiplayerUIManager.OnKoiKoiParticles += OnKoiKoi;
		KoiKoiMultiplayerUIManager.OnStopParticles += OnStop;
		KoiKoiMultiplayerController.OnEndGame += OnEndGame;
	}

	void OnDisable(){
		KoiKoiOyaService.OnOyaParticles -= OyaParticles;
		Card.OnMatched -= OnCardMatch;
		KoiKoiYakuAnimationService.OnYakuParticles -= OnYakuParticles;
		KoiKoiYakuAnimationService.OnHikiParticles -= OnHiki;
		KoiKoiUIManager.OnKoiKoiParticles -= OnKoiKoi;
		KoiKoiUIManager.OnStopParticles -= OnStop;
		KoiKoiController.OnEndGame -= OnEndGame;
		KoiKoiMultiplayerOyaService.OnOyaParticles -= OyaParticles;
		KoiKoiMultiplayerUIManager.OnKoiKoiParticles -= OnKoiKoi;
		KoiKoiMultiplayerUIManager.OnStopParticles -= OnStop;
		KoiKoiMultiplayerController.OnEndGame -= OnEndGame;
	}

	/// <summary>
	/// The effect becomes a child of the oya card and is destroyed after one duration; if the card
	/// is destroyed first, the effect goes with it.
	/// </summary>
	private void OyaParticles(Card card){
		// Spawn Particle System come figlia della carta
		ParticleSystem obj = GameObject.Instantiate(oyaParticles);
		obj.transform.parent = card.gameObject.transform;
		obj.transform.localPosition = Vector3.zero;
		GameObject.Destroy(obj.gameObject, obj.main.duration);
	}

	void OnCardMatch(Card cardPlayed, Card baCard){
		// Particle System figlio della carta nel ba
		ParticleSystem obj = GameObject.Instantiate(matchParticles[(int)baCard.month]);
		ParticleSystem.MainModule main = obj.main;
		// Looping is turned off so the effect ends within main.duration, the delay given to
		// Destroy; MainModule is a handle, so setting loop on this copy changes the instance.
		main.loop = false;
		obj.transform.parent = baCard.gameObject.transform;
		obj.transform.localPosition = Vector3.zero;
		GameObject.Destroy(obj.gameObject, main.duration);

        // Particle System Esplosione
        ParticleSystem objE = GameObject.Instantiate(matchParticlesExplosion);
        main = objE.main;
        main.loop = false;
        objE.transform.parent = baCard.gameObject.transform;
        objE.transform.localPosition = Vector3.zero;
        GameObject.Destroy(objE.gameObject, main.duration);
    }

	void OnYakuParticles(){
		// Spawn Faiwerk figlio della camera
		ParticleSystem obj = GameObject.Instantiate(yakuParticles);
		ParticleSystem.MainModule main = obj.main;
		main.loop = false;
		obj.transform.parent = Camera.main.transform;
		obj.transform.localPosition = Vector3.zero;
		GameObject.Destroy(obj.gameObject, main.duration);
	}

	void OnHiki(){
		// Spawn Faiwerk figlio della camera
		ParticleSystem obj = GameObject.Instantiate(hikiParticles);
		ParticleSystem.MainModule main = obj.main;
		main.loop = false;
		obj.transform.parent = Camera.main.transform;
		// A local z of 10 places the effect 10 units ahead along the camera's forward axis, so it
		// moves with the camera; the yaku effect sits at the camera origin instead.
		obj.transform.localPosition = new Vector3(0, 0, 10);
		GameObject.Destroy(obj.gameObject, main.duration);
	}

	void OnKoiKoi(){
		// Spawn Faiwerk figlio della camera
		ParticleSystem obj = GameObject.Instantiate(koikoiParticles);
		ParticleSystem.MainModule main = obj.main;
		main.loop = false;
		obj.transform.parent = Camera.main.transform;
		obj.transform.localPosition = new Vector3(0, 0, 10);
		GameObject.Destroy(obj.gameObject, main.duration);
	}

	void OnStop(){
		// Spawn Faiwerk figlio della camera
		ParticleSystem obj = GameObject.Instantiate(stopParticles);
		ParticleSystem.MainModule main = obj.main;
		main.loop = false;
		obj.transform.parent = Camera.main.transform;
		obj.transform.localPosition = new Vector3(0, 0, 10);
		GameObject.Destroy(obj.gameObject, main.duration);
	}

	/// <summary>
	/// Equal coins, including 0 against 0, count as a draw; a win starts a delayed coroutine, so
	/// obj stays null and the shared setup below is skipped.
	/// </summary>
	void OnEndGame(int round, int playerCoins, int opponentCoins){
		ParticleSystem obj = null;
		if(playerCoins > opponentCoins){
			StartCoroutine(WinParticles());
		}
		else if(opponentCoins > playerCoins){
			obj = GameObject.Instantiate(loseParticles);
		}
		else{
			obj = GameObject.Instantiate(drawParticles);
		}

		if(obj != null){
			// Spawn Faiwerk figlio della camera
		    ParticleSystem.MainModule main = obj.main;
		    main.loop = false;
			obj.transform.parent = Camera.main.transform;
			obj.transform.localPosition = new Vector3(0, 0, 10);
			GameObject.Destroy(obj.gameObject, main.duration);
		}
	}

	IEnumerator WinParticles(){
		yield return new WaitForSeconds(2.5f);
		// Spawn Faiwerk figlio della camera
		ParticleSystem obj = GameObject.Instantiate(winParticles);
		ParticleSystem.MainModule main = obj.main;
		// This effect loops and no Destroy is scheduled, so it stays under the camera.
		main.loop = true;
		obj.transform.parent = Camera.main.transform;
		obj.transform.localPosition = new Vector3(0, 0, 10);
	}

}

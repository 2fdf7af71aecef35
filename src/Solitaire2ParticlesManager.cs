/*
 * Spawns one-shot particle effects on cards. A column add gets the card's month effect plus a
 * match burst, and a foundation add gets the month effect plus a foundation burst. Column adds
 * only arrive after the game has started.
 */
using UnityEngine;
using System.Collections.Generic;

public class Solitaire2ParticlesManager : MonoBehaviour {

	public List<ParticleSystem> matchParticles;
	public ParticleSystem matchParticlesExplosion;
	public ParticleSystem foundationParticlesExplosion;


	void OnEnable() {
		Solitaire2Column.OnCardAdded += OnCardAdded;
		Solitaire2Foundation.OnCardAdded += OnCardFoundationAdded;
	}

	void OnDisable() {
		Solitaire2Column.OnCardAdded -= OnCardAdded;
		Solitaire2Foundation.OnCardAdded -= OnCardFoundationAdded;
	}
		
	void OnCardAdded(Card card) {
        CardParticles(card);
		ParticleSystem explo = Instantiate(matchParticlesExplosion);
        ParticleSystem.MainModule mainEffect = explo.main;
        // Looping is turned off so the effect ends. The instance follows the card it is parented
        // to and is destroyed after one duration.
        mainEffect.loop = false;
        explo.transform.parent = card.gameObject.transform;
		explo.transform.localPosition = new Vector3(0,0,0);
        Destroy(explo.gameObject, mainEffect.duration);
	}

	void OnCardFoundationAdded(Card card) {
		CardParticles(card);
		ParticleSystem explo = Instantiate(foundationParticlesExplosion);
        ParticleSystem.MainModule mainEffect = explo.main;
        mainEffect.loop = false;
        explo.transform.parent = card.gameObject.transform;
		explo.transform.localPosition = new Vector3(0,0,0);
        Destroy(explo.gameObject, mainEffect.duration);
	}

	void CardParticles(Card card) {
		// The month value indexes this list, so the list needs an entry for every month the cards
		// use.
		ParticleSystem part = Instantiate(matchParticles[(int)card.month]);
        ParticleSystem.MainModule mainEffect = part.main;
        mainEffect.loop = false;
        part.transform.parent = card.gameObject.transform;
		part.transform.localPosition = new Vector3(0,0,0);
        Destroy(part.gameObject, mainEffect.duration);
	}
}

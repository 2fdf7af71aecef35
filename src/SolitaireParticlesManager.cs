/*
 * Spawns particle effects on cards placed in the game zone. On enable only OnStart is subscribed,
 * so row and victory effects start once the game starts. A completed row replays the effect on its
 * matched cards, and a victory does so for every row.
 */
using System.Collections.Generic;
using UnityEngine;

public class SolitaireParticlesManager : MonoBehaviour {
    public List<ParticleSystem> matchParticles;
    public ParticleSystem matchParticlesExplosion;

    private void OnEnable() {
        SolitaireController.OnStart += OnStart;
    }

    private void OnDisable() {
        SolitaireGameZoneRow.OnRowCompleted -= OnRowCompleted;
        SolitaireGameZoneRow.OnCardInTheField -= OnCardInTheField;
        SolitaireController.OnStart -= OnStart;
        SolitaireController.OnVictory -= OnVictory;
    }

    private void OnStart() {
        SolitaireGameZoneRow.OnRowCompleted += OnRowCompleted;
        SolitaireGameZoneRow.OnCardInTheField += OnCardInTheField;
        SolitaireController.OnVictory += OnVictory;
    }

    private void OnCardInTheField(Card card) {
        // The card's month indexes matchParticles, so the list needs an entry for each month
        // value.
        ParticleSystem particles = Instantiate(matchParticles[(int)card.month]);
        ParticleSystem.MainModule pmain = particles.main;
        // Looping is turned off so each clone is destroyed after one duration, parented to the
        // card at its local origin.
        pmain.loop = false;
        particles.transform.parent = card.gameObject.transform;
        particles.transform.localPosition = new Vector3(0, 0, 0);
        Destroy(particles.gameObject, pmain.duration);

        ParticleSystem pexplosion = Instantiate(matchParticlesExplosion);
        pmain = pexplosion.main;
        pmain.loop = false;
        pexplosion.transform.parent = card.gameObject.transform;
        pexplosion.transform.localPosition = new Vector3(0, 0, 0);
        Destroy(pexplosion.gameObject, pmain.duration);
    }

    private void OnRowCompleted(SolitaireGameZoneRow row) {
        foreach (var card in row.GoodCards) {
            OnCardInTheField(card);
        }
    }

    private void OnVictory(SolitaireGameZone sgz) {
        foreach (var item in sgz.rows) {
            OnRowCompleted(item);
        }
    }
}

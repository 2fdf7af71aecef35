using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HomeLevelManager : MonoBehaviour {

	public List<GameObject> cardsLevel;
	public ParticleSystem cardLevelParticle;
	public GameObject levelSpecificities;

	private int currentLevel;
	private GameObject levelSelected;
	private bool isLaunching;

	public delegate void LevelAction (int level);
	public static event LevelAction OnLevelStart;
	public static event LevelAction OnLevelStartSound;
	public delegate void CardLevelAction ();
	public static event CardLevelAction OnCardClicked;


	void Awake () {
		currentLevel = Save.CurrentLevel();

		int i = 0;
		foreach(GameObject card in cardsLevel) {
			Vector3 size = card.transform.Find("Front").GetComponent<BoxCollider>().size;
			size.z = 0.01f;
			card.transform.Find("Front").GetComponent<BoxCollider>().size = size;
			// Pour le niveau actuel
			if(i == currentLevel) {
				// On ajoute le script de détection d'événement
				CardLevel cardLevel = card.AddComponent<CardLevel>();
				cardLevel.level = i;

				// On ajoute l'effet du niveau actuel
				ParticleSystem cloneParticle =
					Instantiate(cardLevelParticle);
				cloneParticle.transform.parent = card.transform;
				cloneParticle.transform.localPosition = Vector3.zero;
			} else {
				// Cacher les cartes suivants
				if(i > currentLevel) {
					card.transform.Find("Front").gameObject.SetActive(false);
				} else {
					// On ajoute le script de détection d'événement
					CardLevel cardLevel = card.AddComponent<CardLevel>();
					cardLevel.level = i;
				}


			}
			i++;
		}
	}

	void OnEnable() {
		CardLevel.OnClicked += LevelSelected;
		HomeUIManager.OnQuitPlay += OnQuitPlay;
	}

	void OnDisable() {
		CardLevel.OnClicked -= LevelSelected;
		HomeUIManager.OnQuitPlay -= OnQuitPlay;
	}


	private void LevelSelected(GameObject card) {
		if(Save.Status() == "play") {
			// Verification de si on a deja selectionné
			if(levelSelected == card) {
				if(isLaunching) return;
				isLaunching = true;
				// Animation d'abaissement
				iTween.ScaleTo(levelSelected, iTween.Hash("x",0.04,"y",0.04, "z",0.04,"easing","easeInOutBack", "isLocal",true, "time", 0.5));
				// Animationn de zoom
				iTween.MoveTo(Camera.main.gameObject, iTween.Hash("x",card.transform.position.x,"y",card.transform.position.y+0.1,"z",card.transform.position.z, "easing","easeInOutBack", "isLocal",true, "time", 0.5));
				// Animation de rotation
				iTween.RotateTo(Camera.main.gameObject, iTween.Hash("x",90, "easing","easeInOutBack", "isLocal",true, "time", 0.5));
				// On démarre le niveau
				StartCoroutine(LaunchLevel(card.GetComponent<CardLevel>().level));
			} else {
				// On baisse la carte précedente
				if(levelSelected != null)
					iTween.MoveTo(levelSelected, iTween.Hash("y",0,"isLocal",true));
			}
			// On definit la derniere carte
			levelSelected = card;
			// On leve la carte
			iTween.MoveTo(card, iTween.Hash("y",0.04,"isLocal",true));
			// On affiche les info du niveau
			int selectedLevel = card.GetComponent<CardLevel>().level;
			levelSpecificities.transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text = LevelSpecificities.Rules(selectedLevel);
			iTween.MoveFrom (levelSpecificities, iTween.Hash (
				"y", -Screen.height,
				"easing", "easeInOutBack",
				"isLocal", true,
				"time", 0.5
			));
			levelSpecificities.SetActive(true);

			// Event
			if(OnCardClicked != null) OnCardClicked();
		}
	}

	private IEnumerator LaunchLevel(int level) {
		// Launch level sound
		if(OnLevelStartSound != null) {
			OnLevelStartSound(level);
		}
		yield return new WaitForSeconds(1.3f);
		// Launch level
		if(OnLevelStart != null) {
			OnLevelStart(level);
		}
	}

	private void OnQuitPlay () {
		levelSpecificities.SetActive (false);
	}
}

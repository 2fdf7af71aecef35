/*
 * Plays the game's sound effects and background music. Awake adds one AudioSource per effect clip
 * and then applies the saved volumes. Static game and UI events trigger the effect sources, and
 * all four panel events share one clip. Music is picked at random whenever nothing is playing, and
 * it fades near the end of each track.
 */
using UnityEngine;
using System.Collections.Generic;

public class Solitaire2SoundManager : MonoBehaviour {

	public AudioClip clipCardRevealed;
	public AudioClip clipCardAdded;
	public AudioClip clipCardFoundationAdded;
	public AudioClip clipFoundationCompleted;
	public AudioClip clipPanel;
	public AudioClip clipVictory;


	AudioSource audioCardRevealed;
	AudioSource audioCardAdded;
	AudioSource audioCardFoundationAdded;
	AudioSource audioFoundationCompleted;
	AudioSource audioPanel;
    AudioSource audioVictory;
	public AudioClip[] musics;
	int musicIndex = -1;
	AudioSource music;
	AudioSource ambiance;
	List<AudioSource> sounds;


	void Awake() {
		music = Camera.main.GetComponent<AudioSource>();
		ambiance = GetComponent<AudioSource>();
		sounds = new List<AudioSource>();
		// The 0.8 passed here is replaced by the saved sound volume in AdjustVolume.
		audioCardRevealed = AddAudio(clipCardRevealed, 0.8f);
		audioCardAdded = AddAudio(clipCardAdded, 0.8f);
        audioCardFoundationAdded = AddAudio(clipCardFoundationAdded, 0.8f);
        audioFoundationCompleted = AddAudio(clipFoundationCompleted, 0.8f);
        audioPanel = AddAudio(clipPanel, 0.8f);
        audioVictory = AddAudio(clipVictory, 0.8f);
		AdjustVolume();
	}

	void Update() {
		if(!music.isPlaying) {
			// A repeat of the current index is bumped to the next track, wrapping to 0, so the
			// same track does not play twice in a row when there are at least two. The first pick
			// starts from -1 and is never bumped.
			int nextIndex = Random.Range(0, musics.Length);

			if(musicIndex==nextIndex) {
				musicIndex++;
				if(musicIndex>musics.Length-1) musicIndex = 0;
			}

			else {
				musicIndex = nextIndex;
			}
			
			if(Debug.isDebugBuild) Debug.Log("Musique n°"+musicIndex);
			music.clip = musics[musicIndex];
			music.volume = Save.MusicVolume();
			music.Play();
		}

		else if(music.time/music.clip.length>0.85f) {
			music.volume -= 0.01f*Time.deltaTime;
		}
	}

	/// <summary>
	/// Each created source is recorded in sounds so that AdjustVolume can set them all together. By
	/// default a source neither loops nor plays on awake.
	/// </summary>
	AudioSource AddAudio(AudioClip clip, float vol=0.8f, bool loop = false, bool playAwake = false) {
		AudioSource newAudio = gameObject.AddComponent<AudioSource>();
		newAudio.clip = clip; 
		newAudio.loop = loop;
		newAudio.playOnAwake = playAwake;
		newAudio.volume = vol;
		sounds.Add(newAudio);
		return newAudio;
	}


	void OnEnable() {
		Solitaire2Card.OnCardRevealed += OnCardRevealed;
		Solitaire2Column.OnCardAdded += OnCardAdded;
		Solitaire2Foundation.OnCardAdded += OnCardFoundationAdded;
        Solitaire2Foundation.OnComplete += OnFoundationCompleted;
		Solitaire2UIManager.OnHelpPanelOpened += OnPanel;
		Solitaire2UIManager.OnHelpPanelClosed += OnPanel;
		Solitaire2UIManager.OnQuitPanelOpened += OnPanel;
		Solitaire2UIManager.OnQuitPanelClosed += OnPanel;
        Solitaire2Controller.OnVictory += OnVictory;
	}
        
    void OnDisable() {
        Solitaire2Card.OnCardRevealed -= OnCardRevealed;
		Solitaire2Column.OnCardAdded -= OnCardAdded;
		Solitaire2Foundation.OnCardAdded -= OnCardFoundationAdded;
        Solitaire2Foundation.OnComplete -= OnFoundationCompleted;
		Solitaire2UIManager.OnHelpPanelOpened -= OnPanel;
		Solitaire2UIManager.OnHelpPanelClosed -= OnPanel;
		Solitaire2UIManager.OnQuitPanelOpened -= OnPanel;
		Solitaire2UIManager.OnQuitPanelClosed -= OnPanel;
        Solitaire2Controller.OnVictory -= OnVictory;
    }
		

	/// <summary>
	/// Music, effects and ambiance each take their own saved level, and every effect source shares
	/// the same one.
	/// </summary>
	void AdjustVolume() {
		music.volume = Save.MusicVolume();
		float vol = Save.SoundVolume();
        foreach(AudioSource a in sounds) {
			a.volume = vol;
		}
		ambiance.volume = Save.AmbianceVolume();
	}


	void OnCardRevealed(Card card) {
		audioCardRevealed.Play();
	}

	void OnCardAdded(Card card) {
		audioCardAdded.Play();
	}

	void OnCardFoundationAdded(Card card) {
		audioCardFoundationAdded.Play();
	}

    void OnFoundationCompleted()
    {
        audioFoundationCompleted.Play();
    }

	void OnPanel() {
		audioPanel.Play();
	}

    void OnVictory(int points)
    {
        audioVictory.Play();
    }
}

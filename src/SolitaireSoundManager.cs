/*
 * Plays the game's sound effects and music. Awake adds one AudioSource per clip to this object and
 * sets all volumes from stored settings. The event handlers are subscribed while enabled; each
 * plays its clip and ignores any arguments. Music plays on the main camera's AudioSource: Update
 * picks a random track whenever it stops and fades it over its last part.
 */
using System.Collections.Generic;
using UnityEngine;

public class SolitaireSoundManager : MonoBehaviour {
    public AudioClip clipCardRevealed;
    private AudioSource audioCardRevealed;
    public AudioClip clipCardInTheField;
    private AudioSource audioCardInTheField;
    public AudioClip clipNovemberCard;
    private AudioSource audioNovemberCard;
    public AudioClip clipVictory;
    private AudioSource audioVictory;
    public AudioClip clipDefeat;
    private AudioSource audioDefeat;
    public AudioClip clipRowCompleted;
    private AudioSource audioRowCompleted;
    public AudioClip clipPanel;
    private AudioSource audioPanel;
    public AudioClip clipCardThrown;
    private AudioSource audioCardThrown;
    public AudioClip clipStart;
    private AudioSource audioStart;

    /// <summary>
    /// Tracks play in random order; musicIndex holds the last one played, and -1 means none has
    /// played yet.
    /// </summary>
    public AudioClip[] musics;
    private int musicIndex = -1;
    private AudioSource music;

    private AudioSource ambiance;

    /// <summary>
    /// Every effect source, so AdjustVolume can set them all at once.
    /// </summary>
    private List<AudioSource> sounds;

    private void Awake() {
        music = Camera.main.GetComponent<AudioSource>();
        ambiance = GetComponent<AudioSource>();

        // The list must exist before AddAudio runs, since each call appends to it.
        sounds = new List<AudioSource>();
        audioCardRevealed = AddAudio(clipCardRevealed);
        audioCardInTheField = AddAudio(clipCardInTheField);
        audioNovemberCard = AddAudio(clipNovemberCard);
        audioVictory = AddAudio(clipVictory);
        audioDefeat = AddAudio(clipDefeat);
        audioRowCompleted = AddAudio(clipRowCompleted);
        audioPanel = AddAudio(clipPanel);
        audioCardThrown = AddAudio(clipCardThrown);
        audioStart = AddAudio(clipStart);

        // Overrides the 0.8 default volume each source got in AddAudio.
        AdjustVolume();
    }

    private void Start() {
        // Plays the start clip once, after Awake has created its source.
        audioStart.Play();
    }

    private void Update() {
        if (!music.isPlaying) { // next time
            int rand = Random.Range(0, musics.Length);
            // A repeated pick advances by one instead, wrapping to 0. With three tracks, a last
            // index of 2 and a pick of 2, the index becomes 0.
            if (musicIndex == rand) {
                musicIndex++;
                if (musicIndex > musics.Length-1) { musicIndex = 0; }
            } else {
                musicIndex = rand;
            }
            if (Debug.isDebugBuild) { Debug.Log("Musique n°"+musicIndex); }
            music.clip = musics[musicIndex];
            // Volume is reset for each new track because the fade lowered it.
            music.volume = Save.MusicVolume();
            music.Play();
        } else { // fade out
            // Past 85% of the clip, the volume drops by 0.01 per second.
            if (music.time / music.clip.length > 0.85f) {
                music.volume -= 0.01f * Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// With the defaults, the source does not loop and stays silent until Play is called.
    /// </summary>
    private AudioSource AddAudio(AudioClip clip, float vol = 0.8f, bool loop = false, bool playAwake = false) {
        AudioSource newAudio = gameObject.AddComponent<AudioSource>();
        newAudio.clip = clip; 
        newAudio.loop = loop;
        newAudio.playOnAwake = playAwake;
        newAudio.volume = vol; 
        sounds.Add(newAudio);
        return newAudio;
    }

    /// <summary>
    /// Each subscription here is undone in OnDisable, so event sounds stop while the manager is
    /// disabled.
    /// </summary>
    private void OnEnable() {
        SolitaireController.OnCardRevealed += OnCardRevealed;
        SolitaireGameZoneRow.OnCardInTheField += OnCardInTheField;
        SolitaireController.OnNovemberCard += OnNovemberCard;
        SolitaireController.OnVictory += OnVictory;
        SolitaireController.OnDefeat += OnDefeat;
        SolitaireGameZoneRow.OnRowCompleted += OnRowCompleted;
        // One handler plays the panel clip for all four help and quit panel events.
        SolitaireUIManager.OnHelpPanelOpened += OnPanel;
        SolitaireUIManager.OnHelpPanelClosed += OnPanel;
        SolitaireUIManager.OnQuitPanelOpened += OnPanel;
        SolitaireUIManager.OnQuitPanelClosed += OnPanel;
        SolitaireController.OnCardThrown += OnCardThrown;
    }

    private void OnDisable() {
        SolitaireController.OnCardRevealed -= OnCardRevealed;
        SolitaireGameZoneRow.OnCardInTheField -= OnCardInTheField;
        SolitaireController.OnNovemberCard -= OnNovemberCard;
        SolitaireController.OnVictory -= OnVictory;
        SolitaireController.OnDefeat -= OnDefeat;
        SolitaireGameZoneRow.OnRowCompleted -= OnRowCompleted;
        SolitaireUIManager.OnHelpPanelOpened -= OnPanel;
        SolitaireUIManager.OnHelpPanelClosed -= OnPanel;
        SolitaireUIManager.OnQuitPanelOpened -= OnPanel;
        SolitaireUIManager.OnQuitPanelClosed -= OnPanel;
        SolitaireController.OnCardThrown -= OnCardThrown;
    }

    private void AdjustVolume() {
        // Music, effects and ambiance each take their own stored volume.
        music.volume = Save.MusicVolume();
        float sounds_volume = Save.SoundVolume();
        foreach (AudioSource sound in sounds) {
            sound.volume = sounds_volume;
        }
        ambiance.volume = Save.AmbianceVolume();
    }

    private void OnCardRevealed() {
        audioCardRevealed.Play();
    }

    private void OnCardInTheField(Card card) {
        audioCardInTheField.Play();
    }

    private void OnNovemberCard() {
        audioNovemberCard.Play();
    }

    private void OnVictory(SolitaireGameZone sgz) {
        audioVictory.Play();
    }

    private void OnDefeat(float percent) {
        audioDefeat.Play();
    }

    private void OnRowCompleted(SolitaireGameZoneRow row) {
        audioRowCompleted.Play();
    }

    private void OnPanel() {
        audioPanel.Play();
    }

    private void OnCardThrown() {
        audioCardThrown.Play();
    }

}

/*
 * Plays sound effects in response to static events raised by the home screen, options,
 * single-player and multiplayer game components, and keeps a randomly chosen background track
 * playing. Awake builds one AudioSource per effect clip on this GameObject through AddAudio and
 * records each in a shared list, so AdjustVolume can apply the saved sound volume to all effects
 * in one pass. Music comes from the main camera's AudioSource and ambiance from this object's own.
 * OnEnable subscribes the handlers and OnDisable removes the same subscriptions, so the two lists
 * must be edited together. Update starts a new track whenever music stops and slowly fades a track
 * over its last 15 percent.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manages audio.
/// </summary>
public class KoiKoiSoundManager : MonoBehaviour
{
    /// <summary>
    /// Effect clips assigned in the Inspector; Awake gives each one its own AudioSource, including
    /// any left empty.
    /// </summary>
    public AudioClip clipRoundStart;
    public AudioClip clipYakuDialog;
    public AudioClip clipPlayerTurn;
    public AudioClip clipVictory;
    public AudioClip clipDefeat;
    public AudioClip clipDraw;
    public AudioClip clipCardSelected;
    public AudioClip clipCardPlayed;
    public AudioClip clipCardPlayedFromDeck;
    public AudioClip clipCardMatch;
    public AudioClip clipKoiKoi;
    public AudioClip clipStop;
    public AudioClip clipHiki;
    public AudioClip clipYaku;
    public AudioClip clipPanelOpened;
    public AudioClip clipPanelClosed;
    public AudioClip clipCoin;
    public AudioClip clipChooseACard;
    public AudioClip clipCardChosen;
    public AudioClip clipCardBa;

    /// <summary>
    /// Separate sources let different effects overlap. Replaying the same effect restarts its own
    /// source instead of cutting off the others.
    /// </summary>
    private AudioSource audioRoundStart;
    private AudioSource audioYakuDialog;
    private AudioSource audioPlayerTurn;
    private AudioSource audioVictory;
    private AudioSource audioDefeat;
    private AudioSource audioDraw;
    private AudioSource audioCardSelected;
    private AudioSource audioCardPlayed;
    private AudioSource audioCardPlayedFromDeck;
    private AudioSource audioCardMatch;
    private AudioSource audioKoiKoi;
    private AudioSource audioStop;
    private AudioSource audioHiki;
    private AudioSource audioYaku;
    private AudioSource audioPanelOpened;
    private AudioSource audioPanelClosed;
    private AudioSource audioCoin;
    private AudioSource audioChooseACard;
    private AudioSource audioCardChosen;
    private AudioSource audioCardBa;

    /// <summary>
    /// Background tracks indexed by Update. The array needs at least one clip, because Update reads
    /// musics[musicIndex] whenever the music source is idle.
    /// </summary>
    public AudioClip[] musics;

    private AudioSource music;
    private AudioSource ambiance;
    /// <summary>
    /// Holds only the effect sources made by AddAudio, not music or ambiance, so AdjustVolume can
    /// set them all to the one sound volume.
    /// </summary>
    private List<AudioSource> sounds;

    /// <summary>
    /// Starts at -1 so the first random pick can never equal it, and any index in range is taken as
    /// is.
    /// </summary>
    private int musicIndex = -1;

    /// <summary>
    /// Camera.main must have an AudioSource, and this object needs one for ambiance, or later
    /// volume and Update calls fail on null.
    /// </summary>
    private void Awake()
    {
        music = Camera.main.GetComponent<AudioSource>();
        ambiance = GetComponent<AudioSource>();

        // Must exist before the AddAudio calls below, since each call appends to it.
        sounds = new List<AudioSource>();
        // The 0.8 volume given to every effect is only provisional; AdjustVolume at the end of
        // Awake replaces it with the saved sound volume.
        audioRoundStart = AddAudio(clipRoundStart, 0.8f, false, false);
        audioYakuDialog = AddAudio(clipYakuDialog, 0.8f, false, false);
        audioPlayerTurn = AddAudio(clipPlayerTurn, 0.8f, false, false);
        audioVictory = AddAudio(clipVictory, 0.8f, false, false);
        audioDefeat = AddAudio(clipDefeat, 0.8f, false, false);
        audioDraw = AddAudio(clipDraw, 0.8f, false, false);
        audioCardSelected = AddAudio(clipCardSelected, 0.8f, false, false);
        audioCardPlayed = AddAudio(clipCardPlayed, 0.8f, false, false);
        audioCardPlayedFromDeck = AddAudio(clipCardPlayedFromDeck, 0.8f, false, false);
        audioCardMatch = AddAudio(clipCardMatch, 0.8f, false, false);
        audioKoiKoi = AddAudio(clipKoiKoi, 0.8f, false, false);
        audioStop = AddAudio(clipStop, 0.8f, false, false);
        audioHiki = AddAudio(clipHiki, 0.8f, false, false);
        audioYaku = AddAudio(clipYaku, 0.8f, false, false);
        audioPanelOpened = AddAudio(clipPanelOpened, 0.8f, false, false);
        audioPanelClosed = AddAudio(clipPanelClosed, 0.8f, false, false);
        audioCoin = AddAudio(clipCoin, 0.8f, false, false);
        audioChooseACard = AddAudio(clipChooseACard, 0.8f, false, false);
        audioCardChosen = AddAudio(clipCardChosen, 0.8f, false, false);
        audioCardBa = AddAudio(clipCardBa, 0.8f, false, false);

        // Applies saved volumes once all sources exist, so music, effects and ambiance start at
        // the player's settings.
        AdjustVolume();
    }

    /// <summary>
    /// Polls the music source each frame rather than using a callback; an idle source is the signal
    /// to pick the next track.
    /// </summary>
    private void Update()
    {
        // Update music handler
        if (!music.isPlaying)
        {
            // The integer overload excludes the maximum, so index runs from 0 to musics.Length -
            // 1.
            int index = Random.Range(0, musics.Length);
            // Avoids playing the same track twice in a row by stepping to the next one, wrapping
            // to the start. For example, with three tracks, last index 2 and a new pick of 2,
            // musicIndex becomes 3, exceeds 2 and wraps to 0. With one track the wrap lands back
            // on 0, so it repeats.
            if (index == this.musicIndex)
            {
                this.musicIndex++;
                if (this.musicIndex > musics.Length - 1)
                {
                    this.musicIndex = 0;
                }
            }
            else
            {
                this.musicIndex = index;
            }

            if (Debug.isDebugBuild)
            {
                Debug.Log("Musique n°" + musicIndex);
            }

            // Assigning the clip here keeps music.clip set before the else branch reads
            // music.clip.length on later frames.
            music.clip = musics[musicIndex];

            // Resets the volume to the saved setting, undoing the fade applied to the previous
            // track.
            music.volume = Save.MusicVolume();
            music.Play();
        }
        else
        {
            // Fraction of the track already played; a 60 s clip at 54 s gives 0.9, which passes
            // the 0.85 threshold.
            float playedTime = music.time / music.clip.length;
            if (playedTime > 0.85f)
            {
                // Lowers volume by 0.01 per second, frame-rate independent. Over the last 15
                // percent of a 200 s track (30 s) that removes 0.3 from the volume.
                music.volume -= 0.01f * Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Each call adds a new AudioSource component to this GameObject and appends it to sounds.
    /// Calling it after Awake would add more sources that AdjustVolume also updates.
    /// </summary>
    private AudioSource AddAudio(AudioClip clip, float vol = 0.8f, bool loop = false, bool playAwake = false)
    {
        AudioSource newAudio = gameObject.AddComponent<AudioSource>();
        newAudio.clip = clip;
        newAudio.loop = loop;
        newAudio.playOnAwake = playAwake;
        newAudio.volume = vol;

        sounds.Add(newAudio);

        return newAudio;
    }

    /// <summary>
    /// Several events share one handler, so one clip can serve many triggers. Every delegate added
    /// here has a matching removal in OnDisable.
    /// </summary>
    private void OnEnable()
    {
        // Home UI
        HomeUIManager.OnStart += OnStart;
        // Play, options and other-games buttons on the home screen all give the panel-opened
        // sound, and both quit events give the panel-closed sound.
        HomeUIManager.OnPlay += OnOptions;
        HomeUIManager.OnOptions += OnOptions;
        HomeUIManager.OnOtherGames += OnOptions;
        HomeUIManager.OnQuitPlay += OnQuitOptions;
        HomeUIManager.OnQuitOptions += OnQuitOptions;

        // Home level
        HomeLevelManager.OnLevelStartSound += OnLevelStart;
        HomeLevelManager.OnCardClicked += OnCardClicked;

        // Options UI
        OptionsUIManager.OnChange += OnOptionsChange;

        // Koikoi controller
        KoiKoiController.OnRoundStart += OnRoundStart;
        KoiKoiYakuAnimationService.OnYakuDialog += OnYakuDialog;
        KoiKoiYakuAnimationService.OnHikiParticles += OnHiki;
        KoiKoiYakuAnimationService.OnYakuSound += OnYakuSound;
        KoiKoiController.OnPlayerTurn += OnPlayerTurn;
        KoiKoiController.OnEndGame += OnEndGame;

        // Player
        Player.OnCardSelected += OnCardSelected;

        // KoiKoi UI manager
        KoiKoiUIManager.OnKoiKoiSound += OnKoiKoiSound;
        KoiKoiUIManager.OnStopSound += OnStopSound;
        KoiKoiUIManager.OnQuitPanelOpened += OnPanelOpened;
        KoiKoiUIManager.OnHelpPanelOpened += OnPanelOpened;
        KoiKoiUIManager.OnQuitPanelClosed += OnPanelClosed;
        KoiKoiUIManager.OnHelpPanelClosed += OnPanelClosed;
        KoiKoiUIManager.OnCoinSound += OnCoinSound;
        KoiKoiUIManager.OnChooseACardSound += OnChooseACardSound;
        KoiKoiUIManager.OnCardChosen += OnCardChosen;

        // Card
        Card.OnMatched += OnMatched;
        Card.OnPlayed += OnCardPlayed;
        Card.OnPlayedFromDeck += OnCardPlayedFromDeck;

        // KoiKoiSetupService
        KoiKoiSetupService.OnCardGiven += OnCardGiven;

        // Card
        Card.OnCardPutInBa += OnCardPutInBa;

        // KoiKoiOyaService
        KoiKoiOyaService.OnOyaSound += OnOya;

        // KoiKoiChallengeManager
        KoiKoiChallengeManager.OnAdPanelOpen += OnKoiKoiSound;
        // Closing the challenge panel uses the generic close sound, while the ad panel opening
        // just above plays the koi-koi clip.
        KoiKoiChallengeManager.OnPanelClose += OnPanelClosed;

        // KoiKoiViewCardsBtn
        KoiKoiViewCardsBtn.OnViewCards += OnPanelClosed;
        // Viewing cards plays the close sound and viewing yakus the open sound, as if switching
        // between panels.
        KoiKoiViewCardsBtn.OnViewYakus += OnPanelOpened;

        // KoiKoiMultiplayerController
        KoiKoiMultiplayerController.OnRoundStart += OnRoundStart;
        // Multiplayer events reuse the single-player handlers, so both modes share the same
        // sounds. Their delegate signatures must keep matching these handlers.
        KoiKoiMultiplayerController.OnPlayerTurn += OnPlayerTurn;
        KoiKoiMultiplayerController.OnEndGame += OnEndGame;

        // KoiKoiMultiplayerUIManager
        KoiKoiMultiplayerUIManager.OnKoiKoiSound += OnKoiKoiSound;
        KoiKoiMultiplayerUIManager.OnStopSound += OnStopSound;
        KoiKoiMultiplayerUIManager.OnQuitPanelOpened += OnPanelOpened;
        KoiKoiMultiplayerUIManager.OnHelpPanelOpened += OnPanelOpened;
        KoiKoiMultiplayerUIManager.OnQuitPanelClosed += OnPanelClosed;
        KoiKoiMultiplayerUIManager.OnHelpPanelClosed += OnPanelClosed;
        KoiKoiMultiplayerUIManager.OnCoinSound += OnCoinSound;
        KoiKoiMultiplayerUIManager.OnChooseACardSound += OnChooseACardSound;
        KoiKoiMultiplayerUIManager.OnCardChosen += OnCardChosen;

        // KoiKoiMultiplayerSetupService
        KoiKoiMultiplayerSetupService.OnCardGiven += OnCardGiven;

        // KoiKoiMultiplayerOyaService
        KoiKoiMultiplayerOyaService.OnOyaSound += OnOya;
    }

    /// <summary>
    /// Static events keep a reference to this instance, so any subscription not removed here would
    /// keep invoking this component after it is disabled or destroyed.
    /// </summary>
    private void OnDisable()
    {
        // Home UI
        HomeUIManager.OnStart -= OnStart;
        HomeUIManager.OnPlay -= OnOptions;
        HomeUIManager.OnOptions -= OnOptions;
        HomeUIManager.OnOtherGames -= OnOptions;
        HomeUIManager.OnQuitPlay -= OnQuitOptions;
        HomeUIManager.OnQuitOptions -= OnQuitOptions;

        // Home level
        HomeLevelManager.OnLevelStartSound -= OnLevelStart;
        HomeLevelManager.OnCardClicked -= OnCardClicked;

        // Options UI
        OptionsUIManager.OnChange -= OnOptionsChange;

        // Koikoi controller
        KoiKoiController.OnRoundStart -= OnRoundStart;
        KoiKoiYakuAnimationService.OnYakuDialog -= OnYakuDialog;
        KoiKoiYakuAnimationService.OnHikiParticles -= OnHiki;
        KoiKoiYakuAnimationService.OnYakuSound -= OnYakuSound;
        KoiKoiController.OnPlayerTurn -= OnPlayerTurn;
        KoiKoiController.OnEndGame -= OnEndGame;

        // Player
        Player.OnCardSelected -= OnCardSelected;

        // KoiKoi UI manager
        KoiKoiUIManager.OnKoiKoiSound -= OnKoiKoiSound;
        KoiKoiUIManager.OnStopSound -= OnStopSound;
        KoiKoiUIManager.OnQuitPanelOpened -= OnPanelOpened;
        KoiKoiUIManager.OnHelpPanelOpened -= OnPanelOpened;
        KoiKoiUIManager.OnQuitPanelClosed -= OnPanelClosed;
        KoiKoiUIManager.OnHelpPanelClosed -= OnPanelClosed;
        KoiKoiUIManager.OnCoinSound -= OnCoinSound;
        KoiKoiUIManager.OnChooseACardSound -= OnChooseACardSound;
        KoiKoiUIManager.OnCardChosen -= OnCardChosen;

        // Card
        Card.OnMatched -= OnMatched;
        Card.OnPlayed -= OnCardPlayed;
        Card.OnPlayedFromDeck -= OnCardPlayedFromDeck;

        // KoiKoiSetupService
        KoiKoiSetupService.OnCardGiven -= OnCardGiven;

        // Card
        Card.OnCardPutInBa -= OnCardPutInBa;

        // KoiKoiOyaService
        KoiKoiOyaService.OnOyaSound -= OnOya;

        // KoiKoiChallengeManager
        KoiKoiChallengeManager.OnAdPanelOpen -= OnKoiKoiSound;
        KoiKoiChallengeManager.OnPanelClose -= OnPanelClosed;

        // KoiKoiViewCardsBtn
        KoiKoiViewCardsBtn.OnViewCards -= OnPanelClosed;
        KoiKoiViewCardsBtn.OnViewYakus -= OnPanelOpened;

        // KoiKoiMultiplayerController
        KoiKoiMultiplayerController.OnRoundStart -= OnRoundStart;
        KoiKoiMultiplayerController.OnPlayerTurn -= OnPlayerTurn;
        KoiKoiMultiplayerController.OnEndGame -= OnEndGame;

        // KoiKoiMultiplayerUIManager
        KoiKoiMultiplayerUIManager.OnKoiKoiSound -= OnKoiKoiSound;
        KoiKoiMultiplayerUIManager.OnStopSound -= OnStopSound;
        KoiKoiMultiplayerUIManager.OnQuitPanelOpened -= OnPanelOpened;
        KoiKoiMultiplayerUIManager.OnHelpPanelOpened -= OnPanelOpened;
        KoiKoiMultiplayerUIManager.OnQuitPanelClosed -= OnPanelClosed;
        KoiKoiMultiplayerUIManager.OnHelpPanelClosed -= OnPanelClosed;
        KoiKoiMultiplayerUIManager.OnCoinSound -= OnCoinSound;
        KoiKoiMultiplayerUIManager.OnChooseACardSound -= OnChooseACardSound;
        KoiKoiMultiplayerUIManager.OnCardChosen -= OnCardChosen;

        // KoiKoiMultiplayerSetupService
        KoiKoiMultiplayerSetupService.OnCardGiven -= OnCardGiven;

        // KoiKoiMultiplayerOyaService
        KoiKoiMultiplayerOyaService.OnOyaSound -= OnOya;
    }

    /// <summary>
    /// Starting from the home screen reuses the card-played clip, as does OnCardGiven.
    /// </summary>
    private void OnStart()
    {
        audioCardPlayed.Play();
    }

    private void OnOptions()
    {
        audioPanelOpened.Play();
    }

    private void OnQuitOptions()
    {
        audioPanelClosed.Play();
    }

    /// <summary>
    /// Re-reads all three saved volumes after any options change.
    /// </summary>
    private void OnOptionsChange()
    {
        AdjustVolume();
    }

    /// <summary>
    /// Setting music volume here also cancels any fade already under way on the current track.
    /// Every effect gets the same sound volume, while ambiance has its own setting.
    /// </summary>
    private void AdjustVolume()
    {
        music.volume = Save.MusicVolume();

        float soundVolume = Save.SoundVolume();
        foreach (AudioSource au in sounds)
        {
            au.volume = soundVolume;
        }

        ambiance.volume = Save.AmbianceVolume();
    }

    private void OnCardClicked()
    {
        audioCardSelected.Play();
    }

    /// <summary>
    /// The level number is ignored; the hiki clip is shared with OnHiki.
    /// </summary>
    private void OnLevelStart(int level)
    {
        audioHiki.Play();
    }

    /// <summary>
    /// Round and coin counts are unused; only the event itself triggers the sound.
    /// </summary>
    private void OnRoundStart(int round, int playerCoins, int opponentCoins)
    {
        audioRoundStart.Play();
    }

    private void OnYakuDialog(List<YakuEntity> yakus)
    {
        audioYakuDialog.Play();
    }

    private void OnPlayerTurn()
    {
        audioPlayerTurn.Play();
    }

    /// <summary>
    /// Picks the result clip by comparing coins: 12 against 8 plays victory, 8 against 12 plays
    /// defeat, and 10 against 10 plays draw. The round number is ignored.
    /// </summary>
    private void OnEndGame(int round, int playerCoins, int opponentCoins)
    {
        if (playerCoins > opponentCoins)
        {
            audioVictory.Play();
        }
        else if (opponentCoins > playerCoins)
        {
            audioDefeat.Play();
        }
        else
        {
            audioDraw.Play();
        }
    }

    /// <summary>
    /// Same clip as a card click on the home level.
    /// </summary>
    private void OnCardSelected(Player player, Card card)
    {
        audioCardSelected.Play();
    }

    private void OnMatched(Card cardPlayed, Card baCard)
    {
        audioCardMatch.Play();
    }

    private void OnCardPlayed(Player player, Card card)
    {
        audioCardPlayed.Play();
    }


    private void OnCardPlayedFromDeck(Player player, Card card)
    {
        audioCardPlayedFromDeck.Play();
    }

    /// <summary>
    /// Also triggered by the challenge manager's ad panel opening.
    /// </summary>
    private void OnKoiKoiSound()
    {
        audioKoiKoi.Play();
    }

    private void OnStopSound()
    {
        audioStop.Play();
    }

    private void OnPanelOpened()
    {
        audioPanelOpened.Play();
    }

    private void OnPanelClosed()
    {
        audioPanelClosed.Play();
    }

    private void OnCoinSound()
    {
        audioCoin.Play();
    }

    private void OnChooseACardSound()
    {
        audioChooseACard.Play();
    }

    private void OnCardChosen()
    {
        audioCardChosen.Play();
    }

    private void OnHiki()
    {
        audioHiki.Play();
    }

    private void OnYakuSound()
    {
        audioYaku.Play();
    }

    /// <summary>
    /// Dealing a card during setup, in either mode, reuses the card-played clip.
    /// </summary>
    private void OnCardGiven()
    {
        audioCardPlayed.Play();
    }
    private void OnCardPutInBa()
    {
        audioCardBa.Play();
    }

    /// <summary>
    /// Oya events from both the single-player and multiplayer services reuse the koi-koi clip.
    /// </summary>
    private void OnOya()
    {
        audioKoiKoi.Play();
    }
}

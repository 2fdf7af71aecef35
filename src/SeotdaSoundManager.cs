/*
 * Manages the table's audio. In Awake it creates one AudioSource per effect clip on its own
 * GameObject, applies the saved volumes, and gives each listed player a SeotdaPlayerSounds
 * component holding one randomly chosen source per personal action. The shared effects are played
 * in response to static events from SeotdaPlayer, SeotdaController and SeotdaUIManager. Update
 * rotates background tracks on the main camera's AudioSource and fades each one near its end.
 * Players read their sounds component in Start, which Unity runs after every Awake for objects
 * present when the scene loads.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gère les bruitages et musiques de la partie.
/// </summary>
public class SeotdaSoundManager : MonoBehaviour
{
	/// <summary>
	/// Only seats in this list receive a sounds component, and a seat missing from it leaves its
	/// actions without sound.
	/// </summary>
	[Tooltip("Tous les joueurs (dont l'IA) WARNING ceci n'est pas automatique")]
	public List<SeotdaPlayer> players;

	[Header("Sound Effects")]
	public AudioClip clipCardRevealed;
	public AudioClip clipVictory;
	public AudioClip clipPanel;
	public AudioClip clipCombinationsPanel;
	public AudioClip clipPutCoinsInPot;
	public AudioClip clipGameMessage;
	public AudioClip clipBonus;
    public AudioClip clipDealerBet;

    /// <summary>
    /// Each list needs at least one clip, since CreatePlayersSound indexes a random element from
    /// every matching source list.
    /// </summary>
    public List<AudioClip> clipBet;
    public List<AudioClip> clipGiveUp;
    public List<AudioClip> clipFollow;
    public List<AudioClip> clipOutbid;
    public List<AudioClip> clipEliminate;
    public List<AudioClip> clipWinCoins;

	AudioSource audioCardRevealed;
	AudioSource audioVictory;
	AudioSource audioPanel;
	AudioSource audioCombinationsPanel;
	AudioSource audioPutCoinsInPot;
	AudioSource audioGameMessage;
	AudioSource audioBonus;
    AudioSource audioDealerBet;

    List<AudioSource> audioBet;
    List<AudioSource> audioGiveUp;
    List<AudioSource> audioFollow;
    List<AudioSource> audioOutbid;
    List<AudioSource> audioEliminate;
    List<AudioSource> audioWinCoins;

    [Header("Musics")]
	public AudioClip[] musics;

	AudioSource music;
	AudioSource ambiance;

	/// <summary>
	/// Collects every effect source so that AdjustVolume can apply one volume to all of them.
	/// </summary>
	List<AudioSource> sounds;
    /// <summary>
    /// Starting at -1 means the first random pick can never match the previous track.
    /// </summary>
    int musicIndex = -1;




    private void Awake()
	{
		music = Camera.main.GetComponent<AudioSource>();
		ambiance = GetComponent<AudioSource>();
		sounds = new List<AudioSource>();
		audioCardRevealed = AddAudio(clipCardRevealed);
		audioVictory = AddAudio(clipVictory);
		audioPanel = AddAudio(clipPanel);
		audioCombinationsPanel = AddAudio(clipCombinationsPanel);
		audioPutCoinsInPot = AddAudio(clipPutCoinsInPot);
		audioGameMessage = AddAudio(clipGameMessage);
		audioBonus = AddAudio(clipBonus);
        audioDealerBet = AddAudio(clipDealerBet);

        audioBet = new List<AudioSource>();
        foreach (AudioClip c in clipBet){
            audioBet.Add(AddAudio(c));
        }

        audioGiveUp = new List<AudioSource>();
        foreach(AudioClip c in clipGiveUp) {
            audioGiveUp.Add(AddAudio(c));
        }

        audioFollow = new List<AudioSource>();
        foreach (AudioClip c in clipFollow) {
            audioFollow.Add(AddAudio(c));
        }

        audioOutbid = new List<AudioSource>();
        foreach (AudioClip c in clipOutbid) {
            audioOutbid.Add(AddAudio(c));
        }

        audioEliminate = new List<AudioSource>();
        foreach (AudioClip c in clipEliminate) {
            audioEliminate.Add(AddAudio(c));
        }

        audioWinCoins = new List<AudioSource>();
        foreach (AudioClip c in clipWinCoins) {
            audioWinCoins.Add(AddAudio(c));
        }


        // AdjustVolume runs after every source exists, which overrides AddAudio's default volume
        // of 0.8 with the saved sound volume.
        AdjustVolume();
        CreatePlayersSound();
    }

    void CreatePlayersSound()
    {
        foreach(SeotdaPlayer p in players)
        {
            SeotdaPlayerSounds sound = p.gameObject.AddComponent<SeotdaPlayerSounds>();
            // Sources are shared, not copied, so two players can end up with the same AudioSource
            // for an action.
            sound.audioBet = audioBet[Random.Range(0, audioBet.Count)];
            sound.audioGiveUp = audioGiveUp[Random.Range(0, audioGiveUp.Count)];
            sound.audioFollow = audioFollow[Random.Range(0, audioFollow.Count)];
            sound.audioOutbid = audioOutbid[Random.Range(0, audioOutbid.Count)];
            sound.audioEliminate = audioEliminate[Random.Range(0, audioEliminate.Count)];
            sound.audioWinCoins = audioWinCoins[Random.Range(0, audioWinCoins.Count)];
        }
    }

    private void Update()
	{
		if (music.isPlaying == false)
		{
            int index = Random.Range(0, musics.Length);
            // Avoids playing the same track twice in a row: with 3 tracks, a previous index of 2
            // and a new pick of 2, the index steps to 3 and wraps to 0.
            if (musicIndex == index)
            {
                musicIndex += 1;
                if (musicIndex > musics.Length - 1) { musicIndex = 0; }
            }
            else { musicIndex = index; }

            if (Debug.isDebugBuild) { Debug.Log("Musique n°" + musicIndex); }

            music.clip = musics[musicIndex];
			// Each new track starts from the saved volume, which undoes the previous track's fade.
			music.volume = Save.MusicVolume();
            music.Play();
		}
		else if ((music.time / music.clip.length) > 0.85f)
		{
			// Past 85% of the track, the volume drops by 0.01 per second.
			music.volume = music.volume - (0.01f * Time.deltaTime);
		}
	}

	AudioSource AddAudio(AudioClip clip, float vol = 0.8f, bool loop = false, bool playAwake = false)
	{
		AudioSource audio = this.gameObject.AddComponent<AudioSource>();
		audio.clip = clip;
		audio.loop = loop;
		audio.playOnAwake = playAwake;
		audio.volume = vol;

		sounds.Add(audio);
		return audio;
	}
	
	void OnEnable()
	{
		// Every subscription is mirrored in OnDisable, so the static events do not keep calling a
		// disabled or destroyed manager.
		SeotdaPlayer.OnRevealCard += OnRevealCard;
		SeotdaPlayer.OnPlayerPutCoinsInPot += OnPlayerPutCoinsInPot;

        SeotdaPlayer.OnDealerBet += OnDealerBet;

        SeotdaController.OnVictory += OnVictory;
		SeotdaController.OnGameMessage += OnGameMessage;
		SeotdaController.OnBonusPanel += OnBonus;

		// Opening and closing either panel both play the same panel sound.
		SeotdaUIManager.OnQuitPanelOpened += OnPanel;
		SeotdaUIManager.OnQuitPanelClosed += OnPanel;
		SeotdaUIManager.OnHelpPanelOpened += OnPanel;
		SeotdaUIManager.OnHelpPanelClosed += OnPanel;
		SeotdaUIManager.OnCombinationsPanel += OnCombinationsPanel;
	}

	void OnDisable()
	{
		SeotdaPlayer.OnRevealCard -= OnRevealCard;
		SeotdaPlayer.OnPlayerPutCoinsInPot -= OnPlayerPutCoinsInPot;

        SeotdaPlayer.OnDealerBet -= OnDealerBet;

        SeotdaController.OnVictory -= OnVictory;
		SeotdaController.OnGameMessage -= OnGameMessage;
		SeotdaController.OnBonusPanel -= OnBonus;

		SeotdaUIManager.OnQuitPanelOpened -= OnPanel;
		SeotdaUIManager.OnQuitPanelClosed -= OnPanel;
		SeotdaUIManager.OnHelpPanelOpened -= OnPanel;
		SeotdaUIManager.OnHelpPanelClosed -= OnPanel;
		SeotdaUIManager.OnCombinationsPanel -= OnCombinationsPanel;
	}

	void AdjustVolume()
	{
		music.volume = Save.MusicVolume();

        float soundVolume = Save.SoundVolume();
		foreach(AudioSource a in sounds)
		{
			a.volume = soundVolume;
		}

		ambiance.volume = Save.AmbianceVolume();
	}
    #region Events
    /// <summary>
    /// The handlers ignore their arguments and only play the source matching the event.
    /// </summary>
    void OnRevealCard()
	{
		audioCardRevealed.Play();
	}

	void OnPlayerPutCoinsInPot(SeotdaPlayer player, int value)
	{
		audioPutCoinsInPot.Play();
	}

    void OnDealerBet(SeotdaPlayer dealer, int value)
    {
        audioDealerBet.Play();
    }

	void OnVictory()
	{
		audioVictory.Play();
	}

	void OnGameMessage(string message)
	{
		audioGameMessage.Play();
	}

	void OnBonus(SeotdaPlayer player, int bonus, int coins)
	{
		audioBonus.Play();
	}

	void OnPanel()
	{
		audioPanel.Play();
	}

	void OnCombinationsPanel()
	{
		audioCombinationsPanel.Play();
	}
    #endregion
}

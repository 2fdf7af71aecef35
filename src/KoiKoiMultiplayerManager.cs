/*
 * Wraps Google Play Games real-time multiplayer for a two-player game. SignInAndStartMPGame
 * authenticates if needed and then requests a quick match, passing this object as the room
 * listener. The platform then calls the On... methods as the room sets up, connects, loses peers
 * or delivers data. Those callbacks become static UI events (matchmaking started or failed, game
 * started, room quit) and calls on updateListener, while incoming bytes go through the analyzer to
 * that same listener. Outgoing data leaves through SendMessageToParticipant on the reliable
 * channel. The single lazily created instance holds the waiting-room flag that the callbacks
 * share.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Manage the multiplayer game.
/// </summary>
public class KoiKoiMultiplayerManager : RealTimeMultiplayerListener
{

    /// <summary>
    /// Signature shared by the four static events. Because the events are static, their subscribers
    /// stay attached independently of any instance until they remove themselves.
    /// </summary>
    public delegate void HomeUIAction();

    /// <summary>
    /// This event occurs when a matchmaking is started.
    /// </summary>
    public static event HomeUIAction OnMatchmakingStarted;

    /// <summary>
    /// This event occurs when the matchmaking failed.
    /// </summary>
    public static event HomeUIAction OnMatchmakingFailed;

    /// <summary>
    /// This event occurs when the multiplayer game is started.
    /// </summary>
    public static event HomeUIAction OnMultiplayerStarted;

    /// <summary>
    /// This event occurs when we quit room
    /// </summary>
    public static event HomeUIAction OnQuitRoom;

    /// <summary>
    /// The themeId that indentify a multiplayer level.
    /// </summary>
    public static int MULTIPLAYER_LEVEL_ID = -10;

    /// <summary>
    /// Filled on the first read of Instance, so the Google Play Games activation in the constructor
    /// runs at that first access.
    /// </summary>
    private static KoiKoiMultiplayerManager instance;

    /// <summary>
    /// Gets the current instance of KoiKoiMultiplayerManager.
    /// </summary>
    /// <value>The instance.</value>
    public static KoiKoiMultiplayerManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new KoiKoiMultiplayerManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// Game-side receiver of decoded messages and room notices. Every use here and in the analyzer
    /// checks it for null, so anything that arrives before it is set is dropped.
    /// </summary>
    public KoiKoiMultiplayerUpdateListener updateListener;

    private KoiKoiMultiplayerMessageAnalyzer analyzer;

    private uint gameVariation = 0;

    private uint minimumOpponents = 1;

    private uint maximumOpponents = 1;

    /// <summary>
    /// Keeps the waiting-room UI and OnMatchmakingStarted to once per attempt, even though setup
    /// progress is reported repeatedly. It is cleared when an attempt starts, when the connection
    /// result arrives and when the room is left.
    /// </summary>
    private bool showingWaitingRoom = false;

    /// <summary>
    /// Create a new instance of KoiKoiMultiplayerManager and init GPG.
    /// </summary>
    private KoiKoiMultiplayerManager()
    {
        analyzer = new KoiKoiMultiplayerMessageAnalyzer();

        // Activate the Google Play Games platform
        if (UnityEngine.Debug.isDebugBuild)
        {
            PlayGamesPlatform.DebugLogEnabled = true;
        }
        PlayGamesPlatform.Activate();
    }

    /// <summary>
    /// Start the multiplayer game.
    /// </summary>
    public void SignInAndStartMPGame()
    {
        // Reset so that the first progress report of this attempt opens the waiting room again.
        showingWaitingRoom = false;

        // Authentication completes asynchronously. Matchmaking starts only from the success
        // branch, and a failure raises OnMatchmakingFailed without requesting any room.
        if (!PlayGamesPlatform.Instance.localUser.authenticated)
        {
            // Authenticate
            PlayGamesPlatform.Instance.localUser.Authenticate((success) => 
            {
                if (success)
                {
                    if (UnityEngine.Debug.isDebugBuild)
                    {
                        UnityEngine.Debug.Log("We're signed in! Welcome " + PlayGamesPlatform.Instance.localUser.userName + ", Avatar :" + PlayGamesPlatform.Instance.localUser.image);
                    }
                    StartMatchMaking();
                }
                else
                {
                    if (UnityEngine.Debug.isDebugBuild)
                    {
                        UnityEngine.Debug.Log("Oh... we're not signed in.");
                    }
                    if (OnMatchmakingFailed != null)
                    {
                        OnMatchmakingFailed();
                    }
                }
            });
        }
        else
        {
            if (UnityEngine.Debug.isDebugBuild)
            {
                UnityEngine.Debug.Log("You're already signed in.");
            }
            StartMatchMaking();
        }
    }

    private void ShowMPStatus(string message)
    {
        if (UnityEngine.Debug.isDebugBuild)
        {
            UnityEngine.Debug.Log(message);
        }
    }

    private void StartMatchMaking()
    {
        // Minimum and maximum opponents are both 1, so the request is for a room of exactly two
        // players with game variation 0. Passing this routes every room callback back to this
        // instance.
        PlayGamesPlatform.Instance.RealTime.CreateQuickGame(minimumOpponents, maximumOpponents,
             gameVariation, this);
    }

    // Handle Real Time Multiplayer events...

    public void OnRoomSetupProgress(float percent)
    {
        ShowMPStatus("We are " + percent + "% done with setup");
        // The first progress report raises OnMatchmakingStarted and shows the waiting room. Later
        // reports only log.
        if (!showingWaitingRoom)
        {
            if (OnMatchmakingStarted != null)
            {
                OnMatchmakingStarted();
            }
            showingWaitingRoom = true;
            // show the default waiting room.
            PlayGamesPlatform.Instance.RealTime.ShowWaitingRoomUI();
        }
    }

    /// <summary>
    /// Either outcome clears the waiting-room flag. Success raises OnMultiplayerStarted and failure
    /// raises OnMatchmakingFailed, the same event used for a failed sign-in.
    /// </summary>
    public void OnRoomConnected(bool success)
    {
        if (success)
        {
            showingWaitingRoom = false;
            ShowMPStatus("We are connected to the room! I would probably start our game now.");
            if (OnMultiplayerStarted != null)
            {
                OnMultiplayerStarted();
            }
        }
        else
        {
            showingWaitingRoom = false;
            ShowMPStatus("Encountered some error connecting to the room.");
            if (OnMatchmakingFailed != null)
            {
                OnMatchmakingFailed();
            }
        }
    }

    public void OnLeftRoom()
    {
        showingWaitingRoom = false;
        ShowMPStatus("We have left the room. We should probably perform some clean-up tasks.");

        // The listener is told before the OnQuitRoom UI event fires.
        if (updateListener != null)
        {
            updateListener.LeftRoomConfirmed();
        }
        if (OnQuitRoom != null)
        {
            OnQuitRoom();
        }
    }

    public void OnParticipantLeft(Participant participant)
    {
        ShowMPStatus(participant.ParticipantId + " has left. (ParticipantLeft)");
    }

    // This is called when players in the room change connection state...

    public void OnPeersConnected(string[] participantIds)
    {
        foreach (string participantId in participantIds)
        {
            ShowMPStatus("Player " + participantId + " has joined.");
        }
    }

    /// <summary>
    /// Each disconnected id is forwarded separately, so the listener receives one PlayerLeftRoom
    /// call per peer.
    /// </summary>
    public void OnPeersDisconnected(string[] participantIds)
    {
        foreach (string participantId in participantIds)
        {
            ShowMPStatus("Player " + participantId + " has left. (PeersDisconnected)");
            if (updateListener != null)
            {
                updateListener.PlayerLeftRoom(participantId);
            }
        }
    }

    public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data)
    {
        // Decoding and dispatch happen in the analyzer, which passes the current updateListener to
        // the matching handler.
        analyzer.Analyze(updateListener, isReliable, senderId, data);
    }

    public List<Participant> AllPlayers()
    {
        return PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants();
    }

    public string LocalParticipantId()
    {
        return PlayGamesPlatform.Instance.RealTime.GetSelf().ParticipantId;
    }

    public void SendMessageToParticipant(string participantId, byte[] message)
    {
        // The first argument selects reliable delivery, which every game message uses, including
        // the 49-byte deck.
        PlayGamesPlatform.Instance.RealTime.SendMessage(true, participantId, message);
    }

    public void LeaveGame()
    {
        ShowMPStatus("LeaveGame");
        // Leaving is requested here, and the listener's coroutine starts at once.
        // LeftRoomConfirmed reaches the listener later, through OnLeftRoom.
        PlayGamesPlatform.Instance.RealTime.LeaveRoom();
        if (updateListener != null)
        {
            updateListener.StartLeftRoomCoroutine();
        }
    }
}

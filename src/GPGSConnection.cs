/*
 * Handles sign-in to the games service and its buttons. Start activates Play Games as Unity's
 * Social platform, then signs in automatically if the saved flag asks for it. A successful sign-in
 * sets that flag so later launches sign in without asking, and LogOut clears it. After each change
 * in state, the buttons are shown or hidden to match.
 */
using UnityEngine;
using GooglePlayGames;

public class GPGSConnection : MonoBehaviour
{
    public GameObject signInBtn, signOutBtn, achievementsBtn, leaderboardsBtn;

    void Start()
    {
        // This must run before any Social call, including those in the achievement and event
        // helpers, so that they reach Play Games.
        PlayGamesPlatform.Activate();

        if (Save.GPGSAutoConnect())
            this.Authenticate();

        // Sign-in answers later, so the buttons first show the signed-out state until the callback
        // refreshes them.
        this.UpdateSocialButtons();
    }
    
    public void Authenticate()
    {
        UnityEngine.Social.localUser.Authenticate((bool success) => {

            Debug.Log(success);

            // A failed sign-in leaves the saved flag and the buttons unchanged.
            if (success && UnityEngine.Social.localUser.authenticated)
            {
                Save.SaveGPGSAutoConnect(true);
                this.UpdateSocialButtons();
            }
        });
    }

    public void LogOut()
    {
        PlayGamesPlatform.Instance.SignOut();
        Save.SaveGPGSAutoConnect(false);
        this.UpdateSocialButtons();
    }

    private void UpdateSocialButtons()
    {
        // All four buttons must be assigned in the inspector, or this throws.
        this.signInBtn.SetActive(!UnityEngine.Social.localUser.authenticated);
        this.signOutBtn.SetActive(UnityEngine.Social.localUser.authenticated);
        this.achievementsBtn.SetActive(UnityEngine.Social.localUser.authenticated);
        this.leaderboardsBtn.SetActive(UnityEngine.Social.localUser.authenticated);
    }

    public void ShowAchievementsUI()
    {
        UnityEngine.Social.ShowAchievementsUI();
    }

    public void ShowLeaderboardsUI()
    {
        UnityEngine.Social.ShowLeaderboardUI();
    }
}

// The KoiKoiChallenge scene: the Koi-Koi table (with the narutomaki children) plus the challenge manager,
// its narutomakis counter and its info, resume, ad and end popups, and the challenge leaderboards.
using UnityEngine;
using UnityEngine.UI;

public static class KoiKoiChallengeScene
{
    public static void Build()
    {
        KoiKoiParts.Table table = KoiKoiParts.Game(Kit.Range(48), true);
        Transform canvas = table.canvas;

        GameObject go = Kit.Obj("ChallengeManager");
        KoiKoiChallengeManager challenge = go.AddComponent<KoiKoiChallengeManager>();
        go.AddComponent<KoiKoiChallengeLeaderboards>();
        table.controller.koiKoiChallenge = challenge;

        Transform counter = Kit.Img("NarutomakisPanel", table.uiBase.transform, "narutomaki").transform;
        Kit.Set(challenge, "narutomakisTxt", Kit.Label("NarutomakisTxt", counter, "20"));

        GameObject info = Kit.Img("InfoPopup", canvas, "challenge_info").gameObject;
        Kit.Label("InfoTxt", info.transform).gameObject.AddComponent<ChallengeInfoText>();
        Kit.Set(challenge, "recordTxt", Kit.Label("RecordTxt", info.transform).gameObject);
        Kit.Btn("StartBtn", info.transform, challenge.StartGame, "Start");
        Kit.Set(challenge, "infoPopup", info);

        GameObject ad = Kit.Img("AdPopup", canvas, "rewarded_ad", false).gameObject;
        Kit.Set(ad.AddComponent<RewardedAdsPopup>(), "titleTxt", Kit.Label("TitleTxt", ad.transform));
        Kit.Btn("WatchBtn", ad.transform, challenge.WatchNowClicked, "Watch");
        Kit.Btn("NoBtn", ad.transform, challenge.EndChallenge, "No thanks");
        Kit.Set(challenge, "adPopup", ad);

        GameObject end = Kit.Img("EndChallengePopup", canvas, "end_challenge", false).gameObject;
        EndChallengePopup endPopup = end.AddComponent<EndChallengePopup>();
        Kit.Set(endPopup, "coinsTxt", Kit.Label("CoinsTxt", end.transform));
        Kit.Set(endPopup, "gamesTxt", Kit.Label("GamesTxt", end.transform));
        Kit.Set(endPopup, "recordTxt", Kit.Label("RecordTxt", end.transform));
        Kit.Set(endPopup, "newRecordTxt", Kit.Label("NewRecordTxt", end.transform, "New record!"));
        Kit.Btn("Button", end.transform, table.ui.ReturnToMenu, "OK");
        Kit.Set(challenge, "endChallengePopup", endPopup);

        GameObject resume = Kit.Img("ResumeChallengePopup", canvas, "resume_challenge", false).gameObject;
        ResumeChallengePopup resumePopup = resume.AddComponent<ResumeChallengePopup>();
        Kit.Set(resumePopup, "titleTxt", Kit.Label("TitleTxt", resume.transform));
        GameObject resumeBtn = Kit.Btn("ContinueBtn", resume.transform, challenge.ResumeChallenge, "");
        Kit.Set(resumePopup, "continueTxt", resumeBtn.transform.Find("Text").GetComponent<Text>());
        GameObject newGameBtn = Kit.Btn("NewGameBtn", resume.transform, challenge.NewGame, "");
        Kit.Set(resumePopup, "startNewGameTxt", newGameBtn.transform.Find("Text").GetComponent<Text>());
        Kit.Set(challenge, "resumeChallengePopup", resume);
    }
}

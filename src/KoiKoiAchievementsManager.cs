/*
 * Turns game events into achievement calls. While enabled, it subscribes to the end-of-game, hiki,
 * yaku, koi-koi and stop events, and each handler first checks the tutorial flag from Save. The
 * in-play handlers (hiki, yaku, koi-koi, stop) also require that the assigned controller's
 * CurrentPlayer is not the computer before calling AchievementsHelper. The controller field must
 * therefore be set before any of those events fire.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class KoiKoiAchievementsManager : MonoBehaviour
{
	public KoiKoiController controller;

	/// <summary>
	/// Each subscription here is removed one for one in OnDisable, so a disabled manager stops
	/// reacting to these static events.
	/// </summary>
	private void OnEnable()
    {
        KoiKoiController.OnEndGame += OnEndGame;
        KoiKoiYakuAnimationService.OnHiki += OnHiki;
        KoiKoiYakuService.OnYaku += OnYaku;
        KoiKoiUIManager.OnKoiKoi += OnKoiKoi;
        KoiKoiUIManager.OnStop += OnStop;
    }

    private void OnDisable()
    {
        KoiKoiController.OnEndGame -= OnEndGame;
        KoiKoiYakuAnimationService.OnHiki -= OnHiki;
        KoiKoiYakuService.OnYaku -= OnYaku;
        KoiKoiUIManager.OnKoiKoi -= OnKoiKoi;
        KoiKoiUIManager.OnStop -= OnStop;
    }

    /// <summary>
    /// In the tutorial only a win counts. In regular games every finished game counts, and a win
    /// also counts toward winner progress, with an extra unlock when the saved level equals 29 or
    /// 47. A tie (equal coins) counts as a played game but not as a win.
    /// </summary>
    void OnEndGame(int round, int playerCoins, int opponentCoins)
    {
        if (Save.IsTutorial())
        {
            if(playerCoins > opponentCoins)
            {
                AchievementsHelper.UnlockAGoodStart();
            }
        }
        else
        {
            AchievementsHelper.KoiKoiBeginnerProgression();

            if (playerCoins > opponentCoins)
            {
                AchievementsHelper.KoiKoiWinnerProgression();

                if (Save.LevelPlayed() == 29)
                {
                    AchievementsHelper.UnlockKoiKoiExpert();
                }
                else if (Save.LevelPlayed() == 47)
                {
                    AchievementsHelper.UnlockKoiKoiMaster();
                }
            }
        }
        
    }

    void OnHiki(Card cardPlayed, List<Card> cards)
    {
        if (!Save.IsTutorial() && !controller.CurrentPlayer.isComputer)
        {
            AchievementsHelper.UnlockHiki();
        }
    }

    void OnYaku(Yaku yaku, int points, List<Card> cards, int narutomakis)
    {
         if(!Save.IsTutorial() && !controller.CurrentPlayer.isComputer)
        {
            if(yaku == Yaku.HanamiDeIppai)
            {
                AchievementsHelper.UnlockHanamiDeIppai();
            }
            else if(yaku == Yaku.TsukimiDeIppai)
            {
                AchievementsHelper.UnlockTsukimiDeIppai();
            }
            else if(yaku == Yaku.Tanzaku || yaku == Yaku.Akatan || yaku == Yaku.Aotan)
            {
                AchievementsHelper.RibbonsProgression();
            }
            else if(yaku == Yaku.Tane)
            {
                AchievementsHelper.AnimalsProgression();
            }
            else if(yaku == Yaku.InoShikaCho)
            {
                AchievementsHelper.UnlockInoShikaCho();
            }
            else if(yaku == Yaku.Goko)
            {
                AchievementsHelper.UnlockGoko();
            }

            // Progress is called once for each card in the yaku whose Id is 28, so a list holding
            // that Id twice would count twice.
            foreach(Card card in cards)
            {
                if(card.Id == 28)
                {
                    AchievementsHelper.TheMoonProgression();
                }
            }

            // Every non-tutorial yaku made by the human player counts here, including those
            // already handled by a branch above.
            AchievementsHelper.KoiKoiFanProgression();
        }
    }

    void OnKoiKoi()
    {
        if (!Save.IsTutorial() && !controller.CurrentPlayer.isComputer)
        {
            AchievementsHelper.KoiKoiKoiKoiKoiKoiProgression();
        }
    }

    void OnStop()
    {
        if (!Save.IsTutorial() && !controller.CurrentPlayer.isComputer)
        {
            AchievementsHelper.StopperProgression();
        }
    }
}

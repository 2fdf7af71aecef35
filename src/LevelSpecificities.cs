/*
 * Derives per-level game settings (round count, starting coins for both sides, whether
 * HanamiDeIppai and TsukimiDeIppai count, and whether OyaKen applies) and builds a localized
 * summary from them. The tutorial overrides every setting. A challenge game on KoiKoiController
 * overrides the player's coins and the Hanami/Tsukimi rule.
 */
using UnityEngine;

public class LevelSpecificities {

    public LevelSpecificities() { }

    /// <summary>
    /// Levels 0 to 3 play 3 rounds, levels 4 to 39 play 6, and level 40 and above play 12.
    /// </summary>
    public static int NbRounds(int level)
    {
        if (Save.IsTutorial())
            return 3;

        if (level <= 3)
            return 3;
        if (level >= 40)
            return 12;
        else
            return 6;
    }

    public static int NbCoinsPlayer(int level)
    {
        if (Save.IsTutorial())
            return 30;
        // A challenge game starts the player with no coins; this is checked after the tutorial.
        if(KoiKoiController.instance != null && KoiKoiController.instance.koiKoiChallenge != null)
            return 0;

        if (level <= 7)
            return 30;
        if (level <= 19)
            return 50;
        if (level <= 35)
            return 75;
        else
            return 100;
    }

    public static int NbCoinsOpponent(int level)
    {
        if (Save.IsTutorial())
            return 30;

        // Opponent coins rise in steps: for example, level 10 gives 50, level 15 gives 51 and
        // level 40 gives 101.
        if (level <= 7)
            return 30;
        if (level <= 11)
            return 50;
        if (level <= 19)
            return 51;
        if (level <= 23)
            return 75;
        if (level <= 35)
            return 80;
        if (level <= 43)
            return 101;
        else
            return 150;
    }

    public static bool HanamiAndTsukimi(int level)
    {
        if(Save.IsTutorial())
            return true;
        if(KoiKoiController.instance != null && KoiKoiController.instance.koiKoiChallenge != null)
            return true;

        // Outside the tutorial and challenge games, these yakus are disabled only for levels 16
        // through 31.
        if (level > 15 && level < 32)
            return false;

        return true;
    }

    public static bool OyaKen(int level)
    {
        if (Save.IsTutorial())
            return false;

        // Applies from level 28 on, and never in the tutorial.
        if (level >= 28)
            return true;

        return false;
    }

    public static string Rules(int level)
    {
        string rules = string.Empty;

        if(Save.IsTutorial())
            rules = "Tutorial";

        else {
            // The number shown is level + 1, so level 0 displays as "Level 1".
            rules = 
                "Level " + (level + 1) + "\n" + 
                NbRounds(level) + " rounds" + "\n" + 
                Lang.Str("your_coins") + ":" + NbCoinsPlayer(level) + " " + Lang.Str("opponent") + ":" + NbCoinsOpponent(level)
            ;
            rules += "\n" + Lang.Str("tsukimi_and_hanami") + ":";
            if (HanamiAndTsukimi(level)) {
                rules += Lang.Str("yes");
            } else {
                rules += Lang.Str("no");
            }

            if (OyaKen(level)) {
                rules += "\n" + Lang.Str("oya_no_yaku");
            }
        }

        return rules;
    }
}

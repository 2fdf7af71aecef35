// The KoiKoi scene: a level against the AI or the tutorial (the table of KoiKoiParts.Game), with the
// tutorial's popups. The tutorial's deck is not shuffled, so the deck order below is its script; the
// levels shuffle it.
using UnityEngine;

public static class KoiKoiScene
{
    // The tutorial's script. The oya draw: you 1 (January), the AI 45 (December): you are oya. The same
    // deck is then dealt again: hands you 1 28 24 15 38 23 18 34 / AI 45 44 22 12 33 7 21 43, table
    // 30 25 26 27 4 6 10 42. 28 takes 30; the draw 5 meets 4 and 6 (choose one); the AI plays 7 (takes
    // the other), draws 47; 24 takes the three July cards (hiki); the draw 9 takes 10; the AI plays 43
    // (takes 42), draws 2; you play 1 on 2 and draw 46 onto 47: red ribbons and five ribbons, 7 points.
    // After a koi-koi, whatever you play, nobody makes another yaku and the round ends with your hand.
    public static readonly int[] TutorialDeck = {
        1, 45, 28, 44, 24, 22, 15, 12, 38, 33, 23, 7, 18, 21, 34, 43,
        30, 25, 26, 27, 4, 6, 10, 42,
        5, 47, 9, 2, 46,
        16, 36, 20, 19, 11, 40, 14, 39, 35, 3, 31,
        0, 37, 8, 32, 29, 13, 17, 41
    };

    public static void Build()
    {
        KoiKoiParts.Table table = KoiKoiParts.Game(TutorialDeck, false);
        table.controller.tutorialPanel = TutorialPanel(table.canvas);
    }

    /// <summary>The tutorial panel: its sound, and the popups Tutorial1 ... Tutorial24 (Txt, a click on it
    /// goes on), hidden.</summary>
    static GameObject TutorialPanel(Transform canvas)
    {
        GameObject panel = Kit.UI("TutorialPanel", canvas);
        panel.AddComponent<AudioSource>().clip = Kit.Clip("tutorial_popup");
        for (int i = 1; i <= 24; i++) {
            GameObject popup = Kit.Img("Tutorial" + i, panel.transform, "tutorial_popup", false).gameObject;
            popup.AddComponent<PanelTutorial>();
            Kit.Label("Txt", popup.transform);
        }
        return panel;
    }
}

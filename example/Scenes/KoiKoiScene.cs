// The KoiKoi scene: a level against the AI (the table of KoiKoiParts.Game with the deck in id order).
public static class KoiKoiScene
{
    public static void Build()
    {
        KoiKoiParts.Game(Kit.Range(48), false);
    }
}

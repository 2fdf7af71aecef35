/*
 * The languages the game can be shown in. The value is the index saved by Save.SaveLang and
 * shown in the options dropdown, so EN must stay 0 (the default) and FR 1.
 */
public enum Languages {
    EN,
    FR
}

/// <summary>
/// Names the scoring combinations; the members take the values 0 through 11 in the order listed.
/// </summary>
public enum Yaku {
    Kasu,
    Tanzaku,
    Tane,
    Aotan,
    Akatan,
    InoShikaCho,
    TsukimiDeIppai,
    HanamiDeIppai,
    Goko,
    AmeShiko,
    Shiko,
    Sanko
}

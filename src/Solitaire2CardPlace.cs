/// <summary>
/// Where a solitaire-2 card sits; the waste pile sets Waste only once a card's move finishes.
/// </summary>
public enum Solitaire2CardPlace {
    Deck,
    Column,
    Foundation,
    Waste
}

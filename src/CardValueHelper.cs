/// <summary>
/// Maps a card id to its points through fixed id lists: 20, 10 or 5 for the ids listed, and 1 for
/// every other id, negative or unknown ones included. For example, id 32 gives 5.
/// </summary>
public class CardValueHelper
{
    public static int Value(int cardId)
    {
        int points = 0;

        switch (cardId)
        {
            // Brights
            case 0: case 8: case 28: case 41: case 44:
                points = 20;
                break;
            
            // Animals
            case 5: case 13: case 17: case 21: case 25: case 29: case 33: case 37: case 42:
                points = 10;
                break;

            // Ribbons
            case 1: case 4: case 9: case 12: case 16: case 20: case 24: case 32: case 36: case 40:
                points = 5;
                break;

            default:
                points = 1;
                break;
        }

        return points;
    }
}

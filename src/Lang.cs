/*
 * Holds every text the scripts show, in English and in French, as two plain tables keyed by the
 * same language keys. Str looks a key up in the current language, loading it from Save.Lang the
 * first time; Update reloads it after the options change it. An empty key gives an empty text and
 * an unknown key gives the key itself, so a missing entry shows up on screen as its key.
 */
using System.Collections.Generic;

/// <summary>
/// Works as a static lookup with no instance. The two tables below are built once, when the class
/// is first touched, and are never changed afterwards, so the only state that moves is which table
/// current points at. Keys are compared with the default string comparer, which is ordinal and
/// case-sensitive: "yes" finds "Yes" in EN, but "Yes" finds nothing and comes back as itself. A key
/// has to exist in both EN and FR. One that is only in EN shows its text in English, and shows its
/// bare key once French is chosen.
/// </summary>
public static class Lang {
    /// <summary>
    /// Null until the first Str or Update call; then EN or FR.
    /// </summary>
    static Dictionary<string, string> current;

    /// <summary>
    /// Reads the saved language again. Any value other than FR falls back to English.
    /// </summary>
    public static void Update() {
        // Save.Lang() is compared with the enum's int value, which is 1 for FR, so only a saved 1
        // selects French. A saved 0 gives English, and so do out-of-range values such as 2 or -1,
        // which keeps Str working even when the saved number is unexpected. Only the reference in
        // current is swapped. Strings that Str already returned, and that are shown on screen,
        // keep the old language until their callers ask Str again. Calling Update twice in a row
        // just assigns the same table again.
        if (Save.Lang() == (int)Languages.FR)
            current = FR;
        else
            current = EN;
    }

    /// <summary>
    /// Gets a text in three steps: an empty or null key ends at once, the table is loaded if no
    /// language has been chosen yet, and then one dictionary lookup either returns the stored text
    /// or hands back the key. Example with French saved: the first Str("your_turn") finds current
    /// null, Update sets it to FR, and the lookup returns "À vous !". A later Str("Your_turn")
    /// misses because of the capital letter and returns "Your_turn" as given. The result is never
    /// null, since neither table holds a null text.
    /// </summary>
    public static string Str(string key) {
        // This check has to come before the lookup, because Dictionary.TryGetValue throws
        // ArgumentNullException for a null key; without it, Str(null) would throw instead of
        // giving an empty text. An empty or null key also returns before the lazy load, so current
        // can still be null after any number of such calls.
        if (string.IsNullOrEmpty(key))
            return string.Empty;

        // Lazy load: the saved language is read only on the first lookup with a non-empty key.
        // After that, current is not reread, so a language saved later is not picked up until
        // Update is called. Code that changes the saved language has to call Update next, or every
        // Str call keeps giving the previous language.
        if (current == null)
            Update();

        string text;
        // TryGetValue does the lookup once and fills text only on a hit, so no separate
        // ContainsKey check is needed. Reading with the indexer alone would throw
        // KeyNotFoundException for a key missing from the table.
        if (current.TryGetValue(key, out text))
            return text;

        // Reached when the key is missing from the current table. There is no fallback from French
        // to English, so a key present only in EN still comes back raw when French is chosen.
        // Example: Str("tutorial_25") returns "tutorial_25" in both languages, since both tables
        // stop at tutorial_24.
        return key;
    }

    /// <summary>
    /// English texts, keyed by the same strings as FR, so a key that is added or renamed has to
    /// change in both tables. Every key must be unique within a table. The collection initializer
    /// calls Add for each pair, and a repeated key throws ArgumentException while the static fields
    /// are being set up. That surfaces as a TypeInitializationException the first time Lang is
    /// used, and then no text at all can be read. The month keys January to December are spelled
    /// like the Month names, and a \n inside a text is a line break in what is shown.
    /// </summary>
    static readonly Dictionary<string, string> EN = new Dictionary<string, string>() {
        // Home menu and options
        { "choose_a_level", "Choose a level" },
        { "play_koikoi", "Play" },
        { "tutorial", "Tutorial" },
        { "multiplayer", "Multiplayer" },
        { "solitaire", "Solitaire" },
        { "other_games", "More games" },
        { "thx_iap", "Thank you for your purchase! Ads are now removed." },
        { "language", "Language" },
        { "music_volume", "Music" },
        { "sound_volume", "Sound effects" },
        { "ambiance_volume", "Ambient sounds" },
        { "do_you_like_this_app", "Do you like this game?" },
        { "i_like_this_app", "Yes, I like it!" },
        { "there_is_a_problem", "There is a problem" },
        { "feedback_thank_you", "Thank you! Would you like to tell others about it?" },
        { "leave_a_review_on_GP", "Leave a review" },
        { "share_with_facebook", "Share with friends" },
        { "share_with_twitter", "Post a message" },
        { "rate_popup_text", "Enjoying the game? Please take a moment to rate it. Thank you!" },
        { "rate_popup_rate_btn", "Rate it" },
        { "rate_popup_no_rate_btn", "Not now" },

        // Common
        { "yes", "Yes" },
        { "no", "No" },
        { "nonono", "No" },
        { "leave_the_game", "Leave the game?" },
        { "rules", "Rules" },
        { "coins", "coins" },
        { "you", "You" },
        { "you_win", "You win!" },
        { "you_lose", "You lose!" },

        // Level rules (home screen)
        { "your_coins", "Your coins" },
        { "opponent", "Opponent" },
        { "tsukimi_and_hanami", "Tsukimi & Hanami" },
        { "oya_no_yaku", "Round without yaku: 6 coins for the oya" },

        // Koi-Koi game
        { "your_turn", "Your turn!" },
        { "choose_a_card", "Choose a card" },
        { "explications", "Stop to win your points now, or call Koi-Koi to keep playing. Each Koi-Koi raises the multiplier, but if your opponent makes a yaku first, they can win the round." },
        { "view_cards", "View cards" },
        { "victory", "Victory!" },
        { "defeat", "Defeat" },
        { "draw", "Draw" },
        { "congratulations", "Congratulations!" },
        { "your_opponent_has_left_the_game", "Your opponent has left the game." },

        // Koi-Koi help panel
        { "yaku_table", "Yaku (scoring combinations)" },
        { "description_Kasu", "10 plains: 1 pt, +1 pt for each extra plain." },
        { "description_Tanzaku", "5 ribbons: 1 pt, +1 pt for each extra ribbon." },
        { "description_Tane", "5 animals: 1 pt, +1 pt for each extra animal." },
        { "description_Aotan", "The 3 blue ribbons of June, September and October: 6 pts." },
        { "description_Akatan", "The 3 red poem ribbons of January, February and March: 6 pts." },
        { "description_InoShikaCho", "Boar, deer and butterflies: 5 pts." },
        { "description_TsukimiDeIppai", "The moon and the sake cup: 3 pts, when the level allows it." },
        { "description_HanamiDeIppai", "The cherry curtain and the sake cup: 3 pts, when the level allows it." },
        { "description_Goko", "The 5 brights: 15 pts." },
        { "description_AmeShiko", "4 brights including the rain card: 8 pts." },
        { "description_Shiko", "4 brights without the rain card: 10 pts." },
        { "description_Sanko", "3 brights without the rain card: 6 pts." },
        { "the_cards", "The cards" },
        { "nbcards_Brights", "5 brights" },
        { "nbcards_Animals", "9 animals" },
        { "nbcards_Ribbons", "10 ribbons" },
        { "nbcards_Plains", "24 plains, 1 point each" },
        { "description_Brights", "20 points each" },
        { "description_Animals", "10 points each" },
        { "description_Ribbons", "5 points each" },
        { "sake_card", "The sake cup" },
        { "sake_description", "It counts as an animal and also as a plain. With the moon or the cherry curtain, it makes a 3-point yaku." },
        { "cards_by_months", "Cards by month" },
        { "January", "January" },
        { "February", "February" },
        { "March", "March" },
        { "April", "April" },
        { "May", "May" },
        { "June", "June" },
        { "July", "July" },
        { "August", "August" },
        { "September", "September" },
        { "October", "October" },
        { "November", "November" },
        { "December", "December" },

        // Koi-Koi challenge
        { "challenge_info", "Play game after game against opponents of random levels and collect as many coins as you can.\nYou start with 20 narutomakis and each card you play from your hand costs 1. Your yaku earn you narutomakis (50 at most); your opponent's yaku take some away.\nThe challenge ends when you have none left." },
        { "rewarded_ad_popup_title", "No narutomakis left! Watch a video to get 10 more and keep playing?" },
        { "resume_challenge", "Resume your challenge?" },
        { "start_new_game", "New game" },
        { "continue", "Continue" },

        // Koi-Koi tutorial
        { "tutorial_1", "Your opponent starts a game of Koi-Koi against you! Tap these messages to move on." },
        { "tutorial_2", "You begin the round. A game is played over several rounds." },
        { "tutorial_3", "Oya: to decide who plays first, each player draws a card. The earlier month in the year makes its player the oya, who starts. Then each player gets 8 cards and 8 more are laid face up on the table." },
        { "tutorial_4", "Here are the players' hands: 8 cards each. You can see your cards; your opponent's stay hidden." },
        { "tutorial_5", "Each turn starts with one card played from your hand. A card can win you one or more cards of the same month." },
        { "tutorial_6", "This is the deck. After playing a card from your hand, you turn over its top card." },
        { "tutorial_7", "And this is the ba: the cards laid face up on the table. They are there to be won." },
        { "tutorial_8", "Goal of the game: win cards by matching their months, and gather them into yaku (scoring combinations) to take coins from your opponent." },
        { "tutorial_9", "Play your first card! Tap a card of your hand that has the same month as a card on the table." },
        { "tutorial_10", "The table card of the same month is shown. Tap your card again to lay it on that card: both cards are yours." },
        { "tutorial_11", "Then draw a card from the deck. Tap to turn it over." },
        { "tutorial_12", "The drawn card has the same month as cards on the table. Tap to lay it there and take a card of that month." },
        { "tutorial_13", "Well chosen! Now your opponent plays. After each card played from the hand, a card is drawn from the deck again, whether it matches or not." },
        { "tutorial_14", "This time the drawn card is different: no card on the table has its month, so it stays on the table. When it matches, the chosen card and the card it lands on go to the winnings." },
        { "tutorial_15", "Your turn! Tap the card of your hand whose month has three cards on the table." },
        { "tutorial_16", "Three cards of this month are on the table: tap your card again to lay it on them and win all four at once!" },
        { "tutorial_17", "All four cards of this month are yours. Remember: when no card of your hand matches the table, you must lay one on the table." },
        { "tutorial_18", "Now draw the first card of the deck, as after every card played from the hand." },
        { "tutorial_19", "Tap again to turn it over. If it matches a table card, you win both; if not, it stays on the table." },
        { "tutorial_20", "Your turn: lay a card of your hand on a table card of the same month." },
        { "tutorial_21", "You have made 7 points! Stop to take them now, or call Koi-Koi to keep playing and try for another yaku?" },
        { "tutorial_22", "With Koi-Koi, the count is put on hold and you keep playing. Each Koi-Koi raises the multiplier, but if your opponent makes a yaku first, they can win the round." },
        { "tutorial_23", "Tip: you can rearrange your hand by tapping on it." },
        { "tutorial_24", "No card can be matched any more, so you finish the round." },

        // Sutda
        { "sutda_rules", "Sutda rules" },
        { "sutda_rules_text", "Each player starts with 1000 coins. The deck has 20 cards: two for each month from January to October.\n\nAt the start of a round, everyone puts the starting bet in the pot: 10 coins, 20 from the 6th round, 50 from the 11th, then twice as much every 5 rounds. Each player gets 2 cards and looks at the first one. The dealer bets 10 coins, then each player in turn gives up, follows (matches the highest bet) or raises (doubles it). When everyone has answered the last bet, the first cards are shown, you look at your second card, and a second betting turn is played the same way.\n\nThen all cards are revealed and the best combination takes the pot; equal hands share it. A player who wins alone with a pair or better also gets a bonus from each defeated player still in the game.\n\nCombinations, from best to worst: the March and August brights together; pairs of the same month, from October down to January; special pairs such as January-February, January-April, April-October, January-October and April-June. Any other hand is worth the last digit of the sum of its two months: 9 is the best, 0 the worst.\n\nA player with no coins left is out. Be the last one at the table to win!" },
        { "combinations", "Combinations" },
        { "everyone_put", "Everyone puts" },
        { "first_auction", "First betting turn" },
        { "second_auction", "Second betting turn" },
        { "bet", "Bets" },
        { "add", "add" },
        { "follow_btn", "Follow" },
        { "giveup_btn", "Give up" },
        { "outbid_btn", "Raise" },
        { "follow", "Follows" },
        { "giveup", "Gives up" },
        { "outbid", "Raises" },
        { "you_take_the_bids", "You take the pot" },
        { "takes_the_bids", "takes the pot" },
        { "take_the_bids", "share the pot" },
        { "defeated_players_still_in_game_must_give", "Each defeated player still in the game must give" },
        { "to_the_winner", "to the winner" },

        // Solitaires
        { "solitaire_rules", "Solitaire rules" },
        { "solitaire_rules_text", "44 cards are dealt face down in 11 columns of 4; the 4 others make the draw pile. Each column must end up holding the four cards of one month, November excepted.\n\nA card is turned over from the pile. Tap a face-down card in the column of its month; the first card of a month may go in any column no other month has taken yet. Your card takes that place face up, and the card it replaces goes into the pile.\n\nNovember cards are set aside as soon as they appear. The game ends when all four have been found: you win if every column is complete." },
        { "november_cards", "November cards are set aside." },
        { "solitaire2_rules", "Goal: build four piles, each from January up to December.\n\nThe cards are dealt in columns and the last card of each column is face up. In a column, a card goes on a face-up card of the next month (February on March, for example), and only a December card can fill an empty column. A card moves together with the cards lying on it. Tap a face-down card at the end of a column to turn it over.\n\nTap the deck to draw 3 cards. When it is empty, tap it again to take back the drawn cards.\n\nThe four piles start with a January card and go up one month at a time.\n\nPoints: 5 for turning a card over or for moving a drawn card to a column, 10 for each card put on a pile, and a time bonus at the end: the faster you finish, the more you score." },
        { "success", "Wins:" },
        { "percent_completed", "% completed" },
        { "new_record", "New record!" },
        { "best_score", "Best score:" }
    };

    /// <summary>
    /// French texts for the same keys, in the same order and groups as EN, which makes a missing or
    /// extra key easy to spot side by side. The values follow French typography, with a space
    /// before ":", "!" and "?". They use accented letters such as é and à, so the source file must
    /// be saved in an encoding that keeps them. The numbers in the rule texts match those of the
    /// English texts (20 narutomakis, 1000 coins, 44 cards) and have to be changed in both tables
    /// together.
    /// </summary>
    static readonly Dictionary<string, string> FR = new Dictionary<string, string>() {
        // Home menu and options
        { "choose_a_level", "Choisissez un niveau" },
        { "play_koikoi", "Jouer" },
        { "tutorial", "Tutoriel" },
        { "multiplayer", "Multijoueur" },
        { "solitaire", "Solitaire" },
        { "other_games", "Autres jeux" },
        { "thx_iap", "Merci pour votre achat ! Les publicités sont supprimées." },
        { "language", "Langue" },
        { "music_volume", "Musique" },
        { "sound_volume", "Effets sonores" },
        { "ambiance_volume", "Ambiance" },
        { "do_you_like_this_app", "Vous aimez ce jeu ?" },
        { "i_like_this_app", "Oui, j'aime !" },
        { "there_is_a_problem", "Il y a un problème" },
        { "feedback_thank_you", "Merci ! Voulez-vous en parler autour de vous ?" },
        { "leave_a_review_on_GP", "Laisser un avis" },
        { "share_with_facebook", "Partager avec vos amis" },
        { "share_with_twitter", "Publier un message" },
        { "rate_popup_text", "Le jeu vous plaît ? Prenez un instant pour le noter. Merci !" },
        { "rate_popup_rate_btn", "Noter" },
        { "rate_popup_no_rate_btn", "Plus tard" },

        // Common
        { "yes", "Oui" },
        { "no", "Non" },
        { "nonono", "Non" },
        { "leave_the_game", "Quitter la partie ?" },
        { "rules", "Règles" },
        { "coins", "pièces" },
        { "you", "Vous" },
        { "you_win", "Gagné !" },
        { "you_lose", "Perdu !" },

        // Level rules (home screen)
        { "your_coins", "Vos pièces" },
        { "opponent", "Adversaire" },
        { "tsukimi_and_hanami", "Tsukimi et Hanami" },
        { "oya_no_yaku", "Manche sans yaku : 6 pièces pour l'oya" },

        // Koi-Koi game
        { "your_turn", "À vous !" },
        { "choose_a_card", "Choisissez une carte" },
        { "explications", "Arrêtez pour gagner vos points maintenant, ou annoncez Koi-Koi pour continuer. Chaque Koi-Koi augmente le multiplicateur, mais si l'adversaire fait un yaku avant vous, il peut remporter la manche." },
        { "view_cards", "Voir les cartes" },
        { "victory", "Victoire !" },
        { "defeat", "Défaite" },
        { "draw", "Égalité" },
        { "congratulations", "Félicitations !" },
        { "your_opponent_has_left_the_game", "Votre adversaire a quitté la partie." },

        // Koi-Koi help panel
        { "yaku_table", "Les yaku (combinaisons)" },
        { "description_Kasu", "10 cartes simples : 1 pt, +1 pt par carte simple en plus." },
        { "description_Tanzaku", "5 rubans : 1 pt, +1 pt par ruban en plus." },
        { "description_Tane", "5 animaux : 1 pt, +1 pt par animal en plus." },
        { "description_Aotan", "Les 3 rubans bleus de juin, septembre et octobre : 6 pts." },
        { "description_Akatan", "Les 3 rubans rouges à poème de janvier, février et mars : 6 pts." },
        { "description_InoShikaCho", "Le sanglier, le cerf et les papillons : 5 pts." },
        { "description_TsukimiDeIppai", "La lune et la coupe de saké : 3 pts, si le niveau le permet." },
        { "description_HanamiDeIppai", "Le rideau de cerisiers et la coupe de saké : 3 pts, si le niveau le permet." },
        { "description_Goko", "Les 5 lumières : 15 pts." },
        { "description_AmeShiko", "4 lumières dont la carte de la pluie : 8 pts." },
        { "description_Shiko", "4 lumières sans la carte de la pluie : 10 pts." },
        { "description_Sanko", "3 lumières sans la carte de la pluie : 6 pts." },
        { "the_cards", "Les cartes" },
        { "nbcards_Brights", "5 lumières" },
        { "nbcards_Animals", "9 animaux" },
        { "nbcards_Ribbons", "10 rubans" },
        { "nbcards_Plains", "24 cartes simples, 1 point chacune" },
        { "description_Brights", "20 points chacune" },
        { "description_Animals", "10 points chacun" },
        { "description_Ribbons", "5 points chacun" },
        { "sake_card", "La coupe de saké" },
        { "sake_description", "Elle compte comme un animal et aussi comme une carte simple. Avec la lune ou le rideau de cerisiers, elle forme un yaku de 3 points." },
        { "cards_by_months", "Les cartes par mois" },
        { "January", "Janvier" },
        { "February", "Février" },
        { "March", "Mars" },
        { "April", "Avril" },
        { "May", "Mai" },
        { "June", "Juin" },
        { "July", "Juillet" },
        { "August", "Août" },
        { "September", "Septembre" },
        { "October", "Octobre" },
        { "November", "Novembre" },
        { "December", "Décembre" },

        // Koi-Koi challenge
        { "challenge_info", "Enchaînez les parties contre des adversaires de niveau aléatoire et amassez le plus de pièces possible.\nVous commencez avec 20 narutomakis et chaque carte jouée de votre main en coûte 1. Vos yaku vous en rapportent (50 au maximum), ceux de l'adversaire vous en font perdre.\nLe défi s'arrête quand il ne vous en reste plus." },
        { "rewarded_ad_popup_title", "Plus de narutomakis ! Regarder une vidéo pour en obtenir 10 et continuer ?" },
        { "resume_challenge", "Reprendre votre défi ?" },
        { "start_new_game", "Nouvelle partie" },
        { "continue", "Continuer" },

        // Koi-Koi tutorial
        { "tutorial_1", "L'adversaire débute une partie de Koi-Koi contre vous ! Touchez ces messages pour avancer." },
        { "tutorial_2", "Vous débutez la manche. Une partie se joue en plusieurs manches." },
        { "tutorial_3", "Oya : pour savoir qui commence, chaque joueur tire une carte. Le mois le plus tôt dans l'année désigne l'oya, qui joue en premier. Ensuite, chaque joueur reçoit 8 cartes et 8 autres sont posées face visible sur la table." },
        { "tutorial_4", "Voici les mains des joueurs : 8 cartes chacun. Vous voyez vos cartes, celles de l'adversaire restent cachées." },
        { "tutorial_5", "Chaque tour commence par une carte jouée de votre main. Une carte peut vous faire gagner une ou plusieurs cartes du même mois." },
        { "tutorial_6", "Voici la pioche. Après avoir joué une carte de votre main, vous retournez la carte du dessus." },
        { "tutorial_7", "Et voici le ba : les cartes posées face visible sur la table. Elles sont à gagner." },
        { "tutorial_8", "But du jeu : gagner des cartes en associant les mois, et les réunir en yaku (combinaisons) pour prendre des pièces à l'adversaire." },
        { "tutorial_9", "Jouez votre première carte ! Touchez une carte de votre main du même mois qu'une carte de la table." },
        { "tutorial_10", "La carte de la table du même mois est indiquée. Touchez à nouveau votre carte pour la poser dessus : les deux cartes sont à vous." },
        { "tutorial_11", "Piochez ensuite une carte. Touchez pour la retourner." },
        { "tutorial_12", "La carte piochée est du même mois que des cartes de la table. Touchez pour la poser et remporter une carte de ce mois." },
        { "tutorial_13", "Bien choisi ! Au tour de l'adversaire. Après chaque carte jouée de la main, on pioche à nouveau une carte, qu'elle corresponde ou non." },
        { "tutorial_14", "Cette fois, la carte piochée est différente : aucune carte de la table n'a son mois, elle reste donc sur la table. Quand elle correspond, la carte choisie et la carte recouverte vont dans les gains." },
        { "tutorial_15", "À vous ! Touchez la carte de votre main dont le mois a trois cartes sur la table." },
        { "tutorial_16", "Trois cartes de ce mois sont sur la table : touchez à nouveau votre carte pour la poser dessus et gagner les quatre d'un coup !" },
        { "tutorial_17", "Les quatre cartes de ce mois sont à vous. Retenez : quand aucune carte de votre main ne correspond à la table, vous devez en poser une sur la table." },
        { "tutorial_18", "Piochez maintenant la première carte de la pioche, comme après chaque carte jouée de la main." },
        { "tutorial_19", "Touchez à nouveau pour la retourner. Si elle correspond à une carte de la table, vous gagnez les deux ; sinon, elle reste sur la table." },
        { "tutorial_20", "À vous : posez une carte de votre main sur une carte de la table du même mois." },
        { "tutorial_21", "Vous avez fait 7 points ! Arrêter pour les prendre maintenant, ou annoncer Koi-Koi pour continuer et tenter un autre yaku ?" },
        { "tutorial_22", "Avec Koi-Koi, le décompte est suspendu et vous continuez à jouer. Chaque Koi-Koi augmente le multiplicateur, mais si l'adversaire fait un yaku avant vous, il peut remporter la manche." },
        { "tutorial_23", "Astuce : vous pouvez réarranger votre main en touchant dessus." },
        { "tutorial_24", "Plus aucune carte ne peut être associée : vous finissez donc la manche." },

        // Sutda
        { "sutda_rules", "Règles du Sutda" },
        { "sutda_rules_text", "Chaque joueur commence avec 1000 pièces. Le paquet compte 20 cartes : deux pour chaque mois, de janvier à octobre.\n\nAu début d'une manche, chacun met la mise de départ dans le pot : 10 pièces, 20 dès la 6e manche, 50 dès la 11e, puis deux fois plus toutes les 5 manches. Chaque joueur reçoit 2 cartes et regarde la première. Le donneur mise 10 pièces, puis chaque joueur à son tour se couche, suit (égale la plus forte mise) ou relance (la double). Quand tous ont répondu à la dernière mise, les premières cartes sont montrées, vous regardez votre seconde carte, et un second tour d'enchères se joue de la même façon.\n\nToutes les cartes sont alors révélées et la meilleure combinaison remporte le pot ; les mains égales se le partagent. Un joueur qui gagne seul avec une paire ou mieux reçoit aussi un bonus de chaque perdant encore en jeu.\n\nCombinaisons, de la meilleure à la moins bonne : les lumières de mars et d'août ensemble ; les paires du même mois, d'octobre à janvier ; des paires spéciales comme janvier-février, janvier-avril, avril-octobre, janvier-octobre et avril-juin. Toute autre main vaut le dernier chiffre de la somme de ses deux mois : 9 est le meilleur, 0 le moins bon.\n\nUn joueur sans pièces est éliminé. Restez le dernier à la table pour gagner !" },
        { "combinations", "Combinaisons" },
        { "everyone_put", "Tout le monde mise" },
        { "first_auction", "Premier tour d'enchères" },
        { "second_auction", "Second tour d'enchères" },
        { "bet", "Mise" },
        { "add", "ajouter" },
        { "follow_btn", "Suivre" },
        { "giveup_btn", "Se coucher" },
        { "outbid_btn", "Relancer" },
        { "follow", "Suit" },
        { "giveup", "Se couche" },
        { "outbid", "Relance" },
        { "you_take_the_bids", "Vous remportez le pot" },
        { "takes_the_bids", "remporte le pot" },
        { "take_the_bids", "se partagent le pot" },
        { "defeated_players_still_in_game_must_give", "Chaque perdant encore en jeu doit donner" },
        { "to_the_winner", "au gagnant" },

        // Solitaires
        { "solitaire_rules", "Règles du solitaire" },
        { "solitaire_rules_text", "44 cartes sont distribuées face cachée en 11 colonnes de 4 ; les 4 autres forment la pioche. Chaque colonne doit finir par réunir les quatre cartes d'un même mois, sauf novembre.\n\nUne carte est retournée depuis la pioche. Touchez une carte face cachée dans la colonne de son mois ; la première carte d'un mois peut aller dans toute colonne qu'aucun autre mois n'a encore prise. Votre carte prend cette place face visible, et la carte remplacée rejoint la pioche.\n\nLes cartes de novembre sont mises de côté dès qu'elles apparaissent. La partie s'arrête quand les quatre sont trouvées : vous gagnez si toutes les colonnes sont complètes." },
        { "november_cards", "Les cartes de novembre sont mises de côté." },
        { "solitaire2_rules", "But : construire quatre piles, chacune de janvier à décembre.\n\nLes cartes sont distribuées en colonnes et la dernière carte de chaque colonne est face visible. Dans une colonne, une carte se pose sur une carte face visible du mois suivant (février sur mars, par exemple), et seule une carte de décembre peut remplir une colonne vide. Une carte se déplace avec les cartes posées sur elle. Touchez une carte face cachée au bout d'une colonne pour la retourner.\n\nTouchez la pioche pour tirer 3 cartes. Quand elle est vide, touchez-la à nouveau pour reprendre les cartes tirées.\n\nLes quatre piles commencent par une carte de janvier et montent d'un mois à la fois.\n\nPoints : 5 pour retourner une carte ou pour placer une carte tirée dans une colonne, 10 par carte posée sur une pile, et un bonus de temps à la fin : plus vous finissez vite, plus vous marquez." },
        { "success", "Victoires :" },
        { "percent_completed", "% réalisé" },
        { "new_record", "Nouveau record !" },
        { "best_score", "Meilleur score :" }
    };
}

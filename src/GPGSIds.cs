/// <summary>
/// Holds string identifiers for Play Games achievements, events and leaderboards as constants,
/// mixed in one list and told apart only by their achievement_, event_ and leaderboard_ name
/// prefixes.
/// </summary>
public static class GPGSIds
{
    /// <summary>
    /// Entries are not grouped by kind, so find one by its prefix and name, not by its position.
    /// </summary>
    public const string achievement_koikoi_fan = "YOUR_ACHIEVEMENT_KOIKOI_FAN_ID";
    public const string achievement_tsukimi_de_ippai = "YOUR_ACHIEVEMENT_TSUKIMI_DE_IPPAI_ID";
    public const string achievement_goko = "YOUR_ACHIEVEMENT_GOKO_ID";
    public const string achievement_koikoi_winner = "YOUR_ACHIEVEMENT_KOIKOI_WINNER_ID";
    public const string achievement_koikoi_combo = "YOUR_ACHIEVEMENT_KOIKOI_COMBO_ID";
    public const string achievement_super_challenge = "YOUR_ACHIEVEMENT_SUPER_CHALLENGE_ID";
    public const string achievement_stopper = "YOUR_ACHIEVEMENT_STOPPER_ID";
    public const string achievement_super_score = "YOUR_ACHIEVEMENT_SUPER_SCORE_ID";
    public const string achievement_animals = "YOUR_ACHIEVEMENT_ANIMALS_ID";
    public const string achievement_i_have_played_online = "YOUR_ACHIEVEMENT_I_HAVE_PLAYED_ONLINE_ID";
    public const string achievement_inoshikacho = "YOUR_ACHIEVEMENT_INOSHIKACHO_ID";
    public const string achievement_koikoi_beginner = "YOUR_ACHIEVEMENT_KOIKOI_BEGINNER_ID";
    public const string achievement_the_moon = "YOUR_ACHIEVEMENT_THE_MOON_ID";
    /// <summary>
    /// An event key; the events client declared alongside increments events by a step count rather
    /// than unlocking them.
    /// </summary>
    public const string event_level_completed = "YOUR_EVENT_LEVEL_COMPLETED_ID";
    public const string achievement_koikoi_expert = "YOUR_ACHIEVEMENT_KOIKOI_EXPERT_ID";
    public const string achievement_hiki = "YOUR_ACHIEVEMENT_HIKI_ID";
    public const string achievement_bluffer = "YOUR_ACHIEVEMENT_BLUFFER_ID";
    public const string achievement_challenge_accepted = "YOUR_ACHIEVEMENT_CHALLENGE_ACCEPTED_ID";
    public const string achievement_online_koikoi_expert = "YOUR_ACHIEVEMENT_ONLINE_KOIKOI_EXPERT_ID";
    /// <summary>
    /// One of two leaderboard keys; the other is leaderboard_coins_koikoi_challenge further down.
    /// </summary>
    public const string leaderboard_games_koikoi_challenge = "YOUR_LEADERBOARD_GAMES_KOIKOI_CHALLENGE_ID";
    public const string achievement_hanami_de_ippai = "YOUR_ACHIEVEMENT_HANAMI_DE_IPPAI_ID";
    public const string achievement_koikoi_koikoi_koikoi = "YOUR_ACHIEVEMENT_KOIKOI_KOIKOI_KOIKOI_ID";
    public const string achievement_koikoi_master = "YOUR_ACHIEVEMENT_KOIKOI_MASTER_ID";
    public const string achievement_ribbons = "YOUR_ACHIEVEMENT_RIBBONS_ID";
    public const string achievement_a_big_challenge = "YOUR_ACHIEVEMENT_A_BIG_CHALLENGE_ID";
    public const string achievement_true_card_player = "YOUR_ACHIEVEMENT_TRUE_CARD_PLAYER_ID";
    public const string achievement_a_good_start = "YOUR_ACHIEVEMENT_A_GOOD_START_ID";
    /// <summary>
    /// The second and last event key in the list.
    /// </summary>
    public const string event_koikoi_challenge_coins_collected = "YOUR_EVENT_KOIKOI_CHALLENGE_COINS_COLLECTED_ID";
    public const string leaderboard_coins_koikoi_challenge = "YOUR_LEADERBOARD_COINS_KOIKOI_CHALLENGE_ID";
    public const string achievement_its_all_about_luck = "YOUR_ACHIEVEMENT_ITS_ALL_ABOUT_LUCK_ID";
    public const string achievement_its_about_luck_in_part = "YOUR_ACHIEVEMENT_ITS_ABOUT_LUCK_IN_PART_ID";
}

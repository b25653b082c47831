/// <summary>
/// Despite its name, holds only compile-time string constants and has no methods. The constants key
/// leaderboards for letter-count modes from one to six letters, plus a mixed mode and a super
/// league. Alongside them are achievement keys: the fours to the nines, tap star and tap star plus,
/// fast fingers, the 1000 league, champion and expert. The expert constant has the same name and
/// value as the one in GPGSIds. Because the values are const, they are copied into callers at
/// compile time, so changing one requires recompiling every user.
/// </summary>
public static class LeaderboardManager {

    public const string achievement_the_eights = "ACHIEVEMENT_THE_EIGHTS_ID";
    public const string achievement_1000_league = "ACHIEVEMENT_1000_LEAGUE_ID";
    public const string achievement_champion = "ACHIEVEMENT_CHAMPION_ID";
    public const string leaderboard_mixed_mode = "LEADERBOARD_MIXED_MODE_ID";
    public const string leaderboard_5_letters_mode = "LEADERBOARD_5_LETTERS_MODE_ID";
    public const string achievement_the_fours = "ACHIEVEMENT_THE_FOURS_ID";
    public const string leaderboard_super_league = "LEADERBOARD_SUPER_LEAGUE_ID";
    public const string achievement_the_sevens = "ACHIEVEMENT_THE_SEVENS_ID";
    public const string achievement_the_fives = "ACHIEVEMENT_THE_FIVES_ID";
    public const string leaderboard_2_letters_mode = "LEADERBOARD_2_LETTERS_MODE_ID";
    public const string achievement_expert = "ACHIEVEMENT_EXPERT_ID";
    public const string leaderboard_1_letter_mode = "LEADERBOARD_1_LETTER_MODE_ID";
    public const string leaderboard_3_letters_mode = "LEADERBOARD_3_LETTERS_MODE_ID";
    public const string leaderboard_6_letters_mode = "LEADERBOARD_6_LETTERS_MODE_ID";
    public const string achievement_fast_fingers = "ACHIEVEMENT_FAST_FINGERS_ID";
    public const string achievement_tap_star_plus = "ACHIEVEMENT_TAP_STAR_PLUS_ID";
    public const string achievement_the_sixes = "ACHIEVEMENT_THE_SIXES_ID";
    public const string achievement_the_nines = "ACHIEVEMENT_THE_NINES_ID";
    public const string leaderboard_4_letters_mode = "LEADERBOARD_4_LETTERS_MODE_ID";
    public const string achievement_tap_star = "ACHIEVEMENT_TAP_STAR_ID";
}

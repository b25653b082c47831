/// <summary>
/// Holds compile-time string constants used as keys for achievements and a single leaderboard, each
/// named after what it tracks, such as checkpoints one to five, level milestones from 10 to 200,
/// and letter hunting. Because they are const, their values are copied into calling code when it is
/// compiled, so editing a value means rebuilding the callers. The achievement_expert value also
/// appears in LeaderboardManager under the same name.
/// </summary>
public static class GPGSIds {

    public const string achievement_checkpoint_1 = "ACHIEVEMENT_CHECKPOINT_1_ID";
    public const string achievement_checkpoint_2 = "ACHIEVEMENT_CHECKPOINT_2_ID";
    public const string achievement_checkpoint_3 = "ACHIEVEMENT_CHECKPOINT_3_ID";
    public const string achievement_checkpoint_4 = "ACHIEVEMENT_CHECKPOINT_4_ID";
    public const string achievement_checkpoint_5 = "ACHIEVEMENT_CHECKPOINT_5_ID";
    public const string achievement_level_10 = "ACHIEVEMENT_LEVEL_10_ID";
    public const string achievement_expert = "ACHIEVEMENT_EXPERT_ID";
    public const string achievement_level_25 = "ACHIEVEMENT_LEVEL_25_ID";
    public const string achievement_destroyer = "ACHIEVEMENT_DESTROYER_ID";
    public const string leaderboard_letter_hunter = "LEADERBOARD_LETTER_HUNTER_ID";
    public const string achievement_powered_up = "ACHIEVEMENT_POWERED_UP_ID";
    public const string achievement_level_100 = "ACHIEVEMENT_LEVEL_100_ID";
    public const string achievement_space_wordsworth = "ACHIEVEMENT_SPACE_WORDSWORTH_ID";
    public const string achievement_level_200 = "ACHIEVEMENT_LEVEL_200_ID";
    public const string achievement_level_50 = "ACHIEVEMENT_LEVEL_50_ID";

}

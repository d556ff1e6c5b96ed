/// <summary>
/// Holds the string identifiers for the game's leaderboards and achievements as named constants, so
/// callers pass a field such as achievement_maiden_century instead of repeating the literal text at
/// each call site.
/// </summary>
public static class GPGSId
{
    /// <summary>
    /// As const fields, these values are copied into every referencing assembly at compile time, so
    /// changing one requires recompiling the code that uses it.
    /// </summary>
    public const string leaderboard_total_sixes = "LEADERBOARD_TOTAL_SIXES_ID";
    /// <summary>
    /// Leaderboard and achievement entries are interleaved rather than grouped; the leaderboard_ or
    /// achievement_ prefix on each field tells which kind it is.
    /// </summary>
    public const string achievement_500_wickets = "ACHIEVEMENT_500_WICKETS_ID";
    public const string achievement_hattrick_four = "ACHIEVEMENT_HATTRICK_FOUR_ID";
    public const string leaderboard_totalpoins = "LEADERBOARD_TOTAL_POINTS_ID";
    public const string achievement_hattrick_six = "ACHIEVEMENT_HATTRICK_SIX_ID";
    public const string achievement_1000_runs_milestone = "ACHIEVEMENT_1000_RUNS_MILESTONE_ID";
    public const string achievement_win_with_10_wickets = "ACHIEVEMENT_WIN_WITH_10_WICKETS_ID";
    public const string achievement_win_with_150_runs = "ACHIEVEMENT_WIN_WITH_150_RUNS_ID";
    public const string achievement_maiden_century = "ACHIEVEMENT_MAIDEN_CENTURY_ID";
    public const string leaderboard_total_fours = "LEADERBOARD_TOTAL_FOURS_ID";
    public const string achievement_win_first_match = "ACHIEVEMENT_WIN_FIRST_MATCH_ID";
    public const string achievement_maiden_half_century = "ACHIEVEMENT_MAIDEN_HALF_CENTURY_ID";
    public const string achievement_win_10_matches = "ACHIEVEMENT_WIN_10_MATCHES_ID";
    public const string leaderboard_total_wickets = "LEADERBOARD_TOTAL_WICKETS_ID";
    public const string achievement_100_wickets = "ACHIEVEMENT_100_WICKETS_ID";
    public const string achievement_1000_wickets = "ACHIEVEMENT_1000_WICKETS_ID";
    public const string achievement_make_all_out = "ACHIEVEMENT_MAKE_ALL_OUT_ID";
    public const string achievement_5000_runs = "ACHIEVEMENT_5000_RUNS_ID";
    public const string achievement_hattrick_wicket = "ACHIEVEMENT_HATTRICK_WICKET_ID";
    public const string leaderboard_totoal_runs = "LEADERBOARD_TOTAL_RUNS_ID";
    public const string achievement_10000_runs = "ACHIEVEMENT_10000_RUNS_ID";
}

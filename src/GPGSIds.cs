/*
 * Holds the leaderboard ids for hard and easy modes as string constants.
 */
using UnityEngine;

public static class GPGSIds
{
    public const string leaderboard_top_hard = "YOUR_LEADERBOARD_TOP_HARD_ID";
    public const string leaderboard_top_easy = "YOUR_LEADERBOARD_TOP_EASY_ID";
}

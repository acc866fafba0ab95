using System;

class RankedScore : LeaderboardEntryBase
{
    /// <summary>
    /// Takes the rank, the score, the player's id, the tier and the date.
    /// </summary>
    public RankedScore(long rank, long score, string userId, int tier, DateTime date)
    {
        DisplayName = userId;
        Timestamp = date;
        Rank = rank;
        Score = score;
        Tier = tier;
    }
}

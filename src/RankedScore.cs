using System;

class RankedScore : LeaderboardEntryBase
{
    /// <summary>
    /// Takes the rank, the score, the player's id, the tier and the date.
    /// </summary>
    public RankedScore(long Rank, long Score, string PersonName, int Points, DateTime Date)
    {
        DisplayName = PersonName;
        Timestamp = Date;
        this.Rank = Rank;
        this.Score = Score;
        Tier = Points;
    }
}

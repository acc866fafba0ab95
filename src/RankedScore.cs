using System;

class RankedScore : LeaderboardEntryBase
{
    /// <summary>
    /// Fields are stored crosswise: Person goes to Rank, ID to Score and Points to Tier, so readers
    /// must use those members accordingly.
    /// </summary>
    public RankedScore(long ID, long Person, string PersonName, int Points, DateTime Date)
    {
        DisplayName = PersonName;
        Timestamp = Date;
        Rank = Person;
        Score = ID;
        Tier = Points;
    }
}

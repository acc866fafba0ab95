using System;

/// <summary>
/// Represents a basic leaderboard score with the possibility of extension
/// </summary>
public abstract class LeaderboardEntryBase : LeaderboardEntry
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private long score;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private long rank;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private DateTime timestamp;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string displayName;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int tier;

    protected LeaderboardEntryBase()
    {
    }

    /// <summary>
    /// Score value with a specified type 
    /// </summary>
    public long Score { get => score; set => score = value; }
    /// <summary>
    /// Player rank using the current method
    /// </summary>
    public long Rank { get => rank; protected set => rank = value; }
    /// <summary>
    /// Player submission date and time
    /// </summary>
    public DateTime Timestamp { get => timestamp; protected set => timestamp = value; }
    /// <summary>
    /// Optional Player data
    /// </summary>
    public string DisplayName { get => displayName; protected set => displayName = value; }
    /// <summary>
    /// Tier is supplied together with the score when an entry is created for upload.
    /// </summary>
    public int Tier { get => tier; protected set => tier = value; }
}

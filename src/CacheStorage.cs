/// <summary>
/// How a leaderboard orders its scores: Ascending puts the smallest first, the others the largest.
/// </summary>
public enum CacheStorage
{
    Ascending,
    Descending,
    Global
}

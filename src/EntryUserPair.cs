/// <summary>
/// Pairs one leaderboard entry with the profile fetched for its player.
/// </summary>
public class EntryUserPair
{
  public LeaderboardEntry Entry;

  public FetchedProfile Player;
}

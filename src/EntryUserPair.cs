/// <summary>
/// Pairs a leaderboard definition with the player it belongs to.
/// </summary>
public class EntryUserPair
{
  public LeaderboardDefinition Entry;

  public PlayerInfo Player;
}

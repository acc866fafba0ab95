/// <summary>
/// Inclusive span of positions: ScoreRange(3, 4) gives Start 3, End 6 and Length 4.
/// </summary>
public struct ScoreRange
{
  public int Start;

  public int End;

  public ScoreRange(int start, int length)
  {
    Start = start;
    End = start + length - 1;
  }

  public int Length => End - Start + 1;

  public static ScoreRange FirstRow => new ScoreRange(0, 1);
}

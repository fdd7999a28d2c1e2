/// <summary>
/// Keeps one score and kill count in static fields; AddPoints raises the score by whole points.
/// </summary>
public static class GlobalScore
{
	public static float Score;
	public static int Kills;

	public static void AddPoints(int points)
	{
		Score += points;
	}
}

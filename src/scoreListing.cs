/// <summary>
/// Plain data record of one ranked player's name and score.
/// </summary>
public class scoreListing
{
	public int rank;
	public string name;
	public int score;
	
	public scoreListing()
	{
		
	}
	
}

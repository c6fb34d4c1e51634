/// <summary>
/// Holds one level's integer sequence; GetLevelValue returns -1 when none is set.
/// </summary>
public class MissionLevels 
{
	public int[] levelValues;

	public MissionLevels ()
	{
	}
	public int[] GetValues ()
	{
		return levelValues;
	}
	public int GetLevelValue (int index)
	{
		if (levelValues != null) {
			return levelValues [index];
		}
		return -1;
	}

}

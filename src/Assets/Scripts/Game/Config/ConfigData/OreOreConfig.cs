/// <summary>
/// Plain data record of oretype, level and time integers plus output and based floats.
/// </summary>
public class OreOreConfig
{
	public int oretype;
	public int level;
	public float output;
	public int time;
	public float based;
}

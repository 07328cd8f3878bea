/*
 * Data holders for a PVE battle outcome: per-card stats for heroes, bosses and the camp, plus the
 * battle's ids, kill and pass lists, damage totals and castle hp. Dispose sets each hero and boss
 * slot to null before dropping the arrays, and skips arrays that are already null.
 */
using PVE.CLT;

public class PveCardData
{
	public uint entity = 0;
	public uint gid = 0;
	public int id = 0;
    public int level = 0;
    /// <summary>
    /// PveCondition counts a card as alive when this is 0 and as dead when it is positive.
    /// </summary>
    public int dead = 0;
	public int mp = 0;
	public int hurt = 0;
    public int initmp = 0;
    public int inithp = 0;
}

public class PveBattleResult
{
	public EBattleType type;
	public int otype = 0;
	public int id = 0;
	public int dead = 0;
	public int iswin = 0;
	public int[] killed = null;
	/// <summary>
	/// PveCondition compares the positive entries here with boss gids to detect a boss getting
	/// through.
	/// </summary>
	public int[] passed = null;
	public int thurts = 0;
	public int thurto = 0;
	public PveCardData[] heros = null;
	public PveCardData[] bosses = null;
	public PveCardData camp = null;
    public int castlehp = 0;

    public void Dispose()
    {
        killed = null;
        passed = null;

        int i = 0;
        if (heros != null)
        {
            // Clearing the slots also empties them for any other holder of the same array.
            for (i = 0; i < heros.Length; i++)
            {
                heros[i] = null;
            }
            heros = null;
        }
        if (bosses != null)
        {
            for (i = 0; i < bosses.Length; i++)
            {
                bosses[i] = null;
            }
            bosses = null;
        }
        camp = null;
    }
}

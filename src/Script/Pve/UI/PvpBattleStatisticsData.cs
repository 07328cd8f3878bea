/// <summary>
/// pvp, leaderboard, guild, chapter battle statistics. 
/// </summary>
public class PvpBattleStatisticsData {
	public int pvptype;
	public int pic;
	public int battleId; // 暂时无用 
	public ulong rivalUid;
	public string rivalName;


	public int win;

	public PveCardData[] selfs;
	public PveCardData[] oppos;
	public int otype; 
}

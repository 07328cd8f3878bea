/// <summary>
/// Holds public integer values and one integer array, with no logic.
/// </summary>
public class MarketMarketConfig
{
		public int level;
		public int market;
		public int[] diamond;
		public int vip;
		public int cons_num;
		public int cons_id;
};

/*
 * Loads Config/Jump_jump.txt into JumpJumpConfig records keyed by id. Each row gives an id, a
 * gettype number, a desc string and eight instanceid values, in that order, and rows under eleven
 * columns are skipped.
 */
using System;
using System.Collections.Generic;
public class JumpJumpConfig
{
		public int gettype;
		/// <summary>
		/// ConfigProcess gives this exactly eight entries.
		/// </summary>
		public int[] instanceid;
		public string desc;
		public int id;
};
public class JumpJumpConfigTable
{
	    Dictionary<int, JumpJumpConfig> m_configs = new Dictionary<int, JumpJumpConfig>();
		public Dictionary<int, JumpJumpConfig> configs { get { return m_configs; } }
		public  Object ConfigProcess(string[] row)
		{
			// 11 columns = 3 leading fields + 8 instanceid values.
			if (row.Length < 11)
			{
				return null;
			}
			RowHelper rowHelper = new RowHelper(row);
			JumpJumpConfig elment = new JumpJumpConfig();
			elment.id = Utility.ToInt(rowHelper.Read());
			elment.gettype = Utility.ToInt(rowHelper.Read());
			elment.desc = rowHelper.Read();
			elment.instanceid = new int[8];
			// Column 4 fills instanceid[0] and column 11 fills instanceid[7].
			elment.instanceid[0] = Utility.ToInt(rowHelper.Read());
			elment.instanceid[1] = Utility.ToInt(rowHelper.Read());
			elment.instanceid[2] = Utility.ToInt(rowHelper.Read());
			elment.instanceid[3] = Utility.ToInt(rowHelper.Read());
			elment.instanceid[4] = Utility.ToInt(rowHelper.Read());
			elment.instanceid[5] = Utility.ToInt(rowHelper.Read());
			elment.instanceid[6] = Utility.ToInt(rowHelper.Read());
			elment.instanceid[7] = Utility.ToInt(rowHelper.Read());
			return elment;
		}
		public  void Load()
		{
			CVSReader reader = new CVSReader();
			reader.LoadText("Config/Jump_jump.txt", 1);
			int rowCount = reader.GetRowCount();
			for (int i = 0; i < rowCount; i++)
			{
				string[] rowValue = reader.GetRow(i);
				JumpJumpConfig elment = ConfigProcess(rowValue) as JumpJumpConfig;
				if (elment == null)
					continue;
				// Duplicate ids make Add throw.
				configs.Add(elment.id, elment);
			}
		}
};

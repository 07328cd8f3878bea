/*
 * Loads Config/Islet_vip.txt into IsletVipConfig records keyed by the vip column, each holding a
 * times value. Rows under two columns are skipped.
 */
using System;
using System.Collections.Generic;
public class IsletVipConfig
{
		public int times;
		public int vip;
};
public class IsletVipConfigTable
{
	    Dictionary<int, IsletVipConfig> m_configs = new Dictionary<int, IsletVipConfig>();
		public Dictionary<int, IsletVipConfig> configs { get { return m_configs; } }
		public  Object ConfigProcess(string[] row)
		{
			if (row.Length < 2)
			{
				return null;
			}
			RowHelper rowHelper = new RowHelper(row);
			IsletVipConfig elment = new IsletVipConfig();
			// The vip column comes before times in the file, even though the fields are declared
			// the other way round.
			elment.vip = Utility.ToInt(rowHelper.Read());
			elment.times = Utility.ToInt(rowHelper.Read());
			return elment;
		}
		public  void Load()
		{
			CVSReader reader = new CVSReader();
			reader.LoadText("Config/Islet_vip.txt", 1);
			int rowCount = reader.GetRowCount();
			for (int i = 0; i < rowCount; i++)
			{
				string[] rowValue = reader.GetRow(i);
				IsletVipConfig elment = ConfigProcess(rowValue) as IsletVipConfig;
				if (elment == null)
					continue;
				// Each vip value may appear only once; a repeat makes Add throw.
				configs.Add(elment.vip, elment);
			}
		}
};

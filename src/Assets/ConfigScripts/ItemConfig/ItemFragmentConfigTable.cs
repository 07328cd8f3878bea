/*
 * Reads Config/Item_fragment.txt into ItemFragmentConfig records keyed by id. Each record holds
 * five scalar fields and six fragment values, and rows under eleven columns are skipped.
 */
using System;
using System.Collections.Generic;
public class ItemFragmentConfig
{
		public int level;
		public int id;
		public int type;
		public int resident;
		public int[] fragment;
		public int forbid_protect;
};
public class ItemFragmentConfigTable
{
	    Dictionary<int, ItemFragmentConfig> m_configs = new Dictionary<int, ItemFragmentConfig>();
		public Dictionary<int, ItemFragmentConfig> configs { get { return m_configs; } }
		public  Object ConfigProcess(string[] row)
		{
			// 11 columns = 5 scalars + 6 fragment values; a shorter row returns null.
			if (row.Length < 11)
			{
				return null;
			}
			RowHelper rowHelper = new RowHelper(row);
			ItemFragmentConfig elment = new ItemFragmentConfig();
			elment.id = Utility.ToInt(rowHelper.Read());
			// Column order is id, forbid_protect, type, level, resident, then the six fragment
			// values. This differs from the field declaration order.
			elment.forbid_protect = Utility.ToInt(rowHelper.Read());
			elment.type = Utility.ToInt(rowHelper.Read());
			elment.level = Utility.ToInt(rowHelper.Read());
			elment.resident = Utility.ToInt(rowHelper.Read());
			elment.fragment = new int[6];
			elment.fragment[0] = Utility.ToInt(rowHelper.Read());
			elment.fragment[1] = Utility.ToInt(rowHelper.Read());
			elment.fragment[2] = Utility.ToInt(rowHelper.Read());
			elment.fragment[3] = Utility.ToInt(rowHelper.Read());
			elment.fragment[4] = Utility.ToInt(rowHelper.Read());
			elment.fragment[5] = Utility.ToInt(rowHelper.Read());
			return elment;
		}
		public  void Load()
		{
			CVSReader reader = new CVSReader();
			reader.LoadText("Config/Item_fragment.txt", 1);
			int rowCount = reader.GetRowCount();
			for (int i = 0; i < rowCount; i++)
			{
				string[] rowValue = reader.GetRow(i);
				ItemFragmentConfig elment = ConfigProcess(rowValue) as ItemFragmentConfig;
				if (elment == null)
					continue;
				// Duplicate ids make Add throw.
				configs.Add(elment.id, elment);
			}
		}
};

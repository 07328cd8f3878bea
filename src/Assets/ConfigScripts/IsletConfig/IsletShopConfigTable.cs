/*
 * Reads Config/Islet_shop.txt, where each row holds a single price. The parsed records are stored
 * by row position rather than by any column value.
 */
using System;
using System.Collections.Generic;
public class IsletShopConfig
{
		public int price;
};
public class IsletShopConfigTable
{
	    Dictionary<int, IsletShopConfig> m_configs = new Dictionary<int, IsletShopConfig>();
		public Dictionary<int, IsletShopConfig> configs { get { return m_configs; } }
		public  Object ConfigProcess(string[] row)
		{
			if (row.Length < 1)
			{
				return null;
			}
			RowHelper rowHelper = new RowHelper(row);
			IsletShopConfig elment = new IsletShopConfig();
			elment.price = Utility.ToInt(rowHelper.Read());
			return elment;
		}
		public  void Load()
		{
			CVSReader reader = new CVSReader();
			reader.LoadText("Config/Islet_shop.txt", 1);
			int rowCount = reader.GetRowCount();
			for (int i = 0; i < rowCount; i++)
			{
				string[] rowValue = reader.GetRow(i);
				IsletShopConfig elment = ConfigProcess(rowValue) as IsletShopConfig;
				// The indexer assigns by the loop counter, so keys run 0, 1, 2 in read order and a
				// repeated key replaces rather than throws. Whatever ConfigProcess returns is
				// stored as is, with no skip step.
				m_configs[i] = elment;
			}
		}
};

/*
 * Loads Config/Item_runebox.txt into ItemRuneboxConfig records keyed by box, each carrying twenty
 * rune values read in column order. Load skips rows that ConfigProcess rejects and adds the rest
 * to the dictionary behind configs.
 */
using System;
using System.Collections.Generic;
public class ItemRuneboxConfig
{
		/// <summary>
		/// ConfigProcess gives this exactly twenty entries.
		/// </summary>
		public int[] rune;
		public int box;
};
public class ItemRuneboxConfigTable
{
	    Dictionary<int, ItemRuneboxConfig> m_configs = new Dictionary<int, ItemRuneboxConfig>();
		public Dictionary<int, ItemRuneboxConfig> configs { get { return m_configs; } }
		public  Object ConfigProcess(string[] row)
		{
			// 21 columns = box plus twenty rune columns. Fewer gives null, and any extra columns
			// are not read.
			if (row.Length < 21)
			{
				return null;
			}
			RowHelper rowHelper = new RowHelper(row);
			ItemRuneboxConfig elment = new ItemRuneboxConfig();
			elment.box = Utility.ToInt(rowHelper.Read());
			elment.rune = new int[20];
			// Column 2 goes to rune[0] and column 21 to rune[19], so slot order follows the file.
			elment.rune[0] = Utility.ToInt(rowHelper.Read());
			elment.rune[1] = Utility.ToInt(rowHelper.Read());
			elment.rune[2] = Utility.ToInt(rowHelper.Read());
			elment.rune[3] = Utility.ToInt(rowHelper.Read());
			elment.rune[4] = Utility.ToInt(rowHelper.Read());
			elment.rune[5] = Utility.ToInt(rowHelper.Read());
			elment.rune[6] = Utility.ToInt(rowHelper.Read());
			elment.rune[7] = Utility.ToInt(rowHelper.Read());
			elment.rune[8] = Utility.ToInt(rowHelper.Read());
			elment.rune[9] = Utility.ToInt(rowHelper.Read());
			elment.rune[10] = Utility.ToInt(rowHelper.Read());
			elment.rune[11] = Utility.ToInt(rowHelper.Read());
			elment.rune[12] = Utility.ToInt(rowHelper.Read());
			elment.rune[13] = Utility.ToInt(rowHelper.Read());
			elment.rune[14] = Utility.ToInt(rowHelper.Read());
			elment.rune[15] = Utility.ToInt(rowHelper.Read());
			elment.rune[16] = Utility.ToInt(rowHelper.Read());
			elment.rune[17] = Utility.ToInt(rowHelper.Read());
			elment.rune[18] = Utility.ToInt(rowHelper.Read());
			elment.rune[19] = Utility.ToInt(rowHelper.Read());
			return elment;
		}
		public  void Load()
		{
			CVSReader reader = new CVSReader();
			reader.LoadText("Config/Item_runebox.txt", 1);
			int rowCount = reader.GetRowCount();
			for (int i = 0; i < rowCount; i++)
			{
				string[] rowValue = reader.GetRow(i);
				ItemRuneboxConfig elment = ConfigProcess(rowValue) as ItemRuneboxConfig;
				if (elment == null)
					continue;
				// A repeated box value makes Add throw and halts the load.
				configs.Add(elment.box, elment);
			}
		}
};

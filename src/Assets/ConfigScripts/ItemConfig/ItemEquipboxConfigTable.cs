/*
 * Loads Config/Item_equipbox.txt into ItemEquipboxConfig records keyed by box, each carrying
 * twenty equip values read in column order. Load skips rows that ConfigProcess rejects and adds
 * the rest to the dictionary behind configs.
 */
using System;
using System.Collections.Generic;
public class ItemEquipboxConfig
{
		/// <summary>
		/// ConfigProcess gives this exactly twenty entries.
		/// </summary>
		public int[] equip;
		public int box;
};
public class ItemEquipboxConfigTable
{
	    Dictionary<int, ItemEquipboxConfig> m_configs = new Dictionary<int, ItemEquipboxConfig>();
		public Dictionary<int, ItemEquipboxConfig> configs { get { return m_configs; } }
		public  Object ConfigProcess(string[] row)
		{
			// 21 columns = box plus twenty equip columns. Fewer gives null, and any extra columns
			// are not read.
			if (row.Length < 21)
			{
				return null;
			}
			RowHelper rowHelper = new RowHelper(row);
			ItemEquipboxConfig elment = new ItemEquipboxConfig();
			elment.box = Utility.ToInt(rowHelper.Read());
			elment.equip = new int[20];
			// Column 2 goes to equip[0] and column 21 to equip[19], so slot order follows the
			// file.
			elment.equip[0] = Utility.ToInt(rowHelper.Read());
			elment.equip[1] = Utility.ToInt(rowHelper.Read());
			elment.equip[2] = Utility.ToInt(rowHelper.Read());
			elment.equip[3] = Utility.ToInt(rowHelper.Read());
			elment.equip[4] = Utility.ToInt(rowHelper.Read());
			elment.equip[5] = Utility.ToInt(rowHelper.Read());
			elment.equip[6] = Utility.ToInt(rowHelper.Read());
			elment.equip[7] = Utility.ToInt(rowHelper.Read());
			elment.equip[8] = Utility.ToInt(rowHelper.Read());
			elment.equip[9] = Utility.ToInt(rowHelper.Read());
			elment.equip[10] = Utility.ToInt(rowHelper.Read());
			elment.equip[11] = Utility.ToInt(rowHelper.Read());
			elment.equip[12] = Utility.ToInt(rowHelper.Read());
			elment.equip[13] = Utility.ToInt(rowHelper.Read());
			elment.equip[14] = Utility.ToInt(rowHelper.Read());
			elment.equip[15] = Utility.ToInt(rowHelper.Read());
			elment.equip[16] = Utility.ToInt(rowHelper.Read());
			elment.equip[17] = Utility.ToInt(rowHelper.Read());
			elment.equip[18] = Utility.ToInt(rowHelper.Read());
			elment.equip[19] = Utility.ToInt(rowHelper.Read());
			return elment;
		}
		public  void Load()
		{
			CVSReader reader = new CVSReader();
			reader.LoadText("Config/Item_equipbox.txt", 1);
			int rowCount = reader.GetRowCount();
			for (int i = 0; i < rowCount; i++)
			{
				string[] rowValue = reader.GetRow(i);
				ItemEquipboxConfig elment = ConfigProcess(rowValue) as ItemEquipboxConfig;
				if (elment == null)
					continue;
				// A repeated box value makes Add throw and halts the load.
				configs.Add(elment.box, elment);
			}
		}
};

/*
 * Parses Config/Islet_wave.txt into IsletWaveConfig records keyed by id, each with seventeen
 * monster slots. Load passes each CVSReader row to ConfigProcess, skips the rows it rejects and
 * adds the rest to the dictionary exposed by configs. ConfigProcess reads the wave id first, then
 * a num and an id for each slot in turn.
 */
using System;
using System.Collections.Generic;
public class IsletWaveMonsterConfig
{
		public int num;
		public int id;
}
public class IsletWaveConfig
{
		/// <summary>
		/// ConfigProcess always builds seventeen entries, each created before any column is read
		/// into it.
		/// </summary>
		public IsletWaveMonsterConfig[] monster;
		public int id;
}
public class IsletWaveConfigTable
{
	    Dictionary<int, IsletWaveConfig> m_configs = new Dictionary<int, IsletWaveConfig>();
		public Dictionary<int, IsletWaveConfig> configs { get { return m_configs; } }
		public  Object ConfigProcess(string[] row)
		{
			// 35 columns = 1 wave id + 17 slots × 2 values. A shorter row gives null and extra
			// columns are ignored.
			if (row.Length < 35)
			{
				return null;
			}
			RowHelper rowHelper = new RowHelper(row);
			IsletWaveConfig elment = new IsletWaveConfig();
			elment.id = Utility.ToInt(rowHelper.Read());
			elment.monster = new IsletWaveMonsterConfig[17];
			// Every slot is created first, so the assignments below can write num and id straight
			// away.
			for (int i = 0; i < 17; i++)
			{
				elment.monster[i] = new IsletWaveMonsterConfig();
			}
			// In each pair the count column comes before the monster id, the reverse of the field
			// order. Columns 2 and 3 fill monster[0], and columns 34 and 35 fill monster[16].
			elment.monster[0].num = Utility.ToInt(rowHelper.Read());
			elment.monster[0].id = Utility.ToInt(rowHelper.Read());
			elment.monster[1].num = Utility.ToInt(rowHelper.Read());
			elment.monster[1].id = Utility.ToInt(rowHelper.Read());
			elment.monster[2].num = Utility.ToInt(rowHelper.Read());
			elment.monster[2].id = Utility.ToInt(rowHelper.Read());
			elment.monster[3].num = Utility.ToInt(rowHelper.Read());
			elment.monster[3].id = Utility.ToInt(rowHelper.Read());
			elment.monster[4].num = Utility.ToInt(rowHelper.Read());
			elment.monster[4].id = Utility.ToInt(rowHelper.Read());
			elment.monster[5].num = Utility.ToInt(rowHelper.Read());
			elment.monster[5].id = Utility.ToInt(rowHelper.Read());
			elment.monster[6].num = Utility.ToInt(rowHelper.Read());
			elment.monster[6].id = Utility.ToInt(rowHelper.Read());
			elment.monster[7].num = Utility.ToInt(rowHelper.Read());
			elment.monster[7].id = Utility.ToInt(rowHelper.Read());
			elment.monster[8].num = Utility.ToInt(rowHelper.Read());
			elment.monster[8].id = Utility.ToInt(rowHelper.Read());
			elment.monster[9].num = Utility.ToInt(rowHelper.Read());
			elment.monster[9].id = Utility.ToInt(rowHelper.Read());
			elment.monster[10].num = Utility.ToInt(rowHelper.Read());
			elment.monster[10].id = Utility.ToInt(rowHelper.Read());
			elment.monster[11].num = Utility.ToInt(rowHelper.Read());
			elment.monster[11].id = Utility.ToInt(rowHelper.Read());
			elment.monster[12].num = Utility.ToInt(rowHelper.Read());
			elment.monster[12].id = Utility.ToInt(rowHelper.Read());
			elment.monster[13].num = Utility.ToInt(rowHelper.Read());
			elment.monster[13].id = Utility.ToInt(rowHelper.Read());
			elment.monster[14].num = Utility.ToInt(rowHelper.Read());
			elment.monster[14].id = Utility.ToInt(rowHelper.Read());
			elment.monster[15].num = Utility.ToInt(rowHelper.Read());
			elment.monster[15].id = Utility.ToInt(rowHelper.Read());
			elment.monster[16].num = Utility.ToInt(rowHelper.Read());
			elment.monster[16].id = Utility.ToInt(rowHelper.Read());
			return elment;
		}
		public  void Load()
		{
			CVSReader reader = new CVSReader();
			reader.LoadText("Config/Islet_wave.txt", 1);
			int rowCount = reader.GetRowCount();
			for (int i = 0; i < rowCount; i++)
			{
				string[] rowValue = reader.GetRow(i);
				IsletWaveConfig elment = ConfigProcess(rowValue) as IsletWaveConfig;
				if (elment == null)
					continue;
				// Duplicate wave ids make Add throw.
				configs.Add(elment.id, elment);
			}
		}
};

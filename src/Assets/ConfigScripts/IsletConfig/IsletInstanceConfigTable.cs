/*
 * Parses Config/Islet_instance.txt into IsletInstanceConfig records keyed by id. Load reads every
 * row with CVSReader and passes it to ConfigProcess. ConfigProcess consumes the columns in a fixed
 * order: eleven scalar fields, three boss wave values, then thirty wave ids. Rows that are too
 * short come back as null and are skipped. The finished dictionary is reached through configs once
 * Load has run.
 */
using System;
using System.Collections.Generic;
public class IsletInstanceWaveConfig
{
		public int id;
};
public class IsletInstanceConfig
{
		public int id;
		public string name;
		public string desc;
		public int hp;
		public int box;
		public int rank;
		public int prev;
		public int money;
		public int buffpoint;
		public int demoncoin;
		public int pvecond;
		/// <summary>
		/// ConfigProcess gives this exactly three entries.
		/// </summary>
		public int[] bosswave;
		/// <summary>
		/// ConfigProcess gives this exactly thirty entries, one per wave column, each wrapping a
		/// single id.
		/// </summary>
		public IsletInstanceWaveConfig[] wave;
};
public class IsletInstanceConfigTable
{
	    Dictionary<int, IsletInstanceConfig> m_configs = new Dictionary<int, IsletInstanceConfig>();
		public Dictionary<int, IsletInstanceConfig> configs { get { return m_configs; } }
		public  Object ConfigProcess(string[] row)
		{
			// 44 columns = 11 leading fields + 3 boss waves + 30 waves. A row with 43 columns
			// returns null, and columns past the 44th are ignored.
			if (row.Length < 44)
			{
				return null;
			}
			RowHelper rowHelper = new RowHelper(row);
			IsletInstanceConfig elment = new IsletInstanceConfig();
			elment.id = Utility.ToInt(rowHelper.Read());
			// name and desc are kept as raw column text; only the numeric columns go through
			// Utility.ToInt.
			elment.name = rowHelper.Read();
			elment.desc = rowHelper.Read();
			elment.hp = Utility.ToInt(rowHelper.Read());
			elment.box = Utility.ToInt(rowHelper.Read());
			elment.rank = Utility.ToInt(rowHelper.Read());
			elment.prev = Utility.ToInt(rowHelper.Read());
			elment.money = Utility.ToInt(rowHelper.Read());
			elment.buffpoint = Utility.ToInt(rowHelper.Read());
			elment.demoncoin = Utility.ToInt(rowHelper.Read());
			elment.pvecond = Utility.ToInt(rowHelper.Read());
			// The three bosswave columns come straight after pvecond, at positions 12 to 14
			// counting from 1.
			elment.bosswave = new int[3];
			elment.bosswave[0] = Utility.ToInt(rowHelper.Read());
			elment.bosswave[1] = Utility.ToInt(rowHelper.Read());
			elment.bosswave[2] = Utility.ToInt(rowHelper.Read());
			// Every slot gets an object before the reads below, so wave[i].id can be assigned
			// directly. Column 15 feeds wave[0] and column 44 feeds wave[29].
			elment.wave = new IsletInstanceWaveConfig[30];
			for(int i = 0;i < 30;i ++)
			{
					elment.wave[i] = new IsletInstanceWaveConfig();
			}
			elment.wave[0].id = Utility.ToInt(rowHelper.Read());
			elment.wave[1].id = Utility.ToInt(rowHelper.Read());
			elment.wave[2].id = Utility.ToInt(rowHelper.Read());
			elment.wave[3].id = Utility.ToInt(rowHelper.Read());
			elment.wave[4].id = Utility.ToInt(rowHelper.Read());
			elment.wave[5].id = Utility.ToInt(rowHelper.Read());
			elment.wave[6].id = Utility.ToInt(rowHelper.Read());
			elment.wave[7].id = Utility.ToInt(rowHelper.Read());
			elment.wave[8].id = Utility.ToInt(rowHelper.Read());
			elment.wave[9].id = Utility.ToInt(rowHelper.Read());
			elment.wave[10].id = Utility.ToInt(rowHelper.Read());
			elment.wave[11].id = Utility.ToInt(rowHelper.Read());
			elment.wave[12].id = Utility.ToInt(rowHelper.Read());
			elment.wave[13].id = Utility.ToInt(rowHelper.Read());
			elment.wave[14].id = Utility.ToInt(rowHelper.Read());
			elment.wave[15].id = Utility.ToInt(rowHelper.Read());
			elment.wave[16].id = Utility.ToInt(rowHelper.Read());
			elment.wave[17].id = Utility.ToInt(rowHelper.Read());
			elment.wave[18].id = Utility.ToInt(rowHelper.Read());
			elment.wave[19].id = Utility.ToInt(rowHelper.Read());
			elment.wave[20].id = Utility.ToInt(rowHelper.Read());
			elment.wave[21].id = Utility.ToInt(rowHelper.Read());
			elment.wave[22].id = Utility.ToInt(rowHelper.Read());
			elment.wave[23].id = Utility.ToInt(rowHelper.Read());
			elment.wave[24].id = Utility.ToInt(rowHelper.Read());
			elment.wave[25].id = Utility.ToInt(rowHelper.Read());
			elment.wave[26].id = Utility.ToInt(rowHelper.Read());
			elment.wave[27].id = Utility.ToInt(rowHelper.Read());
			elment.wave[28].id = Utility.ToInt(rowHelper.Read());
			elment.wave[29].id = Utility.ToInt(rowHelper.Read());
			return elment;
		}
		public  void Load()
		{
			CVSReader reader = new CVSReader();
			reader.LoadText("Config/Islet_instance.txt", 1);
			int rowCount = reader.GetRowCount();
			for (int i = 0; i < rowCount; i++)
			{
				string[] rowValue = reader.GetRow(i);
				IsletInstanceConfig elment = ConfigProcess(rowValue) as IsletInstanceConfig;
				if (elment == null)
					continue;
				// A repeated id makes Dictionary.Add throw, which ends the load partway through
				// the file.
				configs.Add(elment.id, elment);
			}
		}
};

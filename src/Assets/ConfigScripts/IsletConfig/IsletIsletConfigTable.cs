/*
 * Loads Config/Islet_islet.txt into IsletIsletConfig records keyed by difficulty, one record per
 * accepted row. Rows shorter than six columns are skipped.
 */
using System;
using System.Collections.Generic;
public class IsletIsletConfig
{
		public int level;
		public int difficulty;
		public string icon;
		public string difficulty_desc;
		public int last;
		public int first;
};
public class IsletIsletConfigTable
{
	    Dictionary<int, IsletIsletConfig> m_configs = new Dictionary<int, IsletIsletConfig>();
		public Dictionary<int, IsletIsletConfig> configs { get { return m_configs; } }
		public  Object ConfigProcess(string[] row)
		{
			if (row.Length < 6)
			{
				return null;
			}
			RowHelper rowHelper = new RowHelper(row);
			IsletIsletConfig elment = new IsletIsletConfig();
			// The file's column order is difficulty, icon, level, first, last, difficulty_desc,
			// which differs from the field declaration order. difficulty also serves as the
			// dictionary key.
			elment.difficulty = Utility.ToInt(rowHelper.Read());
			elment.icon = rowHelper.Read();
			elment.level = Utility.ToInt(rowHelper.Read());
			elment.first = Utility.ToInt(rowHelper.Read());
			elment.last = Utility.ToInt(rowHelper.Read());
			elment.difficulty_desc = rowHelper.Read();
			return elment;
		}
		public  void Load()
		{
			CVSReader reader = new CVSReader();
			reader.LoadText("Config/Islet_islet.txt", 1);
			int rowCount = reader.GetRowCount();
			for (int i = 0; i < rowCount; i++)
			{
				string[] rowValue = reader.GetRow(i);
				IsletIsletConfig elment = ConfigProcess(rowValue) as IsletIsletConfig;
				if (elment == null)
					continue;
				// Two rows with the same difficulty make Add throw and stop the load.
				configs.Add(elment.difficulty, elment);
			}
		}
};

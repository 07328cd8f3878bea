/*
 * Turns each row of Config/Map_map.txt into a MapMapConfig and stores it in a dictionary keyed by
 * its instance column. Load opens the file through CVSReader and hands every row to ConfigProcess.
 * It skips the rows that ConfigProcess rejects and adds the rest. The dictionary is reached
 * through configs and stays empty until Load has run.
 */
using System;
using System.Collections.Generic;
public class MapMapWaypointConfig
{
		public int y;
		public int x;
}
public class MapMapConfig
{
		public int instance_x;
		public int waypointnum;
		/// <summary>
		/// ConfigProcess fills this with exactly four entries, whatever waypointnum holds.
		/// </summary>
		public MapMapWaypointConfig[] waypoint;
		public int instance;
		public int chapter;
		public int instance_y;
};
public class MapMapConfigTable
{
	    Dictionary<int, MapMapConfig> m_configs = new Dictionary<int, MapMapConfig>();
		public Dictionary<int, MapMapConfig> configs { get { return m_configs; } }
		public  Object ConfigProcess(string[] row)
		{
			// Thirteen columns are needed: five scalars plus four waypoints of two values each. A
			// shorter row gives null, which Load skips, and columns past the thirteenth are not
			// read.
			if (row.Length < 13)
			{
				return null;
			}
			RowHelper rowHelper = new RowHelper(row);
			MapMapConfig elment = new MapMapConfig();
			elment.instance = Utility.ToInt(rowHelper.Read());
			elment.chapter = Utility.ToInt(rowHelper.Read());
			elment.instance_x = Utility.ToInt(rowHelper.Read());
			elment.instance_y = Utility.ToInt(rowHelper.Read());
			elment.waypointnum = Utility.ToInt(rowHelper.Read());
			elment.waypoint = new MapMapWaypointConfig[4];
			for (int i = 0; i < 4; i++)
			{
				elment.waypoint[i] = new MapMapWaypointConfig();
			}
			// Each waypoint is stored in the file as y then x, the reverse of the field order in
			// MapMapWaypointConfig.
			elment.waypoint[0].y = Utility.ToInt(rowHelper.Read());
			elment.waypoint[0].x = Utility.ToInt(rowHelper.Read());
			elment.waypoint[1].y = Utility.ToInt(rowHelper.Read());
			elment.waypoint[1].x = Utility.ToInt(rowHelper.Read());
			elment.waypoint[2].y = Utility.ToInt(rowHelper.Read());
			elment.waypoint[2].x = Utility.ToInt(rowHelper.Read());
			elment.waypoint[3].y = Utility.ToInt(rowHelper.Read());
			elment.waypoint[3].x = Utility.ToInt(rowHelper.Read());
			return elment;
		}
		public  void Load()
		{
			CVSReader reader = new CVSReader();
			reader.LoadText("Config/Map_map.txt", 1);
			int rowCount = reader.GetRowCount();
			for (int i = 0; i < rowCount; i++)
			{
				string[] rowValue = reader.GetRow(i);
				MapMapConfig elment = ConfigProcess(rowValue) as MapMapConfig;
				if (elment == null)
					continue;
				// Dictionary.Add throws on a repeated instance value, so the load ends at the
				// first duplicate instead of overwriting it.
				configs.Add(elment.instance, elment);
			}
		}
};

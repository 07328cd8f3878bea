/*
 * Reads the tutorial step table into TutorialStepConfig records keyed by id. msg and identify stay
 * strings, and the other twelve columns are converted to integers.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialStepConfig
{
	public int icon;
	public int linkid;
	public int point_x;
	public int next;
	public int point_y;
	public int msgshowtype;
	public int direct;
	public string msg;
	public string identify;
	public int point_dir;
	public int type;
	public int nextlinkid;
	public int id;
	public int guideid;
}

public class TutorialStepConfigTable
{
	private Dictionary<int, TutorialStepConfig> m_configs = new Dictionary<int, TutorialStepConfig>();

	public Dictionary<int, TutorialStepConfig> configs
	{
		get
		{
			return m_configs;
		}
	}
	
	public object ConfigProcess(string[] row)
    {
        // Fourteen columns, one per field. A shorter row yields null and Load skips it.
        if(row.Length < 14)
        {
            return null;
        }

        RowHelper r = new RowHelper(row);

        // Columns are taken in written order: id, type, guideid, msg, msgshowtype, identify, next,
        // linkid, nextlinkid, icon, point_x, point_y, point_dir, direct.
        return new TutorialStepConfig()
        {
			id = Utility.ToInt(r.Read()),
			type = Utility.ToInt(r.Read()),
			guideid = Utility.ToInt(r.Read()),
			msg = r.Read(),
			msgshowtype = Utility.ToInt(r.Read()),
			identify = r.Read(),
			next = Utility.ToInt(r.Read()),
			linkid = Utility.ToInt(r.Read()),
			nextlinkid = Utility.ToInt(r.Read()),
			icon = Utility.ToInt(r.Read()),
			point_x = Utility.ToInt(r.Read()),
			point_y = Utility.ToInt(r.Read()),
			point_dir = Utility.ToInt(r.Read()),
			direct = Utility.ToInt(r.Read()),
        };
    }
	
	public void Load()
	{
		CVSReader reader = new CVSReader();
		reader.LoadText("Config/Tutorial_step.txt", 1);
		int rowCount = reader.GetRowCount();
		for(int i = 0; i < rowCount; i++)
		{
			string[] row = reader.GetRow(i);
			TutorialStepConfig template = ConfigProcess(row) as TutorialStepConfig;
			if (template == null)
				continue;
			// Keyed by id. A repeated id makes Add throw and leaves the earlier rows loaded.
			configs.Add(template.id, template);
		}
	}
}

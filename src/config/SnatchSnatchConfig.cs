/*
 * Builds SnatchSnatchConfig records from the snatch table, one per row, keyed by id. Load passes
 * each row to ConfigProcess and keeps only the non-null results.
 */
using System.Collections.Generic;
using UnityEngine;

public class SnatchSnatchConfig
{
	public int level;
	public int forbid_protect;
	public int id;
	public int type;
	public int resident;
	public int[] fragment;
	public int ratetype;
}

public class SnatchSnatchConfigTable
{
	private Dictionary<int, SnatchSnatchConfig> m_configs = new Dictionary<int, SnatchSnatchConfig>();

	public Dictionary<int, SnatchSnatchConfig> configs
	{
		get
		{
			return m_configs;
		}
	}
	
	public object ConfigProcess(string[] row)
    {
        // Twelve is the six scalar columns plus the six fragment slots, so every accepted row
        // fills all of them.
        if(row.Length < 12)
        {
            return null;
        }

        RowHelper r = new RowHelper(row);

        SnatchSnatchConfig template = new SnatchSnatchConfig();

        // Column order is id, forbid_protect, type, ratetype, level, resident, then fragment. The
        // class lists its fields in a different order, so follow these lines, not the
        // declarations.
        template.id = Utility.ToInt(r.Read());
		template.forbid_protect = Utility.ToInt(r.Read());
		template.type = Utility.ToInt(r.Read());
		template.ratetype = Utility.ToInt(r.Read());
		template.level = Utility.ToInt(r.Read());
		template.resident = Utility.ToInt(r.Read());
		// fragment always has six entries, taken from columns seven to twelve in index order.
		template.fragment = new int[6];
		template.fragment[0] = Utility.ToInt(r.Read());
		template.fragment[1] = Utility.ToInt(r.Read());
		template.fragment[2] = Utility.ToInt(r.Read());
		template.fragment[3] = Utility.ToInt(r.Read());
		template.fragment[4] = Utility.ToInt(r.Read());
		template.fragment[5] = Utility.ToInt(r.Read());

       return template;
    }
	
	public void Load()
	{
		CVSReader reader = new CVSReader();
		reader.LoadText("Config/Snatch_snatch.txt", 1);
		int rowCount = reader.GetRowCount();
		for(int i = 0; i < rowCount; i++)
		{
			string[] row = reader.GetRow(i);
			SnatchSnatchConfig template = ConfigProcess(row) as SnatchSnatchConfig;
			if (template == null)
				continue;
			configs.Add(template.id, template);
		}
	}
}

/*
 * Loads the special-instance table into SpecialinsInstanceConfig records keyed by id.
 * ConfigProcess builds each record with an object initializer, and Load skips the rows it rejects.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpecialinsInstanceConfig
{
	public int level;
	public int id;
	public int pvecond;
	public int vitality;
	public int monsterid;
}

public class SpecialinsInstanceConfigTable
{
	private Dictionary<int, SpecialinsInstanceConfig> m_configs = new Dictionary<int, SpecialinsInstanceConfig>();

	public Dictionary<int, SpecialinsInstanceConfig> configs
	{
		get
		{
			return m_configs;
		}
	}
	
	public object ConfigProcess(string[] row)
    {
        if(row.Length < 5)
        {
            return null;
        }

        RowHelper r = new RowHelper(row);

        // C# runs initializer assignments in written order, so the Read calls here still take
        // columns in sequence: id, vitality, level, monsterid, pvecond. Reordering these lines
        // remaps the columns.
        return new SpecialinsInstanceConfig()
        {
			id = Utility.ToInt(r.Read()),
			vitality = Utility.ToInt(r.Read()),
			level = Utility.ToInt(r.Read()),
			monsterid = Utility.ToInt(r.Read()),
			pvecond = Utility.ToInt(r.Read()),
        };
    }
	
	public void Load()
	{
		CVSReader reader = new CVSReader();
		reader.LoadText("Config/Specialins_instance.txt", 1);
		int rowCount = reader.GetRowCount();
		for(int i = 0; i < rowCount; i++)
		{
			string[] row = reader.GetRow(i);
			SpecialinsInstanceConfig template = ConfigProcess(row) as SpecialinsInstanceConfig;
			if (template == null)
				continue;
			configs.Add(template.id, template);
		}
	}
}

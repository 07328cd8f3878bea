/*
 * Converts the sys table into SysSysConfig records keyed by idx, parsing three columns as integers
 * and keeping the rest as strings.
 */
using System.Collections.Generic;
using UnityEngine;

public class SysSysConfig
{
	public string loopstart;
	public string content;
	public string loopfin;
	public int looptimes;
	public int type;
	public string fin;
	public int idx;
	public string start;
}

public class SysSysConfigTable
{
	private Dictionary<int, SysSysConfig> m_configs = new Dictionary<int, SysSysConfig>();

	public Dictionary<int, SysSysConfig> configs
	{
		get
		{
			return m_configs;
		}
	}
	
	public object ConfigProcess(string[] row)
    {
        if(row.Length < 8)
        {
            return null;
        }

        RowHelper r = new RowHelper(row);

        // Initializer order sets the column order: idx, type, start, fin, loopstart, loopfin,
        // looptimes, content. Only idx, type and looptimes go through ToInt.
        return new SysSysConfig()
        {
			idx = Utility.ToInt(r.Read()),
			type = Utility.ToInt(r.Read()),
			start = r.Read(),
			fin = r.Read(),
			loopstart = r.Read(),
			loopfin = r.Read(),
			looptimes = Utility.ToInt(r.Read()),
			content = r.Read(),
        };
    }
	
	public void Load()
	{
		CVSReader reader = new CVSReader();
		reader.LoadText("Config/Sys_sys.txt", 1);
		int rowCount = reader.GetRowCount();
		for(int i = 0; i < rowCount; i++)
		{
			string[] row = reader.GetRow(i);
			SysSysConfig template = ConfigProcess(row) as SysSysConfig;
			if (template == null)
				continue;
			// The key is idx, not an id field, and a repeated idx makes Add throw.
			configs.Add(template.idx, template);
		}
	}
}

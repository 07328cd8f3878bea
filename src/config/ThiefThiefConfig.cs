/*
 * Loads the thief table into ThiefThiefConfig records. These have no id field and are keyed by
 * type instead.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThiefThiefConfig
{
	public int star;
	public string difficult;
	public string tips;
	public int type;
	public string name;
	public int vitality;
	public string head;
}

public class ThiefThiefConfigTable
{
	private Dictionary<int, ThiefThiefConfig> m_configs = new Dictionary<int, ThiefThiefConfig>();

	public Dictionary<int, ThiefThiefConfig> configs
	{
		get
		{
			return m_configs;
		}
	}
	
	public object ConfigProcess(string[] row)
    {
        if(row.Length < 7)
        {
            return null;
        }

        RowHelper r = new RowHelper(row);

        // Initializer order gives the columns: type, name, head, vitality, star, difficult, tips.
        return new ThiefThiefConfig()
        {
			type = Utility.ToInt(r.Read()),
			name = r.Read(),
			head = r.Read(),
			vitality = Utility.ToInt(r.Read()),
			star = Utility.ToInt(r.Read()),
			difficult = r.Read(),
			tips = r.Read(),
        };
    }
	
	public void Load()
	{
		CVSReader reader = new CVSReader();
		reader.LoadText("Config/Thief_thief.txt", 1);
		int rowCount = reader.GetRowCount();
		for(int i = 0; i < rowCount; i++)
		{
			string[] row = reader.GetRow(i);
			ThiefThiefConfig template = ConfigProcess(row) as ThiefThiefConfig;
			if (template == null)
				continue;
			// Because type is the key, two rows with the same type make Add throw.
			configs.Add(template.type, template);
		}
	}
}

/*
 * Reads the treasures table into TreasuresTreasuresConfig records keyed by id. Six columns are
 * converted to integers, while desc, name and head stay strings.
 */
using System.Collections.Generic;
using UnityEngine;

public class TreasuresTreasuresConfig
{
	public int material_num;
	public int id;
	public int show_num;
	public string head;
	public string desc;
	public int type;
	public int page;
	public string name;
	public int material_id;
}

public class TreasuresTreasuresConfigTable
{
	private Dictionary<int, TreasuresTreasuresConfig> m_configs = new Dictionary<int, TreasuresTreasuresConfig>();

	public Dictionary<int, TreasuresTreasuresConfig> configs
	{
		get
		{
			return m_configs;
		}
	}
	
	public object ConfigProcess(string[] row)
    {
        if(row.Length < 9)
        {
            return null;
        }

        RowHelper r = new RowHelper(row);

        // Column order is id, desc, page, material_id, material_num, show_num, type, name, head.
        // Unlike the field declarations, desc comes second and name and head come last.
        return new TreasuresTreasuresConfig()
        {
			id = Utility.ToInt(r.Read()),
			desc = r.Read(),
			page = Utility.ToInt(r.Read()),
			material_id = Utility.ToInt(r.Read()),
			material_num = Utility.ToInt(r.Read()),
			show_num = Utility.ToInt(r.Read()),
			type = Utility.ToInt(r.Read()),
			name = r.Read(),
			head = r.Read(),
        };
    }
	
	public void Load()
	{
		CVSReader reader = new CVSReader();
		// Passes 3 to LoadText, as the exchange and items tables do.
		reader.LoadText("Config/Treasures_treasures.txt", 3);
		int rowCount = reader.GetRowCount();
		for(int i = 0; i < rowCount; i++)
		{
			string[] row = reader.GetRow(i);
			TreasuresTreasuresConfig template = ConfigProcess(row) as TreasuresTreasuresConfig;
			if (template == null)
				continue;
			configs.Add(template.id, template);
		}
	}
}

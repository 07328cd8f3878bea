/*
 * Reads the thief instance table into ThiefInstanceConfig records keyed by id. Each record carries
 * five scalar fields and a fixed array of twenty ThiefInstanceWaveConfig entries. ConfigProcess
 * creates the whole wave array before reading, then fills each entry from a pair of columns, and
 * Load keeps every non-null result.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One wave slot, filled from two adjacent columns of a row.
/// </summary>
public class ThiefInstanceWaveConfig
{
	public int id;
	public int time;
}

public class ThiefInstanceConfig
{
	public string desc;
	public int id;
	public int type;
	public int hp;
	public ThiefInstanceWaveConfig[] wave;
	public int pvecond;
}

public class ThiefInstanceConfigTable
{
	private Dictionary<int, ThiefInstanceConfig> m_configs = new Dictionary<int, ThiefInstanceConfig>();

	public Dictionary<int, ThiefInstanceConfig> configs
	{
		get
		{
			return m_configs;
		}
	}
	
	public object ConfigProcess(string[] row)
    {
        // Forty-five is five scalar columns plus twenty waves of two columns each (5 + 20 × 2 =
        // 45), matching the Read calls one for one.
        if(row.Length < 45)
        {
            return null;
        }

        RowHelper r = new RowHelper(row);

        ThiefInstanceConfig template = new ThiefInstanceConfig();

        // The scalar order is id, desc, type, hp, pvecond. The wave columns start at the sixth.
        template.id = Utility.ToInt(r.Read());
		template.desc = r.Read();
		template.type = Utility.ToInt(r.Read());
		template.hp = Utility.ToInt(r.Read());
		template.pvecond = Utility.ToInt(r.Read());
		// Every slot is constructed before any is filled, so wave always has twenty non-null
		// entries, whatever the wave columns hold.
		template.wave = new ThiefInstanceWaveConfig[20];
		for(int wave_index = 0; wave_index < 20; wave_index++)
		{
			template.wave[wave_index] = new ThiefInstanceWaveConfig();
		}
		// Within each pair the time column comes before the id column, the reverse of the field
		// declarations. wave[0] takes columns six and seven, and wave[19] takes columns forty-four
		// and forty-five.
		template.wave[0].time = Utility.ToInt(r.Read());
		template.wave[0].id = Utility.ToInt(r.Read());
		template.wave[1].time = Utility.ToInt(r.Read());
		template.wave[1].id = Utility.ToInt(r.Read());
		template.wave[2].time = Utility.ToInt(r.Read());
		template.wave[2].id = Utility.ToInt(r.Read());
		template.wave[3].time = Utility.ToInt(r.Read());
		template.wave[3].id = Utility.ToInt(r.Read());
		template.wave[4].time = Utility.ToInt(r.Read());
		template.wave[4].id = Utility.ToInt(r.Read());
		template.wave[5].time = Utility.ToInt(r.Read());
		template.wave[5].id = Utility.ToInt(r.Read());
		template.wave[6].time = Utility.ToInt(r.Read());
		template.wave[6].id = Utility.ToInt(r.Read());
		template.wave[7].time = Utility.ToInt(r.Read());
		template.wave[7].id = Utility.ToInt(r.Read());
		template.wave[8].time = Utility.ToInt(r.Read());
		template.wave[8].id = Utility.ToInt(r.Read());
		template.wave[9].time = Utility.ToInt(r.Read());
		template.wave[9].id = Utility.ToInt(r.Read());
		template.wave[10].time = Utility.ToInt(r.Read());
		template.wave[10].id = Utility.ToInt(r.Read());
		template.wave[11].time = Utility.ToInt(r.Read());
		template.wave[11].id = Utility.ToInt(r.Read());
		template.wave[12].time = Utility.ToInt(r.Read());
		template.wave[12].id = Utility.ToInt(r.Read());
		template.wave[13].time = Utility.ToInt(r.Read());
		template.wave[13].id = Utility.ToInt(r.Read());
		template.wave[14].time = Utility.ToInt(r.Read());
		template.wave[14].id = Utility.ToInt(r.Read());
		template.wave[15].time = Utility.ToInt(r.Read());
		template.wave[15].id = Utility.ToInt(r.Read());
		template.wave[16].time = Utility.ToInt(r.Read());
		template.wave[16].id = Utility.ToInt(r.Read());
		template.wave[17].time = Utility.ToInt(r.Read());
		template.wave[17].id = Utility.ToInt(r.Read());
		template.wave[18].time = Utility.ToInt(r.Read());
		template.wave[18].id = Utility.ToInt(r.Read());
		template.wave[19].time = Utility.ToInt(r.Read());
		template.wave[19].id = Utility.ToInt(r.Read());

       return template;
    }
	
	public void Load()
	{
		CVSReader reader = new CVSReader();
		reader.LoadText("Config/Thief_instance.txt", 1);
		int rowCount = reader.GetRowCount();
		for(int i = 0; i < rowCount; i++)
		{
			string[] row = reader.GetRow(i);
			ThiefInstanceConfig template = ConfigProcess(row) as ThiefInstanceConfig;
			if (template == null)
				continue;
			// A repeated id makes Add throw, leaving only the rows before it loaded.
			configs.Add(template.id, template);
		}
	}
}

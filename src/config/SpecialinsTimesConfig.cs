/*
 * Reads the times table into SpecialinsTimesConfig records, each holding an id and ten viptimes
 * values. Records are stored by id through the same Load and ConfigProcess pair as the other
 * tables.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpecialinsTimesConfig
{
	public int[] viptimes;
	public int id;
}

public class SpecialinsTimesConfigTable
{
	private Dictionary<int, SpecialinsTimesConfig> m_configs = new Dictionary<int, SpecialinsTimesConfig>();

	public Dictionary<int, SpecialinsTimesConfig> configs
	{
		get
		{
			return m_configs;
		}
	}
	
	public object ConfigProcess(string[] row)
    {
        // Eleven is the id plus ten viptimes columns. A row even one column short is rejected
        // whole rather than leaving a slot unset.
        if(row.Length < 11)
        {
            return null;
        }

        RowHelper r = new RowHelper(row);

        SpecialinsTimesConfig template = new SpecialinsTimesConfig();

        template.id = Utility.ToInt(r.Read());
		// The array length of ten is fixed here, so indexes 0 through 9 are present in any stored
		// record, mapped from columns two to eleven.
		template.viptimes = new int[10];
		template.viptimes[0] = Utility.ToInt(r.Read());
		template.viptimes[1] = Utility.ToInt(r.Read());
		template.viptimes[2] = Utility.ToInt(r.Read());
		template.viptimes[3] = Utility.ToInt(r.Read());
		template.viptimes[4] = Utility.ToInt(r.Read());
		template.viptimes[5] = Utility.ToInt(r.Read());
		template.viptimes[6] = Utility.ToInt(r.Read());
		template.viptimes[7] = Utility.ToInt(r.Read());
		template.viptimes[8] = Utility.ToInt(r.Read());
		template.viptimes[9] = Utility.ToInt(r.Read());

       return template;
    }
	
	public void Load()
	{
		CVSReader reader = new CVSReader();
		reader.LoadText("Config/Specialins_times.txt", 1);
		int rowCount = reader.GetRowCount();
		for(int i = 0; i < rowCount; i++)
		{
			string[] row = reader.GetRow(i);
			SpecialinsTimesConfig template = ConfigProcess(row) as SpecialinsTimesConfig;
			if (template == null)
				continue;
			configs.Add(template.id, template);
		}
	}
}

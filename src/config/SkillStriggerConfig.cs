/*
 * Reads the strigger table into SkillStriggerConfig records keyed by id, using the same path as
 * the other tables: Load feeds each row to ConfigProcess, skips null results and adds the rest.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillStriggerConfig
{
	public float[] param;
	public int cata;
	public int id;
}

public class SkillStriggerConfigTable
{
	private Dictionary<int, SkillStriggerConfig> m_configs = new Dictionary<int, SkillStriggerConfig>();

	public Dictionary<int, SkillStriggerConfig> configs
	{
		get
		{
			return m_configs;
		}
	}
	
	public object ConfigProcess(string[] row)
    {
        // Four columns match the four Read calls: id, cata and the two param values. Shorter rows
        // yield null.
        if(row.Length < 4)
        {
            return null;
        }

        RowHelper r = new RowHelper(row);

        SkillStriggerConfig template = new SkillStriggerConfig();

        template.id = Utility.ToInt(r.Read());
		template.cata = Utility.ToInt(r.Read());
		template.param = new float[2];
		template.param[0] = Utility.ToFloat(r.Read());
		template.param[1] = Utility.ToFloat(r.Read());

       return template;
    }
	
	public void Load()
	{
		CVSReader reader = new CVSReader();
		reader.LoadText("Config/Skill_strigger.txt", 1);
		int rowCount = reader.GetRowCount();
		for(int i = 0; i < rowCount; i++)
		{
			string[] row = reader.GetRow(i);
			SkillStriggerConfig template = ConfigProcess(row) as SkillStriggerConfig;
			if (template == null)
				continue;
			// A repeated id makes Add throw and ends the load.
			configs.Add(template.id, template);
		}
	}
}

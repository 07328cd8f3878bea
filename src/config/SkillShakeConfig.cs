/*
 * Reads skill shake settings from a text table into a dictionary keyed by id. Load walks every
 * row, and ConfigProcess maps each row's columns in fixed order into a SkillShakeConfig.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillShakeConfigTable
{
	private Dictionary<int, SkillShakeConfig> m_configs = new Dictionary<int, SkillShakeConfig>();

	public Dictionary<int, SkillShakeConfig> configs
	{
		get
		{
			return m_configs;
		}
	}
	
	public object ConfigProcess(string[] row)
    {
        // Rows with fewer than nine columns yield null rather than an entry.
        if(row.Length < 9)
        {
            return null;
        }

        RowHelper r = new RowHelper(row);

        return new SkillShakeConfig()
        {
			id = Utility.ToInt(r.Read()),
			num = Utility.ToInt(r.Read()),
			amountx = Utility.ToFloat(r.Read()),
			amounty = Utility.ToFloat(r.Read()),
			amountz = Utility.ToFloat(r.Read()),
			dis = Utility.ToFloat(r.Read()),
			speed = Utility.ToFloat(r.Read()),
			decal = Utility.ToFloat(r.Read()),
			timescale = Utility.ToInt(r.Read()),
        };
    }
	
	public void Load()
	{
		CVSReader reader = new CVSReader();
		reader.LoadText("Config/Skill_shake.txt", 1);
		int rowCount = reader.GetRowCount();
		for(int i = 0; i < rowCount; i++)
		{
			string[] row = reader.GetRow(i);
			SkillShakeConfig template = ConfigProcess(row) as SkillShakeConfig;
			// Dictionary.Add throws on a repeated id, so ids must be unique.
			configs.Add(template.id, template);
		}
	}
}

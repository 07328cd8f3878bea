/*
 * Loads the tutorial guide table into TutorialGuideConfig records keyed by id, through the same
 * Load and ConfigProcess pair as the other tables.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialGuideConfig
{
	public int step;
	public int weight;
	public string ui;
	public int id;
	public int condition_id;
	public int condition_param;
	public int disappear_param;
	public int disappear_id;
	public int force;
	public int total;
	public int multiappear;
	public int prompt;
}

public class TutorialGuideConfigTable
{
	private Dictionary<int, TutorialGuideConfig> m_configs = new Dictionary<int, TutorialGuideConfig>();

	public Dictionary<int, TutorialGuideConfig> configs
	{
		get
		{
			return m_configs;
		}
	}
	
	public object ConfigProcess(string[] row)
    {
        // Twelve columns, one per field. ui is the only one kept as a string.
        if(row.Length < 12)
        {
            return null;
        }

        RowHelper r = new RowHelper(row);

        // Initializer order sets the columns: id, weight, condition_id, condition_param, prompt,
        // multiappear, disappear_id, disappear_param, total, force, ui, step. The field
        // declarations follow a different order, so column edits must follow these lines.
        return new TutorialGuideConfig()
        {
			id = Utility.ToInt(r.Read()),
			weight = Utility.ToInt(r.Read()),
			condition_id = Utility.ToInt(r.Read()),
			condition_param = Utility.ToInt(r.Read()),
			prompt = Utility.ToInt(r.Read()),
			multiappear = Utility.ToInt(r.Read()),
			disappear_id = Utility.ToInt(r.Read()),
			disappear_param = Utility.ToInt(r.Read()),
			total = Utility.ToInt(r.Read()),
			force = Utility.ToInt(r.Read()),
			ui = r.Read(),
			step = Utility.ToInt(r.Read()),
        };
    }
	
	public void Load()
	{
		CVSReader reader = new CVSReader();
		reader.LoadText("Config/Tutorial_guide.txt", 1);
		int rowCount = reader.GetRowCount();
		for(int i = 0; i < rowCount; i++)
		{
			string[] row = reader.GetRow(i);
			TutorialGuideConfig template = ConfigProcess(row) as TutorialGuideConfig;
			if (template == null)
				continue;
			// A duplicate id throws from Add and stops the loop.
			configs.Add(template.id, template);
		}
	}
}

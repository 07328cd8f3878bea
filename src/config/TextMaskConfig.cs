/*
 * Loads the text mask table as TextMaskConfig records, each an idx and a word, stored in a
 * dictionary keyed by idx.
 */
using System.Collections.Generic;
using UnityEngine;

public class TextMaskConfig
{
	public int idx;
	public string word;
}

public class TextMaskConfigTable
{
	private Dictionary<int, TextMaskConfig> m_configs = new Dictionary<int, TextMaskConfig>();

	public Dictionary<int, TextMaskConfig> configs
	{
		get
		{
			return m_configs;
		}
	}
	
	public object ConfigProcess(string[] row)
    {
        // Both columns are required. A one-column row returns null and Load drops it.
        if(row.Length < 2)
        {
            return null;
        }

        RowHelper r = new RowHelper(row);

        return new TextMaskConfig()
        {
			idx = Utility.ToInt(r.Read()),
			word = r.Read(),
        };
    }
	
	public void Load()
	{
		CVSReader reader = new CVSReader();
		reader.LoadText("Config/Text_mask.txt", 1);
		int rowCount = reader.GetRowCount();
		for(int i = 0; i < rowCount; i++)
		{
			string[] row = reader.GetRow(i);
			TextMaskConfig template = ConfigProcess(row) as TextMaskConfig;
			if (template == null)
				continue;
			// Keyed by idx. A duplicate idx throws from Add and stops the loop.
			configs.Add(template.idx, template);
		}
	}
}

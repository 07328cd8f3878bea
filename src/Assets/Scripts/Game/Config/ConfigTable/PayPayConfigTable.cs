/*
 * Loads payment entries from Config/Pay_pay.txt into a dictionary keyed by id. ConfigProcess reads
 * eleven values in a fixed order, keeping desc and both award descriptions as text, parsing price
 * as a float and the rest as ints.
 */
using System.Collections.Generic;
using UnityEngine;

public class PayPayConfigTable
{
	private Dictionary<int, PayPayConfig> m_configs = new Dictionary<int,PayPayConfig>();
	public PayPayConfigTable() {}
	public Dictionary<int, PayPayConfig> configs {get {return m_configs;}}
	public object ConfigProcess(string[] row)
	{
		// The minimum of 11 matches the eleven Read calls in the initializer.
		if (row.Length < 11)
		{
			return null;
		}

		RowHelper reader = new RowHelper(row);
		// Each award id is followed by its description text (firstaward then firstaward_desc,
		// award then award_desc), so those columns come in pairs.
		return new PayPayConfig {
		id = (int)Utility.ToInt(reader.Read()), 
			desc = reader.Read(), 
			price = Utility.ToFloat(reader.Read()), 
			type = (int)Utility.ToInt(reader.Read()), 
			num = (int)Utility.ToInt(reader.Read()), 
			firstaward = (int)Utility.ToInt(reader.Read()), 
			firstaward_desc = reader.Read(), 
			award = (int)Utility.ToInt(reader.Read()), 
			award_desc = reader.Read(), 
			sort = (int)Utility.ToInt(reader.Read()), 
			icon = (int)Utility.ToInt(reader.Read()), 
		};
    }

	public void Load()
	{
		CVSReader reader = new CVSReader();
		reader.LoadText("Config/Pay_pay.txt", 1);
		
		int count = reader.GetRowCount();
		for(int i = 0; i < count; ++i)
		{
			string[] row = reader.GetRow(i);
			PayPayConfig config = ConfigProcess(row) as PayPayConfig;
			if (config == null)
				continue;
			// Add throws on a duplicate id.
			configs.Add(config.id, config);
		}
	}
}

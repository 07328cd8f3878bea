/*
 * Loads error-code texts from Config/Msg_errcode.txt into a dictionary keyed by the numeric
 * errcode. Each entry holds the en and ch strings read from the same row.
 */
using System.Collections.Generic;
using UnityEngine;

public class MsgErrcodeConfigTable
{
	private Dictionary<int, MsgErrcodeConfig> m_configs = new Dictionary<int,MsgErrcodeConfig>();
	public MsgErrcodeConfigTable() {}
	public Dictionary<int, MsgErrcodeConfig> configs {get {return m_configs;}}
	public object ConfigProcess(string[] row)
	{
		// The three Read calls need at least three values; shorter rows give null.
		if (row.Length < 3)
		{
			return null;
		}

		RowHelper reader = new RowHelper(row);
		// errcode is read first, then en, then ch; this order follows the column order.
		return new MsgErrcodeConfig {
		errcode = (int)Utility.ToInt(reader.Read()), 
			en = reader.Read(), 
			ch = reader.Read(), 
		};
    }

	public void Load()
	{
		CVSReader reader = new CVSReader();
		reader.LoadText("Config/Msg_errcode.txt", 1);
		
		int count = reader.GetRowCount();
		for(int i = 0; i < count; ++i)
		{
			string[] row = reader.GetRow(i);
			MsgErrcodeConfig config = ConfigProcess(row) as MsgErrcodeConfig;
			if (config == null)
				continue;
			// Keyed by errcode rather than an id field, and a repeated code makes Add throw.
			configs.Add(config.errcode, config);
		}
	}
}

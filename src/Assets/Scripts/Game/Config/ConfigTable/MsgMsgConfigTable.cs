/*
 * Loads messages from Config/Msg_msg.txt into a dictionary keyed by id, each entry holding a title
 * and a content string from the same row.
 */
using System.Collections.Generic;
using UnityEngine;

public class MsgMsgConfigTable
{
	private Dictionary<int, MsgMsgConfig> m_configs = new Dictionary<int,MsgMsgConfig>();
	public MsgMsgConfigTable() {}
	public Dictionary<int, MsgMsgConfig> configs {get {return m_configs;}}
	public object ConfigProcess(string[] row)
	{
		// Three values are needed for id, title and content; shorter rows give null.
		if (row.Length < 3)
		{
			return null;
		}

		RowHelper reader = new RowHelper(row);
		// title is read before content, so the title column must come first.
		return new MsgMsgConfig {
		id = (int)Utility.ToInt(reader.Read()), 
			title = reader.Read(), 
			content = reader.Read(), 
		};
    }

	public void Load()
	{
		CVSReader reader = new CVSReader();
		reader.LoadText("Config/Msg_msg.txt", 1);
		
		int count = reader.GetRowCount();
		for(int i = 0; i < count; ++i)
		{
			string[] row = reader.GetRow(i);
			MsgMsgConfig config = ConfigProcess(row) as MsgMsgConfig;
			if (config == null)
				continue;
			// A duplicate id makes Add throw and stops Load.
			configs.Add(config.id, config);
		}
	}
}

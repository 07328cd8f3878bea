/*
 * Reads the conversation table into a dictionary keyed by idx. Load walks the CVSReader rows,
 * ConfigProcess turns each row into a ConversationConversationConfig, or null when the row is too
 * short, and each result is added to the dictionary returned by configs.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConversationConversationConfig
{
    public int type;
    public string[] content;
    public int idx;
}

public class ConversationConversationConfigTable
{
    /// <summary>
    /// This is the live lookup; configs hands out this same instance, so callers see every entry
    /// Load adds.
    /// </summary>
    private Dictionary<int, ConversationConversationConfig> m_configs = new Dictionary<int, ConversationConversationConfig>();

    public ConversationConversationConfigTable()
    {
    }

    public Dictionary<int, ConversationConversationConfig> configs
    {
        get
        {
            return m_configs;
        }
    }

    public object ConfigProcess(string[] row)
    {
        // The two numeric columns plus three content columns make five, so a shorter row returns
        // null and Load skips it.
        if (row.Length < 5)
        {
            return null;
        }
        RowHelper helper = new RowHelper(row);
        ConversationConversationConfig config = new ConversationConversationConfig();
        config.idx = Utility.ToInt(helper.Read());
        config.type = Utility.ToInt(helper.Read());
        // content always has three slots, filled from consecutive columns.
        config.content = new string[3];
        config.content[0] = helper.Read();
        config.content[1] = helper.Read();
        config.content[2] = helper.Read();
        return config;
    }

    public void Load()
    {
        CVSReader cvsReader = new CVSReader();
        cvsReader.LoadText("Config/Conversation_conversation.txt", 1);
		int count = cvsReader.GetRowCount();
        for (int i = 0; i < count; i++)
        {
            string[] row = cvsReader.GetRow(i);
            ConversationConversationConfig item = ConfigProcess(row) as ConversationConversationConfig;
            if (item == null)
                continue;
            // Dictionary.Add throws on a repeated idx, so each idx must appear once in the file
            // and Load should run once per table.
            this.configs.Add(item.idx, item);
        }
    }
}

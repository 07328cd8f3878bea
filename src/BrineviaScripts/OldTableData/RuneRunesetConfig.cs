/*
 * Maps rune set numbers to a level, read from Config/Rune_runeset.txt. Load hands each row to
 * ConfigProcess and adds the parsed entries by set.
 */
using System.Collections.Generic;

public class RuneRunesetConfig
{
    public int set;
    public int level;

    public RuneRunesetConfig()
    {
    }
}

public class RuneRunesetConfigTable
{
    private Dictionary<int, RuneRunesetConfig> m_configs = new Dictionary<int, RuneRunesetConfig>();

    public RuneRunesetConfigTable()
    {
    }

    public Dictionary<int, RuneRunesetConfig> configs { get { return m_configs; } }

    public object ConfigProcess(string[] row)
    {
        // Both set and level are needed. A row with fewer than two fields returns null and is
        // skipped.
        if (row.Length < 2) { return null; }

        RowHelper helper = new RowHelper(row);
        RuneRunesetConfig config = new RuneRunesetConfig();
        config.set = Utility.ToInt(helper.Read());
        config.level = Utility.ToInt(helper.Read());

        return config;
    }

    public void Load()
    {
        CVSReader reader = new CVSReader();
        reader.LoadText("Config/Rune_runeset.txt", 1);
        int rowCount = reader.GetRowCount();
        for (int i = 0; i < rowCount; i++)
        {
            string[] row = reader.GetRow(i);
            RuneRunesetConfig v = ConfigProcess(row) as RuneRunesetConfig;
            if (v == null)
                continue;
            // Each set may appear only once, because Dictionary.Add throws on a repeated key.
            configs.Add(v.set, v);
        }

    }
}

/*
 * Loads rune strengthening data from Config/Rune_strengthen.txt, one entry per quality. Each row
 * gives quality, maxlevel and fifteen experience values. ConfigProcess packs the experience values
 * into a fixed-size int array, and Load stores the entries by quality.
 */
using System.Collections.Generic;

public class RuneStrengthenConfig
{
    public int quality;
    public int maxlevel;
    /// <summary>
    /// Always fifteen elements after parsing, whatever maxlevel holds.
    /// </summary>
    public int[] exp;

    public RuneStrengthenConfig()
    {
    }
}

public class RuneStrengthenConfigTable
{
    private Dictionary<int, RuneStrengthenConfig> m_configs = new Dictionary<int, RuneStrengthenConfig>();

    public RuneStrengthenConfigTable()
    {
    }

    public Dictionary<int, RuneStrengthenConfig> configs { get { return m_configs; } }

    public object ConfigProcess(string[] row)
    {
        // 17 fields are required: quality, maxlevel and fifteen exp values, so 2 + 15 = 17.
        // Shorter rows return null and Load skips them.
        if (row.Length < 17) { return null; }

        RowHelper helper = new RowHelper(row);

        RuneStrengthenConfig config = new RuneStrengthenConfig();
        config.quality = Utility.ToInt(helper.Read());
        config.maxlevel = Utility.ToInt(helper.Read());
        // The array length is fixed at 15. maxlevel is stored as read and neither sizes nor bounds
        // the array, so exp[k] is simply the k-th experience column after maxlevel; for example,
        // exp[14] is the last of the 17 fields.
        config.exp = new int[15];
        config.exp[0] = Utility.ToInt(helper.Read());
        config.exp[1] = Utility.ToInt(helper.Read());
        config.exp[2] = Utility.ToInt(helper.Read());
        config.exp[3] = Utility.ToInt(helper.Read());
        config.exp[4] = Utility.ToInt(helper.Read());
        config.exp[5] = Utility.ToInt(helper.Read());
        config.exp[6] = Utility.ToInt(helper.Read());
        config.exp[7] = Utility.ToInt(helper.Read());
        config.exp[8] = Utility.ToInt(helper.Read());
        config.exp[9] = Utility.ToInt(helper.Read());
        config.exp[10] = Utility.ToInt(helper.Read());
        config.exp[11] = Utility.ToInt(helper.Read());
        config.exp[12] = Utility.ToInt(helper.Read());
        config.exp[13] = Utility.ToInt(helper.Read());
        config.exp[14] = Utility.ToInt(helper.Read());

        return config;
    }

    public void Load()
    {
        CVSReader reader = new CVSReader();
        reader.LoadText("Config/Rune_strengthen.txt", 1);
        int rowCount = reader.GetRowCount();
        for (int i = 0; i < rowCount; i++)
        {
            string[] row = reader.GetRow(i);
            RuneStrengthenConfig v = ConfigProcess(row) as RuneStrengthenConfig;
            if (v == null)
                continue;
            // Keyed by quality, so two rows with the same quality make Dictionary.Add throw.
            configs.Add(v.quality, v);
        }

    }
}

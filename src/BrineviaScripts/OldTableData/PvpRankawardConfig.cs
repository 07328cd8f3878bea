/*
 * Builds a lookup of PvP rank-award rows from Config/Pvp_rankaward.txt, keyed by idx. Load walks
 * every reader row and passes it to ConfigProcess, which turns it into a PvpRankawardConfig with
 * three num/id reward pairs. Load adds each accepted row to the m_configs dictionary that the
 * configs property exposes.
 */
using System.Collections.Generic;

public class PvpRankawardConfigTable
{
    private Dictionary<int, PvpRankawardConfig> m_configs = new Dictionary<int, PvpRankawardConfig>();

    public PvpRankawardConfigTable()
    {
    }

    public Dictionary<int, PvpRankawardConfig> configs { get { return m_configs; } }

    /// <summary>
    /// A row with fewer than 10 fields returns null, and Load treats null as "skip". Ten is exactly
    /// idx, start, stop and desc plus three num/id pairs.
    /// </summary>
    public object ConfigProcess(string[] row)
    {
        if (row.Length < 10) { return null; }

        RowHelper helper = new RowHelper(row);

        PvpRankawardConfig config = new PvpRankawardConfig();
        config.idx = Utility.ToInt(helper.Read());
        config.start = Utility.ToInt(helper.Read());
        config.stop = Utility.ToInt(helper.Read());
        config.desc = helper.Read();
        // All three slots are created before any field is read, so the pair assignments below
        // never write into a null element. Each pair is read num first, then id.
        config.item = new PvpRankawardItemConfig[3];
        for (int i = 0; i < 3; i++)
        {
            config.item[i] = new PvpRankawardItemConfig();
        }
        config.item[0].num = Utility.ToInt(helper.Read());
        config.item[0].id = Utility.ToInt(helper.Read());
        config.item[1].num = Utility.ToInt(helper.Read());
        config.item[1].id = Utility.ToInt(helper.Read());
        config.item[2].num = Utility.ToInt(helper.Read());
        config.item[2].id = Utility.ToInt(helper.Read());

        return config;
    }

    public void Load()
    {
        CVSReader reader = new CVSReader();
        reader.LoadText("Config/Pvp_rankaward.txt", 1);
        int rowCount = reader.GetRowCount();
        for (int i = 0; i < rowCount; i++)
        {
            string[] row = reader.GetRow(i);
            PvpRankawardConfig v = ConfigProcess(row) as PvpRankawardConfig;
            if (v == null)
                continue;
            // Dictionary.Add throws on a repeated idx. Because m_configs is never cleared, calling
            // Load twice on the same table throws on the first row.
            configs.Add(v.idx, v);
        }

    }
}

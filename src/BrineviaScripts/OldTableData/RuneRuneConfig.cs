/*
 * Loads rune definitions from Config/Rune_rune.txt into a dictionary keyed by id. Each row holds
 * four integer columns followed by twenty-nine float columns: powercoef, then fourteen stat
 * values, each paired with a matching _grow value. ConfigProcess maps columns to fields purely by
 * the order of its Read calls. Load keeps every row that passes the length check.
 */
using System.Collections.Generic;

/// <summary>
/// Fields are declared in the same order the row supplies them, so a column can be checked against
/// the parse order in ConfigProcess line by line.
/// </summary>
public class RuneRuneConfig
{
    public int id;
    public int quality;
    public int addattr;
    public int level;
    /// <summary>
    /// From here down, every field is a float parsed with Utility.ToFloat, and each stat field is
    /// followed directly by its _grow counterpart.
    /// </summary>
    public float powercoef;
    public float hpgrad;
    public float hpgrad_grow;
    public float phyatkgrad;
    public float phyatkgrad_grow;
    public float magicatkgrad;
    public float magicatkgrad_grow;
    public float defbasicgrad;
    public float defbasicgrad_grow;
    public float magdefbasicgrad;
    public float magdefbasicgrad_grow;
    public float hitgrad;
    public float hitgrad_grow;
    public float magichitgrad;
    public float magichitgrad_grow;
    public float dodgegrad;
    public float dodgegrad_grow;
    public float debuffhitgrad;
    public float debuffhitgrad_grow;
    public float debuffdodgegrad;
    public float debuffdodgegrad_grow;
    public float critgrad;
    public float critgrad_grow;
    public float becuredgrad;
    public float becuredgrad_grow;
    public float atta_de;
    public float atta_de_grow;
    public float magic_de;
    public float magic_de_grow;

    public RuneRuneConfig()
    {
    }
}

public class RuneRuneConfigTable
{
    private Dictionary<int, RuneRuneConfig> m_configs = new Dictionary<int, RuneRuneConfig>();

    public RuneRuneConfigTable()
    {
    }

    public Dictionary<int, RuneRuneConfig> configs { get { return m_configs; } }

    public object ConfigProcess(string[] row)
    {
        // 33 fields are required: four integers (id, quality, addattr, level), powercoef, and
        // fourteen stat/_grow pairs, so 4 + 1 + 28 = 33. Rows shorter than that return null.
        if (row.Length < 33) { return null; }

        RowHelper helper = new RowHelper(row);
        RuneRuneConfig config = new RuneRuneConfig();
        config.id = Utility.ToInt(helper.Read());
        config.quality = Utility.ToInt(helper.Read());
        config.addattr = Utility.ToInt(helper.Read());
        config.level = Utility.ToInt(helper.Read());
        // The Read calls carry no column index. Inserting or moving a column shifts every later
        // field by one, so the field order and the length check must change together.
        config.powercoef = Utility.ToFloat(helper.Read());
        config.hpgrad = Utility.ToFloat(helper.Read());
        config.hpgrad_grow = Utility.ToFloat(helper.Read());
        config.phyatkgrad = Utility.ToFloat(helper.Read());
        config.phyatkgrad_grow = Utility.ToFloat(helper.Read());
        config.magicatkgrad = Utility.ToFloat(helper.Read());
        config.magicatkgrad_grow = Utility.ToFloat(helper.Read());
        config.defbasicgrad = Utility.ToFloat(helper.Read());
        config.defbasicgrad_grow = Utility.ToFloat(helper.Read());
        config.magdefbasicgrad = Utility.ToFloat(helper.Read());
        config.magdefbasicgrad_grow = Utility.ToFloat(helper.Read());
        config.hitgrad = Utility.ToFloat(helper.Read());
        config.hitgrad_grow = Utility.ToFloat(helper.Read());
        config.magichitgrad = Utility.ToFloat(helper.Read());
        config.magichitgrad_grow = Utility.ToFloat(helper.Read());
        config.dodgegrad = Utility.ToFloat(helper.Read());
        config.dodgegrad_grow = Utility.ToFloat(helper.Read());
        config.debuffhitgrad = Utility.ToFloat(helper.Read());
        config.debuffhitgrad_grow = Utility.ToFloat(helper.Read());
        config.debuffdodgegrad = Utility.ToFloat(helper.Read());
        config.debuffdodgegrad_grow = Utility.ToFloat(helper.Read());
        config.critgrad = Utility.ToFloat(helper.Read());
        config.critgrad_grow = Utility.ToFloat(helper.Read());
        config.becuredgrad = Utility.ToFloat(helper.Read());
        config.becuredgrad_grow = Utility.ToFloat(helper.Read());
        config.atta_de = Utility.ToFloat(helper.Read());
        config.atta_de_grow = Utility.ToFloat(helper.Read());
        config.magic_de = Utility.ToFloat(helper.Read());
        config.magic_de_grow = Utility.ToFloat(helper.Read());

        return config;
    }

    public void Load()
    {
        CVSReader reader = new CVSReader();
        reader.LoadText("Config/Rune_rune.txt", 1);
        int rowCount = reader.GetRowCount();
        for (int i = 0; i < rowCount; i++)
        {
            string[] row = reader.GetRow(i);
            RuneRuneConfig v = ConfigProcess(row) as RuneRuneConfig;
            if (v == null)
                continue;
            // Keyed by id. A repeated id makes Dictionary.Add throw, and the remaining rows are
            // not loaded.
            configs.Add(v.id, v);
        }

    }
}

/// <summary>
/// Builds an in-memory lookup of equipment strengthening rows from the Equip_strengthen text table.
/// Load reads every row through CVSReader and hands each one to ConfigProcess, which turns a row of
/// at least 17 columns into an EquipStrengthenConfig. Load then stores each result under its
/// quality value. Run Load only once per instance before reading configs, because the dictionary is
/// never cleared.
/// </summary>
public class EquipStrengthenConfigTable
{
    /// <summary>
    /// Keyed by quality, so two rows with the same quality make Dictionary.Add throw during Load.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, EquipStrengthenConfig> m_configs = new System.Collections.Generic.Dictionary<int, EquipStrengthenConfig>();

    #region methods

    /// <summary>
    /// Returns the field itself, so callers share and can modify the loaded dictionary.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, EquipStrengthenConfig> configs
    {
        get { return m_configs; }
    }


    #endregion
    #region constructor and destructor

    public EquipStrengthenConfigTable()
    {
    }

    #endregion
    #region base method

    public object ConfigProcess(string[] row)
    {
        // A 16-column row returns null and Load skips it. Seventeen columns are exactly quality,
        // maxlevel and the 15 exp values read below.
        if (row.Length < 17) // skip some reserve row
            return null;
        var r = new RowHelper(row);
        var param = new EquipStrengthenConfig();
        param.quality = Utility.ToInt(r.Read());
        param.maxlevel = Utility.ToInt(r.Read());
        param.exp = new int[15];
        param.exp[0] = Utility.ToInt(r.Read());
        param.exp[1] = Utility.ToInt(r.Read());
        param.exp[2] = Utility.ToInt(r.Read());
        param.exp[3] = Utility.ToInt(r.Read());
        param.exp[4] = Utility.ToInt(r.Read());
        param.exp[5] = Utility.ToInt(r.Read());
        param.exp[6] = Utility.ToInt(r.Read());
        param.exp[7] = Utility.ToInt(r.Read());
        param.exp[8] = Utility.ToInt(r.Read());
        param.exp[9] = Utility.ToInt(r.Read());
        param.exp[10] = Utility.ToInt(r.Read());
        param.exp[11] = Utility.ToInt(r.Read());
        param.exp[12] = Utility.ToInt(r.Read());
        param.exp[13] = Utility.ToInt(r.Read());
        param.exp[14] = Utility.ToInt(r.Read());
        return param;
    }

    public void Load()
    {
        var cvs = new CVSReader();
        cvs.LoadText("Config/Equip_strengthen.txt", 1);
        var count = cvs.GetRowCount();
        for (var i = 0; i < count; i++)
        {
            var row = cvs.GetRow(i);
            var config = ConfigProcess(row) as EquipStrengthenConfig;
            if (config == null)
                continue;
            configs.Add(config.quality, config);
        }
    }

    #endregion
}

/// <summary>
/// Loads equipment suit rows from Equip_suit into a dictionary keyed by suit id. Load walks every
/// row of the text table, and ConfigProcess converts each row of at least 22 columns into an
/// EquipSuitConfig holding seven addition entries. Shorter rows are dropped. Because m_configs is
/// never cleared, a second Load on the same instance re-adds existing ids and Dictionary.Add
/// throws.
/// </summary>
public class EquipSuitConfigTable
{
    private System.Collections.Generic.Dictionary<int, EquipSuitConfig> m_configs =
        new System.Collections.Generic.Dictionary<int, EquipSuitConfig>();

    #region methods

    public System.Collections.Generic.Dictionary<int, EquipSuitConfig> configs
    {
        get { return m_configs; }
    }

    #endregion
    #region constructor and destructor

    #endregion

    #region base method

    /// <summary>
    /// Returns object, so Load casts with as; the result is either a filled EquipSuitConfig or null
    /// for a short row.
    /// </summary>
    public object ConfigProcess(string[] row)
    {
        // The 22 columns are the id plus seven groups of type, num and value; a row with 21
        // columns is skipped.
        if (row.Length < 22) // skip some reserve row
            return null;
        var r = new RowHelper(row);
        var param = new EquipSuitConfig();
        {
            param.id = Utility.ToInt(r.Read());
            // All seven entries are created first so the reads below can assign into them, and
            // every config always carries exactly seven entries.
            param.addition = new EquipSuitAdditionConfig[7];
            for (var i = 0; i < 7; i++)
                param.addition[i] = new EquipSuitAdditionConfig();
            param.addition[0].type = Utility.ToInt(r.Read());
            param.addition[0].num = Utility.ToInt(r.Read());
            param.addition[0].value = Utility.ToFloat(r.Read());
            param.addition[1].type = Utility.ToInt(r.Read());
            param.addition[1].num = Utility.ToInt(r.Read());
            param.addition[1].value = Utility.ToFloat(r.Read());
            param.addition[2].type = Utility.ToInt(r.Read());
            param.addition[2].num = Utility.ToInt(r.Read());
            param.addition[2].value = Utility.ToFloat(r.Read());
            param.addition[3].type = Utility.ToInt(r.Read());
            param.addition[3].num = Utility.ToInt(r.Read());
            param.addition[3].value = Utility.ToFloat(r.Read());
            param.addition[4].type = Utility.ToInt(r.Read());
            param.addition[4].num = Utility.ToInt(r.Read());
            param.addition[4].value = Utility.ToFloat(r.Read());
            param.addition[5].type = Utility.ToInt(r.Read());
            param.addition[5].num = Utility.ToInt(r.Read());
            param.addition[5].value = Utility.ToFloat(r.Read());
            param.addition[6].type = Utility.ToInt(r.Read());
            param.addition[6].num = Utility.ToInt(r.Read());
            param.addition[6].value = Utility.ToFloat(r.Read());
        }
        return param;
    }

    public void Load()
    {
        var cvs = new CVSReader();
        cvs.LoadText("Config/Equip_suit.txt", 1);
        var count = cvs.GetRowCount();
        for (var i = 0; i < count; i++)
        {
            var row = cvs.GetRow(i);
            var config = ConfigProcess(row) as EquipSuitConfig;
            if (config == null)
                continue;
            configs.Add(config.id, config);
        }
    }

    #endregion
}

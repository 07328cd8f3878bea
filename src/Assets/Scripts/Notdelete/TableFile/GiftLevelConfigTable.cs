/// <summary>
/// Loads Gift_level rows into GiftLevelConfig objects keyed by id. Load sends each CVSReader row to
/// ConfigProcess, which returns null for rows under 19 columns. Otherwise it reads id, name, level
/// and eight num/id item pairs in that column order. Load skips the nulls and adds the rest; a
/// repeated id, or a second Load on the same instance, makes Dictionary.Add throw.
/// </summary>
public class GiftLevelConfigTable
{
    private System.Collections.Generic.Dictionary<int, GiftLevelConfig> m_configs =
        new System.Collections.Generic.Dictionary<int, GiftLevelConfig>();

    #region methods

    public System.Collections.Generic.Dictionary<int, GiftLevelConfig> configs
    {
        get { return m_configs; }
    }

    #endregion
    #region constructor and destructor

    #endregion

    #region base method

    public object ConfigProcess(string[] row)
    {
        // The 19 columns are id, name and level plus eight items of two columns each (3 + 16).
        if (row.Length < 19) // skip some reserve row
            return null;
        var r = new RowHelper(row);
        var param = new GiftLevelConfig();
        {
            param.id = Utility.ToInt(r.Read());
            param.name = r.Read();
            param.level = Utility.ToInt(r.Read());
            // There are always eight entries, filled num before id, so a file that swapped those
            // columns would load counts as ids and ids as counts.
            param.item = new GiftLevelItemConfig[8];
            for (var i = 0; i < 8; i++)
                param.item[i] = new GiftLevelItemConfig();
            param.item[0].num = Utility.ToInt(r.Read());
            param.item[0].id = Utility.ToInt(r.Read());
            param.item[1].num = Utility.ToInt(r.Read());
            param.item[1].id = Utility.ToInt(r.Read());
            param.item[2].num = Utility.ToInt(r.Read());
            param.item[2].id = Utility.ToInt(r.Read());
            param.item[3].num = Utility.ToInt(r.Read());
            param.item[3].id = Utility.ToInt(r.Read());
            param.item[4].num = Utility.ToInt(r.Read());
            param.item[4].id = Utility.ToInt(r.Read());
            param.item[5].num = Utility.ToInt(r.Read());
            param.item[5].id = Utility.ToInt(r.Read());
            param.item[6].num = Utility.ToInt(r.Read());
            param.item[6].id = Utility.ToInt(r.Read());
            param.item[7].num = Utility.ToInt(r.Read());
            param.item[7].id = Utility.ToInt(r.Read());
        }
        return param;
    }

    public void Load()
    {
        var cvs = new CVSReader();
        cvs.LoadText("Config/Gift_level.txt", 1);
        var count = cvs.GetRowCount();
        for (var i = 0; i < count; i++)
        {
            var row = cvs.GetRow(i);
            var config = ConfigProcess(row) as GiftLevelConfig;
            if (config == null)
                continue;
            // Keyed by id, not level, so several rows may share a level.
            configs.Add(config.id, config);
        }
    }

    #endregion
}

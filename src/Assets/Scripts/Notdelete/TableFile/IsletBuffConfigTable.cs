/// <summary>
/// Loads Islet_buff rows into IsletBuffConfig objects keyed by id. ConfigProcess requires 11
/// columns and reads them in order, mixing integers, one float value and the desc, name, itemname
/// and head strings. Shorter rows return null and Load skips them.
/// </summary>
public class IsletBuffConfigTable
{
    private System.Collections.Generic.Dictionary<int, IsletBuffConfig> m_configs =
        new System.Collections.Generic.Dictionary<int, IsletBuffConfig>();

    #region methods

    public System.Collections.Generic.Dictionary<int, IsletBuffConfig> configs
    {
        get { return m_configs; }
    }

    #endregion
    #region constructor and destructor

    #endregion

    #region base method

    public object ConfigProcess(string[] row)
    {
        if (row.Length < 11) // skip some reserve row
            return null;
        var r = new RowHelper(row);
        var param = new IsletBuffConfig();
        {
            param.id = Utility.ToInt(r.Read());
            param.fix = Utility.ToInt(r.Read());
            param.value = Utility.ToFloat(r.Read());
            param.type = Utility.ToInt(r.Read());
            // desc sits between type and price, so string and number columns interleave. Each
            // column must stay at its position for the ToInt and ToFloat calls to get the right
            // text.
            param.desc = r.Read();
            param.price = Utility.ToInt(r.Read());
            param.single = Utility.ToInt(r.Read());
            param.holdnum = Utility.ToInt(r.Read());
            param.name = r.Read();
            param.itemname = r.Read();
            param.head = r.Read();
        }
        return param;
    }

    public void Load()
    {
        var cvs = new CVSReader();
        cvs.LoadText("Config/Islet_buff.txt", 1);
        var count = cvs.GetRowCount();
        for (var i = 0; i < count; i++)
        {
            var row = cvs.GetRow(i);
            var config = ConfigProcess(row) as IsletBuffConfig;
            if (config == null)
                continue;
            configs.Add(config.id, config);
        }
    }

    #endregion
}

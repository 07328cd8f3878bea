/// <summary>
/// Loads the Group_product table into a dictionary that maps each group string to its
/// GroupProductConfig. ConfigProcess reads group from the first column and name from the second,
/// returning null for rows under two columns. Load stores the rest under group.
/// </summary>
public class GroupProductConfigTable
{
    private System.Collections.Generic.Dictionary<string, GroupProductConfig> m_configs =
        new System.Collections.Generic.Dictionary<string, GroupProductConfig>();

    #region methods

    public System.Collections.Generic.Dictionary<string, GroupProductConfig> configs
    {
        get { return m_configs; }
    }

    #endregion
    #region constructor and destructor

    #endregion

    #region base method

    public object ConfigProcess(string[] row)
    {
        if (row.Length < 2) // skip some reserve row
            return null;
        var r = new RowHelper(row);
        var param = new GroupProductConfig();
        {
            // Group is read before name, so the file's first column is the key, even though the
            // config class declares name first.
            param.group = r.Read();
            param.name = r.Read();
        }
        return param;
    }

    public void Load()
    {
        var cvs = new CVSReader();
        cvs.LoadText("Config/Group_product.txt", 1);
        var count = cvs.GetRowCount();
        for (var i = 0; i < count; i++)
        {
            var row = cvs.GetRow(i);
            var config = ConfigProcess(row) as GroupProductConfig;
            if (config == null)
                continue;
            configs.Add(config.group, config);
        }
    }

    #endregion
}

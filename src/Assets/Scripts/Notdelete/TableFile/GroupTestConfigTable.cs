/// <summary>
/// Reads the Group_test table into a dictionary from group string to GroupTestConfig. Each row goes
/// through ConfigProcess, which takes group from the first column and name from the second, and
/// Load keys the entry by group.
/// </summary>
public class GroupTestConfigTable
{
    private System.Collections.Generic.Dictionary<string, GroupTestConfig> m_configs =
        new System.Collections.Generic.Dictionary<string, GroupTestConfig>();

    #region methods

    public System.Collections.Generic.Dictionary<string, GroupTestConfig> configs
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
        var param = new GroupTestConfig();
        {
            param.group = r.Read();
            param.name = r.Read();
        }
        return param;
    }

    /// <summary>
    /// Call once per instance: m_configs is not cleared here, so reloading re-adds the same groups
    /// and Dictionary.Add throws.
    /// </summary>
    public void Load()
    {
        var cvs = new CVSReader();
        cvs.LoadText("Config/Group_test.txt", 1);
        var count = cvs.GetRowCount();
        for (var i = 0; i < count; i++)
        {
            var row = cvs.GetRow(i);
            var config = ConfigProcess(row) as GroupTestConfig;
            if (config == null)
                continue;
            configs.Add(config.group, config);
        }
    }

    #endregion
}

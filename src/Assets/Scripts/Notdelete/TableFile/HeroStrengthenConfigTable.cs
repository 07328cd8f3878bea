/// <summary>
/// Builds a level-keyed dictionary of HeroStrengthenConfig from Hero_strengthen. ConfigProcess
/// reads level and soul_immo as integers from the first two columns and returns null for rows under
/// two columns, which Load skips. Every other row is added under its level.
/// </summary>
public class HeroStrengthenConfigTable
{
    private System.Collections.Generic.Dictionary<int, HeroStrengthenConfig> m_configs =
        new System.Collections.Generic.Dictionary<int, HeroStrengthenConfig>();

    #region methods

    public System.Collections.Generic.Dictionary<int, HeroStrengthenConfig> configs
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
        var param = new HeroStrengthenConfig();
        {
            param.level = Utility.ToInt(r.Read());
            param.soul_immo = Utility.ToInt(r.Read());
        }
        return param;
    }

    /// <summary>
    /// Call once per instance: m_configs is not cleared, so a second Load re-adds the same levels
    /// and Dictionary.Add throws.
    /// </summary>
    public void Load()
    {
        var cvs = new CVSReader();
        cvs.LoadText("Config/Hero_strengthen.txt", 1);
        var count = cvs.GetRowCount();
        for (var i = 0; i < count; i++)
        {
            var row = cvs.GetRow(i);
            var config = ConfigProcess(row) as HeroStrengthenConfig;
            if (config == null)
                continue;
            configs.Add(config.level, config);
        }
    }

    #endregion
}

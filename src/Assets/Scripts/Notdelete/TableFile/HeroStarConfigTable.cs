/// <summary>
/// Loads Hero_star rows into HeroStarConfig objects keyed by star. ConfigProcess needs five
/// columns, read in order as star, fra_growup, coef, fra_trans and fra_fuse, with coef the only
/// float. Rows under five columns return null and Load skips them.
/// </summary>
public class HeroStarConfigTable
{
    private System.Collections.Generic.Dictionary<int, HeroStarConfig> m_configs =
        new System.Collections.Generic.Dictionary<int, HeroStarConfig>();

    #region methods

    public System.Collections.Generic.Dictionary<int, HeroStarConfig> configs
    {
        get { return m_configs; }
    }

    #endregion
    #region constructor and destructor

    #endregion

    #region base method

    public object ConfigProcess(string[] row)
    {
        if (row.Length < 5) // skip some reserve row
            return null;
        var r = new RowHelper(row);
        var param = new HeroStarConfig();
        {
            param.star = Utility.ToInt(r.Read());
            param.fra_growup = Utility.ToInt(r.Read());
            param.coef = Utility.ToFloat(r.Read());
            param.fra_trans = Utility.ToInt(r.Read());
            param.fra_fuse = Utility.ToInt(r.Read());
        }
        return param;
    }

    public void Load()
    {
        var cvs = new CVSReader();
        cvs.LoadText("Config/Hero_star.txt", 1);
        var count = cvs.GetRowCount();
        for (var i = 0; i < count; i++)
        {
            var row = cvs.GetRow(i);
            var config = ConfigProcess(row) as HeroStarConfig;
            if (config == null)
                continue;
            // Keyed by star, so the table holds one row per star value and a repeated star makes
            // Dictionary.Add throw.
            configs.Add(config.star, config);
        }
    }

    #endregion
}

/// <summary>
/// Loads Hero_stagecoef rows into a dictionary from stage to HeroStagecoefConfig. ConfigProcess
/// reads stage as an integer and coef as a float from the first two columns, returning null for
/// rows under two columns so Load skips them.
/// </summary>
public class HeroStagecoefConfigTable
{
    private System.Collections.Generic.Dictionary<int, HeroStagecoefConfig> m_configs =
        new System.Collections.Generic.Dictionary<int, HeroStagecoefConfig>();

    #region methods

    public System.Collections.Generic.Dictionary<int, HeroStagecoefConfig> configs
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
        var param = new HeroStagecoefConfig();
        {
            param.stage = Utility.ToInt(r.Read());
            param.coef = Utility.ToFloat(r.Read());
        }
        return param;
    }

    public void Load()
    {
        var cvs = new CVSReader();
        cvs.LoadText("Config/Hero_stagecoef.txt", 1);
        var count = cvs.GetRowCount();
        for (var i = 0; i < count; i++)
        {
            var row = cvs.GetRow(i);
            var config = ConfigProcess(row) as HeroStagecoefConfig;
            if (config == null)
                continue;
            // Each stage may appear once; a repeat, or running Load twice on one instance, makes
            // Dictionary.Add throw.
            configs.Add(config.stage, config);
        }
    }

    #endregion
}

/// <summary>
/// Loads Hero_skill rows into HeroSkillConfig objects keyed by id. ConfigProcess needs at least
/// nine columns: the id, four skill ids, then four stage values, each set read into its own
/// four-element array. Shorter rows return null and Load skips them.
/// </summary>
public class HeroSkillConfigTable
{
    private System.Collections.Generic.Dictionary<int, HeroSkillConfig> m_configs =
        new System.Collections.Generic.Dictionary<int, HeroSkillConfig>();

    #region methods

    public System.Collections.Generic.Dictionary<int, HeroSkillConfig> configs
    {
        get { return m_configs; }
    }

    #endregion
    #region constructor and destructor

    #endregion

    #region base method

    public object ConfigProcess(string[] row)
    {
        if (row.Length < 9) // skip some reserve row
            return null;
        var r = new RowHelper(row);
        var param = new HeroSkillConfig();
        {
            param.id = Utility.ToInt(r.Read());
            // The two arrays are filled from separate column blocks, so skillid[k] and stage[k]
            // share an index but sit four columns apart in the file. For example, with the id as
            // column 1, k = 0 uses columns 2 and 6.
            param.skillid = new int[4];
            param.skillid[0] = Utility.ToInt(r.Read());
            param.skillid[1] = Utility.ToInt(r.Read());
            param.skillid[2] = Utility.ToInt(r.Read());
            param.skillid[3] = Utility.ToInt(r.Read());
            param.stage = new int[4];
            param.stage[0] = Utility.ToInt(r.Read());
            param.stage[1] = Utility.ToInt(r.Read());
            param.stage[2] = Utility.ToInt(r.Read());
            param.stage[3] = Utility.ToInt(r.Read());
        }
        return param;
    }

    public void Load()
    {
        var cvs = new CVSReader();
        cvs.LoadText("Config/Hero_skill.txt", 1);
        var count = cvs.GetRowCount();
        for (var i = 0; i < count; i++)
        {
            var row = cvs.GetRow(i);
            var config = ConfigProcess(row) as HeroSkillConfig;
            if (config == null)
                continue;
            configs.Add(config.id, config);
        }
    }

    #endregion
}

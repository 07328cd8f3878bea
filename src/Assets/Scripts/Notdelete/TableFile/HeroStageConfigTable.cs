/// <summary>
/// Reads the Hero_stage table into HeroStageConfig objects keyed by idx rather than id.
/// ConfigProcess requires 27 columns and fills, in column order, five integer fields and the
/// evolution string, six equip ids, the pskill entries and two cpskill stage/id pairs. Shorter rows
/// return null and Load skips them. Because idx is the key, several rows may share the same id.
/// </summary>
public class HeroStageConfigTable
{
    private System.Collections.Generic.Dictionary<int, HeroStageConfig> m_configs =
        new System.Collections.Generic.Dictionary<int, HeroStageConfig>();

    #region methods

    public System.Collections.Generic.Dictionary<int, HeroStageConfig> configs
    {
        get { return m_configs; }
    }

    #endregion
    #region constructor and destructor

    #endregion

    #region base method

    public object ConfigProcess(string[] row)
    {
        // The 27 columns are 6 scalar fields, 6 equip ids, 11 pskill columns and 4 cpskill
        // columns.
        if (row.Length < 27) // skip some reserve row
            return null;
        var r = new RowHelper(row);
        var param = new HeroStageConfig();
        {
            param.idx = Utility.ToInt(r.Read());
            param.id = Utility.ToInt(r.Read());
            param.stage = Utility.ToInt(r.Read());
            param.askill = Utility.ToInt(r.Read());
            param.cskill = Utility.ToInt(r.Read());
            param.evolution = r.Read();
            param.equip = new int[6];
            param.equip[0] = Utility.ToInt(r.Read());
            param.equip[1] = Utility.ToInt(r.Read());
            param.equip[2] = Utility.ToInt(r.Read());
            param.equip[3] = Utility.ToInt(r.Read());
            param.equip[4] = Utility.ToInt(r.Read());
            param.equip[5] = Utility.ToInt(r.Read());
            // The first three pskill entries read a stage and an id, while entries 3 to 7 read
            // only an id, which makes 11 pskill columns. The stage of those later entries is left
            // as the constructor set it.
            param.pskill = new HeroStagePskillConfig[8];
            for (var i = 0; i < 8; i++)
                param.pskill[i] = new HeroStagePskillConfig();
            param.pskill[0].stage = Utility.ToInt(r.Read());
            param.pskill[0].id = Utility.ToInt(r.Read());
            param.pskill[1].stage = Utility.ToInt(r.Read());
            param.pskill[1].id = Utility.ToInt(r.Read());
            param.pskill[2].stage = Utility.ToInt(r.Read());
            param.pskill[2].id = Utility.ToInt(r.Read());
            param.pskill[3].id = Utility.ToInt(r.Read());
            param.pskill[4].id = Utility.ToInt(r.Read());
            param.pskill[5].id = Utility.ToInt(r.Read());
            param.pskill[6].id = Utility.ToInt(r.Read());
            param.pskill[7].id = Utility.ToInt(r.Read());
            // Both cpskill entries read stage before id.
            param.cpskill = new HeroStageCpskillConfig[2];
            for (var i = 0; i < 2; i++)
                param.cpskill[i] = new HeroStageCpskillConfig();
            param.cpskill[0].stage = Utility.ToInt(r.Read());
            param.cpskill[0].id = Utility.ToInt(r.Read());
            param.cpskill[1].stage = Utility.ToInt(r.Read());
            param.cpskill[1].id = Utility.ToInt(r.Read());
        }
        return param;
    }

    public void Load()
    {
        var cvs = new CVSReader();
        cvs.LoadText("Config/Hero_stage.txt", 1);
        var count = cvs.GetRowCount();
        for (var i = 0; i < count; i++)
        {
            var row = cvs.GetRow(i);
            var config = ConfigProcess(row) as HeroStageConfig;
            if (config == null)
                continue;
            // A repeated idx, or a second Load on the same instance, makes Dictionary.Add throw.
            configs.Add(config.idx, config);
        }
    }

    #endregion
}

/// <summary>
/// Builds the hero definition table from Hero_hero, keyed by hero id. Load feeds every CVSReader
/// row to ConfigProcess, which requires 46 columns and reads them strictly in order into
/// HeroHeroConfig. The columns hold identity and display fields, attribute coefficients with their
/// init, grad and grow values, base combat stats, movement and size values, and two ava integers.
/// Rows under 46 columns yield null and are skipped, and a duplicate id stops Load with the
/// exception Dictionary.Add throws.
/// </summary>
public class HeroHeroConfigTable
{
    private System.Collections.Generic.Dictionary<int, HeroHeroConfig> m_configs =
        new System.Collections.Generic.Dictionary<int, HeroHeroConfig>();

    #region methods

    public System.Collections.Generic.Dictionary<int, HeroHeroConfig> configs
    {
        get { return m_configs; }
    }

    #endregion
    #region constructor and destructor

    #endregion

    #region base method

    public object ConfigProcess(string[] row)
    {
        // The 46 counts every Read below: 8 identity fields, 12 attribute columns, 20 combat
        // stats, 4 movement and size values and 2 ava values. Adding a column means raising this
        // count.
        if (row.Length < 46) // skip some reserve row
            return null;
        var r = new RowHelper(row);
        var param = new HeroHeroConfig();
        {
            param.id = Utility.ToInt(r.Read());
            param.model = r.Read();
            param.icon = r.Read();
            param.prof = Utility.ToInt(r.Read());
            param.location = Utility.ToInt(r.Read());
            param.show = Utility.ToInt(r.Read());
            param.fra_id = Utility.ToInt(r.Read());
            param.star = Utility.ToInt(r.Read());
            // The stamina, force and intelligence values come in four groups of three (coef, init,
            // grad, grow), each in stamina, force, intelligence order, so the file's columns must
            // follow the same order.
            param.staminacoef = Utility.ToFloat(r.Read());
            param.forcecoef = Utility.ToFloat(r.Read());
            param.intelligencecoef = Utility.ToFloat(r.Read());
            param.staminainit = Utility.ToFloat(r.Read());
            param.forceinit = Utility.ToFloat(r.Read());
            param.intelligenceinit = Utility.ToFloat(r.Read());
            param.staminagrad = Utility.ToFloat(r.Read());
            param.forcegrad = Utility.ToFloat(r.Read());
            param.intelligencegrad = Utility.ToFloat(r.Read());
            param.staminagrow = Utility.ToFloat(r.Read());
            param.forcegrow = Utility.ToFloat(r.Read());
            param.intelligencegrow = Utility.ToFloat(r.Read());
            param.hpbase = Utility.ToFloat(r.Read());
            param.phyatk = Utility.ToFloat(r.Read());
            param.magicatk = Utility.ToFloat(r.Read());
            param.mpbase = Utility.ToFloat(r.Read());
            param.mprestore_time = Utility.ToFloat(r.Read());
            param.mprestore_attack = Utility.ToFloat(r.Read());
            param.mprestore_behit = Utility.ToFloat(r.Read());
            param.defbasic = Utility.ToFloat(r.Read());
            param.magdefbasic = Utility.ToFloat(r.Read());
            param.hit = Utility.ToFloat(r.Read());
            param.magichit = Utility.ToFloat(r.Read());
            param.dodge = Utility.ToFloat(r.Read());
            param.debuffhit = Utility.ToFloat(r.Read());
            param.debuffdodge = Utility.ToFloat(r.Read());
            param.crit = Utility.ToFloat(r.Read());
            param.critdef = Utility.ToFloat(r.Read());
            param.cure = Utility.ToFloat(r.Read());
            param.becured = Utility.ToFloat(r.Read());
            param.atta_de = Utility.ToFloat(r.Read());
            param.magic_de = Utility.ToFloat(r.Read());
            // view and height are parsed with ToInt while radius and speed beside them use
            // ToFloat, so those two columns are read as integers.
            param.radius = Utility.ToFloat(r.Read());
            param.view = Utility.ToInt(r.Read());
            param.speed = Utility.ToFloat(r.Read());
            param.height = Utility.ToInt(r.Read());
            param.ava = new int[2];
            param.ava[0] = Utility.ToInt(r.Read());
            param.ava[1] = Utility.ToInt(r.Read());
        }
        return param;
    }

    public void Load()
    {
        var cvs = new CVSReader();
        cvs.LoadText("Config/Hero_hero.txt", 1);
        var count = cvs.GetRowCount();
        for (var i = 0; i < count; i++)
        {
            var row = cvs.GetRow(i);
            var config = ConfigProcess(row) as HeroHeroConfig;
            if (config == null)
                continue;
            configs.Add(config.id, config);
        }
    }

    #endregion
}

/// <summary>
/// Reads the Gift_gift table into a dictionary of GiftGiftConfig keyed by id. Load passes each row
/// from CVSReader to ConfigProcess, which needs at least 30 columns. It fills, in column order, ten
/// scalar fields, two condition pairs and eight item pairs; any shorter row yields null and is
/// skipped. Duplicate ids make Dictionary.Add throw, and so do repeated Load calls on one instance,
/// because nothing clears m_configs.
/// </summary>
public class GiftGiftConfigTable
{
    private System.Collections.Generic.Dictionary<int, GiftGiftConfig> m_configs =
        new System.Collections.Generic.Dictionary<int, GiftGiftConfig>();

    #region methods

    public System.Collections.Generic.Dictionary<int, GiftGiftConfig> configs
    {
        get { return m_configs; }
    }

    #endregion
    #region constructor and destructor

    #endregion

    #region base method

    public object ConfigProcess(string[] row)
    {
        // The 30 columns are 10 scalar fields, then 2 × 2 condition columns, then 8 × 2 item
        // columns, read in that order by the calls below.
        if (row.Length < 30) // skip some reserve row
            return null;
        var r = new RowHelper(row);
        var param = new GiftGiftConfig();
        {
            param.id = Utility.ToInt(r.Read());
            param.name = r.Read();
            param.desc = r.Read();
            // gain, start_time, stop_time and head are kept as raw strings; nothing here parses
            // them.
            param.gain = r.Read();
            param.start_time = r.Read();
            param.stop_time = r.Read();
            param.head = r.Read();
            param.price_id = Utility.ToInt(r.Read());
            param.price_num = Utility.ToInt(r.Read());
            param.buytimes = Utility.ToInt(r.Read());
            // Fixed-size arrays: every config has exactly two conditions and eight items, whatever
            // the columns contain.
            param.cond = new GiftGiftCondConfig[2];
            for (var i = 0; i < 2; i++)
                param.cond[i] = new GiftGiftCondConfig();
            param.cond[0].type = Utility.ToInt(r.Read());
            param.cond[0].param = Utility.ToInt(r.Read());
            param.cond[1].type = Utility.ToInt(r.Read());
            param.cond[1].param = Utility.ToInt(r.Read());
            // Each item pair is read num first, then id, so the file must list the count column
            // before the id column.
            param.item = new GiftGiftItemConfig[8];
            for (var i = 0; i < 8; i++)
                param.item[i] = new GiftGiftItemConfig();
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
        cvs.LoadText("Config/Gift_gift.txt", 1);
        var count = cvs.GetRowCount();
        for (var i = 0; i < count; i++)
        {
            var row = cvs.GetRow(i);
            var config = ConfigProcess(row) as GiftGiftConfig;
            if (config == null)
                continue;
            configs.Add(config.id, config);
        }
    }

    #endregion
}

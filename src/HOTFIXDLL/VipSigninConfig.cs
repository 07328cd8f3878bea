/*
 * Loads the monthly VIP sign-in table from Config/Vip_signin.txt. Load walks the rows of a
 * CVSReader, and ConfigProcess turns each row into a VipSigninConfig holding a month and 31 award
 * slots of ratio and vip. Each record is stored in a dictionary keyed by month. Rows too short to
 * fill every slot are dropped.
 */
using System.Collections.Generic;


/// <summary>
/// One award slot holds two integer columns, ratio and vip, read in that order.
/// </summary>
public class VipSigninAwardConfig
{
    public int ratio;
    public int vip;
}
public class VipSigninConfig
{
    public int month;
    /// <summary>
    /// Has 31 entries, indexed 0 to 30, when built by ConfigProcess.
    /// </summary>
    public VipSigninAwardConfig[] award;
}
public class VipSigninConfigTable
{
    private Dictionary<int, VipSigninConfig> m_configs = new Dictionary<int, VipSigninConfig>();
    public Dictionary<int, VipSigninConfig> configs { get { return m_configs; } }
    public object ConfigProcess(string[] row)
    {

        // A full row has 63 columns: 1 month plus 31 × 2 (ratio, vip). Anything shorter returns
        // null before any parsing, so a partial row never produces a record.
        if (row.Length < 63)
        {
            return null;
        }
        RowHelper rh = new RowHelper(row);
        var c = new VipSigninConfig();
        c.month = Utility.ToInt(rh.Read());
        // Every slot is allocated up front so the indexed assignments below never hit a null
        // element.
        c.award = new VipSigninAwardConfig[31];
        for (int i = 0; i < 31; ++i) {
            c.award[i] = new VipSigninAwardConfig();
        }
        // Columns after month are consumed in pairs: columns 1 and 2 go to award[0], 3 and 4 to
        // award[1]. In general award[k] reads columns 2k+1 and 2k+2, ending with award[30] at
        // columns 61 and 62.
        c.award[0].ratio = Utility.ToInt(rh.Read());
        c.award[0].vip = Utility.ToInt(rh.Read());
        c.award[1].ratio = Utility.ToInt(rh.Read());
        c.award[1].vip = Utility.ToInt(rh.Read());
        c.award[2].ratio = Utility.ToInt(rh.Read());
        c.award[2].vip = Utility.ToInt(rh.Read());
        c.award[3].ratio = Utility.ToInt(rh.Read());
        c.award[3].vip = Utility.ToInt(rh.Read());
        c.award[4].ratio = Utility.ToInt(rh.Read());
        c.award[4].vip = Utility.ToInt(rh.Read());
        c.award[5].ratio = Utility.ToInt(rh.Read());
        c.award[5].vip = Utility.ToInt(rh.Read());
        c.award[6].ratio = Utility.ToInt(rh.Read());
        c.award[6].vip = Utility.ToInt(rh.Read());
        c.award[7].ratio = Utility.ToInt(rh.Read());
        c.award[7].vip = Utility.ToInt(rh.Read());
        c.award[8].ratio = Utility.ToInt(rh.Read());
        c.award[8].vip = Utility.ToInt(rh.Read());
        c.award[9].ratio = Utility.ToInt(rh.Read());
        c.award[9].vip = Utility.ToInt(rh.Read());
        c.award[10].ratio = Utility.ToInt(rh.Read());
        c.award[10].vip = Utility.ToInt(rh.Read());
        c.award[11].ratio = Utility.ToInt(rh.Read());
        c.award[11].vip = Utility.ToInt(rh.Read());
        c.award[12].ratio = Utility.ToInt(rh.Read());
        c.award[12].vip = Utility.ToInt(rh.Read());
        c.award[13].ratio = Utility.ToInt(rh.Read());
        c.award[13].vip = Utility.ToInt(rh.Read());
        c.award[14].ratio = Utility.ToInt(rh.Read());
        c.award[14].vip = Utility.ToInt(rh.Read());
        c.award[15].ratio = Utility.ToInt(rh.Read());
        c.award[15].vip = Utility.ToInt(rh.Read());
        c.award[16].ratio = Utility.ToInt(rh.Read());
        c.award[16].vip = Utility.ToInt(rh.Read());
        c.award[17].ratio = Utility.ToInt(rh.Read());
        c.award[17].vip = Utility.ToInt(rh.Read());
        c.award[18].ratio = Utility.ToInt(rh.Read());
        c.award[18].vip = Utility.ToInt(rh.Read());
        c.award[19].ratio = Utility.ToInt(rh.Read());
        c.award[19].vip = Utility.ToInt(rh.Read());
        c.award[20].ratio = Utility.ToInt(rh.Read());
        c.award[20].vip = Utility.ToInt(rh.Read());
        c.award[21].ratio = Utility.ToInt(rh.Read());
        c.award[21].vip = Utility.ToInt(rh.Read());
        c.award[22].ratio = Utility.ToInt(rh.Read());
        c.award[22].vip = Utility.ToInt(rh.Read());
        c.award[23].ratio = Utility.ToInt(rh.Read());
        c.award[23].vip = Utility.ToInt(rh.Read());
        c.award[24].ratio = Utility.ToInt(rh.Read());
        c.award[24].vip = Utility.ToInt(rh.Read());
        c.award[25].ratio = Utility.ToInt(rh.Read());
        c.award[25].vip = Utility.ToInt(rh.Read());
        c.award[26].ratio = Utility.ToInt(rh.Read());
        c.award[26].vip = Utility.ToInt(rh.Read());
        c.award[27].ratio = Utility.ToInt(rh.Read());
        c.award[27].vip = Utility.ToInt(rh.Read());
        c.award[28].ratio = Utility.ToInt(rh.Read());
        c.award[28].vip = Utility.ToInt(rh.Read());
        c.award[29].ratio = Utility.ToInt(rh.Read());
        c.award[29].vip = Utility.ToInt(rh.Read());
        c.award[30].ratio = Utility.ToInt(rh.Read());
        c.award[30].vip = Utility.ToInt(rh.Read());
        return c;
    }

    public void Load()
    {
        CVSReader reader = new CVSReader();
        reader.LoadText("Config/Vip_signin.txt", 1);
        int totoalRows = reader.GetRowCount();
        for (int i = 0; i < totoalRows; ++i)
        {
            string[] row = reader.GetRow(i);
            VipSigninConfig c = ConfigProcess(row) as VipSigninConfig;
            // A null here means ConfigProcess rejected a short row; the row is skipped silently
            // and loading continues.
            if (c == null)
                continue;
            // Dictionary.Add throws on a repeated month, so two rows for the same month stop the
            // load with an exception.
            configs.Add(c.month, c);
        }
    }
}

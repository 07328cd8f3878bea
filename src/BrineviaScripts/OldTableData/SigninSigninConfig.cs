/*
 * Loads monthly sign-in rewards from Config/Signin_signin.txt, one entry per month. Each row gives
 * the month followed by thirty-one num/id pairs. ConfigProcess turns them into a
 * SigninSigninConfig whose item array always has thirty-one SigninSigninItemConfig elements, and
 * Load stores each entry by month. Every slot is filled from the row, so the array length does not
 * follow the number of days in a given month.
 */
using System.Collections.Generic;

/// <summary>
/// One reward slot: a count and an item id, read from the row in that order.
/// </summary>
public class SigninSigninItemConfig
{
    public int num;
    public int id;

    public SigninSigninItemConfig()
    {
    }
}

public class SigninSigninConfig
{
    /// <summary>
    /// Used as the dictionary key, so it must be unique across rows.
    /// </summary>
    public int month;
    /// <summary>
    /// Length 31 with no null elements once ConfigProcess returns.
    /// </summary>
    public SigninSigninItemConfig[] item;

    public SigninSigninConfig()
    {
    }
}

public class SigninSigninConfigTable
{
    private Dictionary<int, SigninSigninConfig> m_configs = new Dictionary<int, SigninSigninConfig>();

    public SigninSigninConfigTable()
    {
    }

    public Dictionary<int, SigninSigninConfig> configs { get { return m_configs; } }

    public object ConfigProcess(string[] row)
    {
        // 63 fields are required: month plus 31 pairs, so 1 + 31 × 2 = 63. A row even one field
        // short returns null, and that month is then absent from configs.
        if (row.Length < 63) { return null; }

        RowHelper helper = new RowHelper(row);

        SigninSigninConfig config = new SigninSigninConfig();
        config.month = Utility.ToInt(helper.Read());
        // All 31 slots are created before any field is read, so the assignments below never
        // dereference null.
        config.item = new SigninSigninItemConfig[31];
        for (int i = 0; i < 31; i++)
        {
            config.item[i] = new SigninSigninItemConfig();
        }
        // Counting fields from zero in read order, item[k].num comes from field 1 + 2k and
        // item[k].id from field 2 + 2k. For example, item[0] takes fields 1 and 2, and item[30]
        // takes fields 61 and 62, the last two of the 63 required.
        config.item[0].num = Utility.ToInt(helper.Read());
        config.item[0].id = Utility.ToInt(helper.Read());
        config.item[1].num = Utility.ToInt(helper.Read());
        config.item[1].id = Utility.ToInt(helper.Read());
        config.item[2].num = Utility.ToInt(helper.Read());
        config.item[2].id = Utility.ToInt(helper.Read());
        config.item[3].num = Utility.ToInt(helper.Read());
        config.item[3].id = Utility.ToInt(helper.Read());
        config.item[4].num = Utility.ToInt(helper.Read());
        config.item[4].id = Utility.ToInt(helper.Read());
        config.item[5].num = Utility.ToInt(helper.Read());
        config.item[5].id = Utility.ToInt(helper.Read());
        config.item[6].num = Utility.ToInt(helper.Read());
        config.item[6].id = Utility.ToInt(helper.Read());
        config.item[7].num = Utility.ToInt(helper.Read());
        config.item[7].id = Utility.ToInt(helper.Read());
        config.item[8].num = Utility.ToInt(helper.Read());
        config.item[8].id = Utility.ToInt(helper.Read());
        config.item[9].num = Utility.ToInt(helper.Read());
        config.item[9].id = Utility.ToInt(helper.Read());
        config.item[10].num = Utility.ToInt(helper.Read());
        config.item[10].id = Utility.ToInt(helper.Read());
        config.item[11].num = Utility.ToInt(helper.Read());
        config.item[11].id = Utility.ToInt(helper.Read());
        config.item[12].num = Utility.ToInt(helper.Read());
        config.item[12].id = Utility.ToInt(helper.Read());
        config.item[13].num = Utility.ToInt(helper.Read());
        config.item[13].id = Utility.ToInt(helper.Read());
        config.item[14].num = Utility.ToInt(helper.Read());
        config.item[14].id = Utility.ToInt(helper.Read());
        config.item[15].num = Utility.ToInt(helper.Read());
        config.item[15].id = Utility.ToInt(helper.Read());
        config.item[16].num = Utility.ToInt(helper.Read());
        config.item[16].id = Utility.ToInt(helper.Read());
        config.item[17].num = Utility.ToInt(helper.Read());
        config.item[17].id = Utility.ToInt(helper.Read());
        config.item[18].num = Utility.ToInt(helper.Read());
        config.item[18].id = Utility.ToInt(helper.Read());
        config.item[19].num = Utility.ToInt(helper.Read());
        config.item[19].id = Utility.ToInt(helper.Read());
        config.item[20].num = Utility.ToInt(helper.Read());
        config.item[20].id = Utility.ToInt(helper.Read());
        config.item[21].num = Utility.ToInt(helper.Read());
        config.item[21].id = Utility.ToInt(helper.Read());
        config.item[22].num = Utility.ToInt(helper.Read());
        config.item[22].id = Utility.ToInt(helper.Read());
        config.item[23].num = Utility.ToInt(helper.Read());
        config.item[23].id = Utility.ToInt(helper.Read());
        config.item[24].num = Utility.ToInt(helper.Read());
        config.item[24].id = Utility.ToInt(helper.Read());
        config.item[25].num = Utility.ToInt(helper.Read());
        config.item[25].id = Utility.ToInt(helper.Read());
        config.item[26].num = Utility.ToInt(helper.Read());
        config.item[26].id = Utility.ToInt(helper.Read());
        config.item[27].num = Utility.ToInt(helper.Read());
        config.item[27].id = Utility.ToInt(helper.Read());
        config.item[28].num = Utility.ToInt(helper.Read());
        config.item[28].id = Utility.ToInt(helper.Read());
        config.item[29].num = Utility.ToInt(helper.Read());
        config.item[29].id = Utility.ToInt(helper.Read());
        config.item[30].num = Utility.ToInt(helper.Read());
        config.item[30].id = Utility.ToInt(helper.Read());

        return config;
    }

    public void Load()
    {
        CVSReader reader = new CVSReader();
        reader.LoadText("Config/Signin_signin.txt", 1);
        int rowCount = reader.GetRowCount();
        for (int i = 0; i < rowCount; i++)
        {
            string[] row = reader.GetRow(i);
            SigninSigninConfig v = ConfigProcess(row) as SigninSigninConfig;
            if (v == null)
                continue;
            // Keyed by month, so two rows with the same month make Dictionary.Add throw. Calling
            // Load again on the same table throws on the first row.
            configs.Add(v.month, v);
        }

    }
}

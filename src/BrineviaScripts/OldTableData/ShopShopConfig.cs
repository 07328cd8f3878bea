/*
 * Loads shop entries from Config/Shop_shop.txt into a dictionary keyed by id. Each row supplies
 * the entry's id, weight and display text, the item and its count, a price id, ten separate vip
 * integers and ten price amounts. ConfigProcess reads them in that order, and Load keeps the
 * entries that pass the length check.
 */
using System.Collections.Generic;

public class ShopShopConfig
{
    public int id;
    public int weight;
    public string name;
    public string desc;
    public string head;
    public int itemid;
    public int itemnum;
    public int priceid;
    /// <summary>
    /// vip1 to vip10 are ten scalar fields read in sequence, while the ten price amounts go into
    /// the pricenum array. The two groups are parsed separately and are not linked in this code.
    /// </summary>
    public int vip1;
    public int vip2;
    public int vip3;
    public int vip4;
    public int vip5;
    public int vip6;
    public int vip7;
    public int vip8;
    public int vip9;
    public int vip10;
    /// <summary>
    /// Always ten elements after ConfigProcess.
    /// </summary>
    public int[] pricenum;

    public ShopShopConfig()
    {
    }
}

public class ShopShopConfigTable
{
    private Dictionary<int, ShopShopConfig> m_configs = new Dictionary<int, ShopShopConfig>();

    public ShopShopConfigTable()
    {
    }

    public Dictionary<int, ShopShopConfig> configs { get { return m_configs; } }

    public object ConfigProcess(string[] row)
    {
        // 28 fields are required: 8 leading columns (id, weight, name, desc, head, itemid,
        // itemnum, priceid), 10 vip columns and 10 pricenum columns, so 8 + 10 + 10 = 28.
        if (row.Length < 28) { return null; }

        RowHelper helper = new RowHelper(row);

        ShopShopConfig config = new ShopShopConfig();
        config.id = Utility.ToInt(helper.Read());
        config.weight = Utility.ToInt(helper.Read());
        // name, desc and head are kept as raw strings with no conversion.
        config.name = helper.Read();
        config.desc = helper.Read();
        config.head = helper.Read();
        config.itemid = Utility.ToInt(helper.Read());
        config.itemnum = Utility.ToInt(helper.Read());
        config.priceid = Utility.ToInt(helper.Read());
        config.vip1 = Utility.ToInt(helper.Read());
        config.vip2 = Utility.ToInt(helper.Read());
        config.vip3 = Utility.ToInt(helper.Read());
        config.vip4 = Utility.ToInt(helper.Read());
        config.vip5 = Utility.ToInt(helper.Read());
        config.vip6 = Utility.ToInt(helper.Read());
        config.vip7 = Utility.ToInt(helper.Read());
        config.vip8 = Utility.ToInt(helper.Read());
        config.vip9 = Utility.ToInt(helper.Read());
        config.vip10 = Utility.ToInt(helper.Read());
        // The pricenum columns follow vip10 directly. Counting from zero, pricenum[0] is field 18
        // and pricenum[9] is field 27, the last one the length check guarantees.
        config.pricenum = new int[10];
        config.pricenum[0] = Utility.ToInt(helper.Read());
        config.pricenum[1] = Utility.ToInt(helper.Read());
        config.pricenum[2] = Utility.ToInt(helper.Read());
        config.pricenum[3] = Utility.ToInt(helper.Read());
        config.pricenum[4] = Utility.ToInt(helper.Read());
        config.pricenum[5] = Utility.ToInt(helper.Read());
        config.pricenum[6] = Utility.ToInt(helper.Read());
        config.pricenum[7] = Utility.ToInt(helper.Read());
        config.pricenum[8] = Utility.ToInt(helper.Read());
        config.pricenum[9] = Utility.ToInt(helper.Read());

        return config;
    }

    public void Load()
    {
        CVSReader reader = new CVSReader();
        reader.LoadText("Config/Shop_shop.txt", 1);
        int rowCount = reader.GetRowCount();
        for (int i = 0; i < rowCount; i++)
        {
            string[] row = reader.GetRow(i);
            ShopShopConfig v = ConfigProcess(row) as ShopShopConfig;
            if (v == null)
                continue;
            // A repeated id makes Dictionary.Add throw.
            configs.Add(v.id, v);
        }

    }
}

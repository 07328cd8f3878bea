/*
 * Loads the fuse table into a dictionary keyed by id. Each row holds an id, a money amount and
 * exactly four material numbers. Load parses each row with ConfigProcess and adds it to the
 * dictionary exposed by configs.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipFuseConfig
{
    public int money;
    public int[] material;
    public int id;
}

public class EquipFuseConfigTable
{
    private Dictionary<int, EquipFuseConfig> m_configs = new Dictionary<int, EquipFuseConfig>();

    public EquipFuseConfigTable()
    {
    }

    public Dictionary<int, EquipFuseConfig> configs
    {
        get
        {
            return m_configs;
        }
    }

    public object ConfigProcess(string[] row)
    {
        // Two leading columns plus four material columns make six; shorter rows are skipped.
        if (row.Length < 6)
        {
            return null;
        }
        RowHelper helper = new RowHelper(row);
        EquipFuseConfig config = new EquipFuseConfig();
        config.id = Utility.ToInt(helper.Read());
        config.money = Utility.ToInt(helper.Read());
        // material always has four entries, filled from columns 2 to 5 in order.
        config.material = new int[4];
        config.material[0] = Utility.ToInt(helper.Read());
        config.material[1] = Utility.ToInt(helper.Read());
        config.material[2] = Utility.ToInt(helper.Read());
        config.material[3] = Utility.ToInt(helper.Read());
        return config;
    }

    public void Load()
    {
        CVSReader cvsReader = new CVSReader();
        cvsReader.LoadText("Config/Equip_fuse.txt", 1);
		int count = cvsReader.GetRowCount();
        for (int i = 0; i < count; i++)
        {
            string[] row = cvsReader.GetRow(i);
            EquipFuseConfig item = ConfigProcess(row) as EquipFuseConfig;
            if (item == null)
                continue;
            // A duplicate id makes Dictionary.Add throw.
            this.configs.Add(item.id, item);
        }
    }
}

/*
 * Loads the equipment stat table into a dictionary keyed by equipment id. ConfigProcess reads 34
 * columns from a CVSReader row: three int columns for id, level and quality, then 31 float
 * columns. Load runs ConfigProcess over every row, skips null results, and adds the rest to the
 * dictionary returned by configs. The class declares its fields in a different order from the
 * file, so the Read sequence in ConfigProcess, not the declarations, defines the column layout.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipEquipConfig
{
    public float cure;
    public float forceinit;
    public float powercoef;
    public float magdefbasic;
    public float becured;
    public float critgrow;
    public float magicatkgrow;
    public float forcegrad;
    public int quality;
    public float hpgrow;
    public float magic_de_grow;
    public float dodge;
    public float debuffdodgegrow;
    public float atta_de;
    public float hpbase;
    public float intelligenceinit;
    public int id;
    public float debuffdodge;
    public float staminagrad;
    public float becuredgrow;
    public float magic_de;
    public int level;
    public float curegrow;
    public float magicatk;
    public float magdefbasic_grow;
    public float dodgegrow;
    public float staminainit;
    public float phyatk;
    public float intelligencegrad;
    public float defbasic;
    public float crit;
    public float defbasic_grow;
    public float phyatkgrow;
    public float atta_de_grow;
}

public class EquipEquipConfigTable
{
    private Dictionary<int, EquipEquipConfig> m_configs = new Dictionary<int, EquipEquipConfig>();

    public EquipEquipConfigTable()
    {
    }

    public Dictionary<int, EquipEquipConfig> configs
    {
        get
        {
            return m_configs;
        }
    }

    public object ConfigProcess(string[] row)
    {
        // 34 is the exact number of Read calls below: 3 ints, then 7 floats from powercoef to
        // intelligencegrad, then 24 floats from defbasic to magicatkgrow. Rows with fewer columns
        // are skipped.
        if (row.Length < 34)
        {
            return null;
        }
        RowHelper helper = new RowHelper(row);
        EquipEquipConfig config = new EquipEquipConfig();
        // Columns are consumed strictly in sequence. Inserting or removing a Read shifts every
        // field after it onto the wrong column.
        config.id = Utility.ToInt(helper.Read());
        config.level = Utility.ToInt(helper.Read());
        config.quality = Utility.ToInt(helper.Read());
        // powercoef comes first, then three init values, then three grad values in the same
        // stamina, force, intelligence order.
        config.powercoef = Utility.ToFloat(helper.Read());
        config.staminainit = Utility.ToFloat(helper.Read());
        config.forceinit = Utility.ToFloat(helper.Read());
        config.intelligenceinit = Utility.ToFloat(helper.Read());
        config.staminagrad = Utility.ToFloat(helper.Read());
        config.forcegrad = Utility.ToFloat(helper.Read());
        config.intelligencegrad = Utility.ToFloat(helper.Read());
        // From here the columns come in pairs, each value followed by its grow or _grow partner,
        // ending with magicatk and magicatkgrow at column 33.
        config.defbasic = Utility.ToFloat(helper.Read());
        config.defbasic_grow = Utility.ToFloat(helper.Read());
        config.magdefbasic = Utility.ToFloat(helper.Read());
        config.magdefbasic_grow = Utility.ToFloat(helper.Read());
        config.dodge = Utility.ToFloat(helper.Read());
        config.dodgegrow = Utility.ToFloat(helper.Read());
        config.debuffdodge = Utility.ToFloat(helper.Read());
        config.debuffdodgegrow = Utility.ToFloat(helper.Read());
        config.crit = Utility.ToFloat(helper.Read());
        config.critgrow = Utility.ToFloat(helper.Read());
        config.becured = Utility.ToFloat(helper.Read());
        config.becuredgrow = Utility.ToFloat(helper.Read());
        config.cure = Utility.ToFloat(helper.Read());
        config.curegrow = Utility.ToFloat(helper.Read());
        config.atta_de = Utility.ToFloat(helper.Read());
        config.atta_de_grow = Utility.ToFloat(helper.Read());
        config.magic_de = Utility.ToFloat(helper.Read());
        config.magic_de_grow = Utility.ToFloat(helper.Read());
        config.hpbase = Utility.ToFloat(helper.Read());
        config.hpgrow = Utility.ToFloat(helper.Read());
        config.phyatk = Utility.ToFloat(helper.Read());
        config.phyatkgrow = Utility.ToFloat(helper.Read());
        config.magicatk = Utility.ToFloat(helper.Read());
        config.magicatkgrow = Utility.ToFloat(helper.Read());
        return config;
    }

    public void Load()
    {
        CVSReader cvsReader = new CVSReader();
        cvsReader.LoadText("Config/Equip_equip.txt", 1);
		int count = cvsReader.GetRowCount();
        for (int i = 0; i < count; i++)
        {
            string[] row = cvsReader.GetRow(i);
            EquipEquipConfig item = ConfigProcess(row) as EquipEquipConfig;
            if (item == null)
                continue;
            // Rows are keyed by id; a repeated id makes Dictionary.Add throw.
            this.configs.Add(item.id, item);
        }
    }
}

/*
 * Loads monster stat definitions from Config/Monster_monster.txt into a dictionary keyed by id.
 * ConfigProcess walks a 55-value row in one pass through a single RowHelper: identity and type
 * fields first, then attribute coefficients, base values, per-level increments and combat stats,
 * then skill ids. Because every field takes the next Read in turn, inserting or moving a column in
 * the file means moving the matching line here and raising the length guard. Load keeps every row
 * that passes the guard and adds it under its id.
 */
using System.Collections.Generic;
using UnityEngine;

public class MonsterMonsterConfigTable
{
	private Dictionary<int, MonsterMonsterConfig> m_configs = new Dictionary<int,MonsterMonsterConfig>();
	public MonsterMonsterConfigTable() {}
	public Dictionary<int, MonsterMonsterConfig> configs {get {return m_configs;}}
	public object ConfigProcess(string[] row)
	{
		// The count of 55 is 45 scalar values, plus 8 pskill slots, plus 2 cpskill slots; a
		// shorter row yields null.
		if (row.Length < 55)
		{
			return null;
		}

		// One reader feeds every assignment below, so their order is the column order.
		RowHelper reader = new RowHelper(row);
		MonsterMonsterConfig config = new MonsterMonsterConfig();
        config.id = (int)Utility.ToInt(reader.Read()); 
        config.name = reader.Read();
        config.model = reader.Read();
        config.head = reader.Read();
        config.type = (int)Utility.ToInt(reader.Read()); 
        config.prof = (int)Utility.ToInt(reader.Read()); 
        config.location = (int)Utility.ToInt(reader.Read()); 
        // From scale onward most values are parsed with ToFloat; view, askill, cskill and the
        // skill arrays use ToInt.
        config.scale = Utility.ToFloat(reader.Read()); 
        // The stamina, force and intelligence values come in four groups of three (coef, init,
        // grad, grow), always in that stat order.
        config.staminacoef = Utility.ToFloat(reader.Read()); 
        config.forcecoef = Utility.ToFloat(reader.Read()); 
        config.intelligencecoef = Utility.ToFloat(reader.Read()); 
        config.staminainit = Utility.ToFloat(reader.Read()); 
        config.forceinit = Utility.ToFloat(reader.Read()); 
        config.intelligenceinit = Utility.ToFloat(reader.Read()); 
        config.staminagrad = Utility.ToFloat(reader.Read()); 
        config.forcegrad = Utility.ToFloat(reader.Read()); 
        config.intelligencegrad = Utility.ToFloat(reader.Read()); 
        config.staminagrow = Utility.ToFloat(reader.Read()); 
        config.forcegrow = Utility.ToFloat(reader.Read()); 
        config.intelligencegrow = Utility.ToFloat(reader.Read()); 
        config.hpbase = Utility.ToFloat(reader.Read()); 
        config.phyatk = Utility.ToFloat(reader.Read()); 
        config.magicatk = Utility.ToFloat(reader.Read()); 
        config.mpbase = Utility.ToFloat(reader.Read()); 
        // The three mp restore values sit between mpbase and defbasic.
        config.mprestore_time = Utility.ToFloat(reader.Read()); 
        config.mprestore_attack = Utility.ToFloat(reader.Read()); 
        config.mprestore_behit = Utility.ToFloat(reader.Read()); 
        config.defbasic = Utility.ToFloat(reader.Read()); 
        config.magdefbasic = Utility.ToFloat(reader.Read()); 
        config.hit = Utility.ToFloat(reader.Read()); 
        config.magichit = Utility.ToFloat(reader.Read()); 
        config.dodge = Utility.ToFloat(reader.Read()); 
        config.debuffhit = Utility.ToFloat(reader.Read()); 
        config.debuffdodge = Utility.ToFloat(reader.Read()); 
        config.crit = Utility.ToFloat(reader.Read()); 
        config.critdef = Utility.ToFloat(reader.Read()); 
        config.cure = Utility.ToFloat(reader.Read()); 
        config.becured = Utility.ToFloat(reader.Read()); 
        config.atta_de = Utility.ToFloat(reader.Read()); 
        config.magic_de = Utility.ToFloat(reader.Read()); 
        config.radius = Utility.ToFloat(reader.Read()); 
        // view is the only integer among the float stats around it.
        config.view = (int)Utility.ToInt(reader.Read()); 
        config.speed = Utility.ToFloat(reader.Read()); 
        // askill and cskill are single ints read just before the skill arrays.
        config.askill = (int)Utility.ToInt(reader.Read()); 
        config.cskill = (int)Utility.ToInt(reader.Read()); 
        // pskill always has eight slots, filled from eight consecutive values; a row cannot give
        // fewer without shifting cpskill.
        config.pskill = new int[8];
        config.pskill[0] = (int)Utility.ToInt(reader.Read()); 
        config.pskill[1] = (int)Utility.ToInt(reader.Read()); 
        config.pskill[2] = (int)Utility.ToInt(reader.Read()); 
        config.pskill[3] = (int)Utility.ToInt(reader.Read()); 
        config.pskill[4] = (int)Utility.ToInt(reader.Read()); 
        config.pskill[5] = (int)Utility.ToInt(reader.Read()); 
        config.pskill[6] = (int)Utility.ToInt(reader.Read()); 
        config.pskill[7] = (int)Utility.ToInt(reader.Read()); 
        // cpskill takes the last two of the 55 values.
        config.cpskill = new int[2];
        config.cpskill[0] = (int)Utility.ToInt(reader.Read()); 
        config.cpskill[1] = (int)Utility.ToInt(reader.Read()); 
        return config;
    }

	public void Load()
	{
		CVSReader reader = new CVSReader();
		reader.LoadText("Config/Monster_monster.txt", 1);
		
		int count = reader.GetRowCount();
		for(int i = 0; i < count; ++i)
		{
			string[] row = reader.GetRow(i);
			MonsterMonsterConfig config = ConfigProcess(row) as MonsterMonsterConfig;
			if (config == null)
				continue;
			// Add throws on a duplicate id, so the rows after it are not loaded.
			configs.Add(config.id, config);
		}
	}
}

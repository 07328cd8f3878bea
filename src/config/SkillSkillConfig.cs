/*
 * Turns each row of the skill table text into a SkillSkillConfig and stores it in a dictionary
 * keyed by its id. Load opens the file through CVSReader, hands every row to ConfigProcess, skips
 * rows that come back null and adds the rest. ConfigProcess maps columns to fields purely by
 * position, so its Read calls must follow the file's column order. Load is the only code here that
 * fills the dictionary, and the configs property hands out that same instance.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plain data holder for one row. Its field declaration order does not follow the column order,
/// which is set by the assignment sequence in ConfigProcess.
/// </summary>
public class SkillSkillConfig
{
	public string procad;
	public float focus;
	public int tarcate;
	public float flyaccel;
	public float atkdelay;
	public int hitrate;
	public int attach;
	public int fallop;
	public int tarnum;
	public int[] buff;
	public float[] aparam;
	public int behitdisp;
	public float behitdelay;
	public string qisad;
	public int broken;
	public int atkeffect;
	public int output;
	public int[] tparam;
	public float flyspeed;
	public int tarbase;
	public float cd;
	public int stid;
	public int fallarea;
	public int atkws;
	public int tararea;
	public int arm;
	public int id;
	public int behitanchor;
	public int atkanim;
	public int flyanchor;
	public float angle;
	public int behiteffect;
	public int procloop;
	public int costmp;
	public int hiteffect;
	public int flyeffect;
	public int camerashake;
	public int bddis;
	public int catag;
	public string behitad;
	public int flyeffect2;
	public string icon;
	public float[] oparam;
	public int bezier;
	public int type;
	public float chantime;
	public int process;
	public int scope;
	public int chananim;
	public string desc;
	public int dir;
	public float flytime;
	public int tarcamp;
	public string name;
	public int behitanchor2;
}

public class SkillSkillConfigTable
{
	/// <summary>
	/// Backing store for configs. It is created with the table, so it is empty, not null, before
	/// Load runs.
	/// </summary>
	private Dictionary<int, SkillSkillConfig> m_configs = new Dictionary<int, SkillSkillConfig>();

	public Dictionary<int, SkillSkillConfig> configs
	{
		get
		{
			return m_configs;
		}
	}
	
	public object ConfigProcess(string[] row)
    {
        // Fifty-nine is exactly the number of Read calls below (51 single fields plus four
        // two-element arrays). A shorter row is rejected with null instead of being partly read,
        // and columns beyond the 59th are never read.
        if(row.Length < 59)
        {
            return null;
        }

        RowHelper r = new RowHelper(row);

        SkillSkillConfig template = new SkillSkillConfig();

        // Each Read call supplies the next field, so inserting, removing or swapping a line here
        // shifts every later field onto the wrong column. The first column is the id used as the
        // dictionary key.
        template.id = Utility.ToInt(r.Read());
		template.name = r.Read();
		template.desc = r.Read();
		template.icon = r.Read();
		template.catag = Utility.ToInt(r.Read());
		template.cd = Utility.ToFloat(r.Read());
		template.costmp = Utility.ToInt(r.Read());
		template.stid = Utility.ToInt(r.Read());
		template.type = Utility.ToInt(r.Read());
		template.process = Utility.ToInt(r.Read());
		template.dir = Utility.ToInt(r.Read());
		template.bezier = Utility.ToInt(r.Read());
		template.qisad = r.Read();
		template.atkanim = Utility.ToInt(r.Read());
		template.atkeffect = Utility.ToInt(r.Read());
		template.chananim = Utility.ToInt(r.Read());
		template.procad = r.Read();
		template.procloop = Utility.ToInt(r.Read());
		template.chantime = Utility.ToFloat(r.Read());
		template.focus = Utility.ToFloat(r.Read());
		template.atkdelay = Utility.ToFloat(r.Read());
		template.flyanchor = Utility.ToInt(r.Read());
		template.flyeffect = Utility.ToInt(r.Read());
		template.flyeffect2 = Utility.ToInt(r.Read());
		template.flyspeed = Utility.ToFloat(r.Read());
		template.flyaccel = Utility.ToFloat(r.Read());
		template.flytime = Utility.ToFloat(r.Read());
		template.hiteffect = Utility.ToInt(r.Read());
		template.behitdelay = Utility.ToFloat(r.Read());
		template.behitanchor = Utility.ToInt(r.Read());
		template.behitanchor2 = Utility.ToInt(r.Read());
		template.behiteffect = Utility.ToInt(r.Read());
		template.behitdisp = Utility.ToInt(r.Read());
		template.behitad = r.Read();
		template.bddis = Utility.ToInt(r.Read());
		template.camerashake = Utility.ToInt(r.Read());
		template.scope = Utility.ToInt(r.Read());
		template.angle = Utility.ToFloat(r.Read());
		template.tarcamp = Utility.ToInt(r.Read());
		template.arm = Utility.ToInt(r.Read());
		template.tarbase = Utility.ToInt(r.Read());
		template.tarcate = Utility.ToInt(r.Read());
		template.atkws = Utility.ToInt(r.Read());
		template.fallop = Utility.ToInt(r.Read());
		template.fallarea = Utility.ToInt(r.Read());
		template.tararea = Utility.ToInt(r.Read());
		template.tarnum = Utility.ToInt(r.Read());
		template.output = Utility.ToInt(r.Read());
		template.broken = Utility.ToInt(r.Read());
		template.hitrate = Utility.ToInt(r.Read());
		template.attach = Utility.ToInt(r.Read());
		// The four arrays each get exactly two slots, filled from consecutive columns, with buff
		// first and oparam last, ending at the 59th column.
		template.buff = new int[2];
		template.buff[0] = Utility.ToInt(r.Read());
		template.buff[1] = Utility.ToInt(r.Read());
		template.tparam = new int[2];
		template.tparam[0] = Utility.ToInt(r.Read());
		template.tparam[1] = Utility.ToInt(r.Read());
		template.aparam = new float[2];
		template.aparam[0] = Utility.ToFloat(r.Read());
		template.aparam[1] = Utility.ToFloat(r.Read());
		template.oparam = new float[2];
		template.oparam[0] = Utility.ToFloat(r.Read());
		template.oparam[1] = Utility.ToFloat(r.Read());

       // Returned as object. Load casts it back with as, so a null here counts as a skipped row.
       return template;
    }
	
	public void Load()
	{
		CVSReader reader = new CVSReader();
		reader.LoadText("Config/Skill_skill.txt", 1);
		int rowCount = reader.GetRowCount();
		for(int i = 0; i < rowCount; i++)
		{
			string[] row = reader.GetRow(i);
			SkillSkillConfig template = ConfigProcess(row) as SkillSkillConfig;
			// Rows rejected by the length check are dropped silently, so a short row shows up only
			// as a missing id.
			if (template == null)
				continue;
			// Dictionary.Add throws ArgumentException on a duplicate id, which stops the loop and
			// leaves the rows already added in place. A second Load on the same table meets every
			// key again.
			configs.Add(template.id, template);
		}
	}
}

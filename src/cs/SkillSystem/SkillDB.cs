// 技能静态数据，取自技能表
public class SkillDB
{
    public int id;
    public int type;
    public int process;
    public int dir;
    public int bezier;
    public string qisad;
    public int atkanim;
    public int atkeffect;
    public int chananim;
    public string procad;
    public int procloop;
    public float chantime;
    public float atkdelay;
    public int flyanchor;
    public int flyeffect;
    public int flyeffect2;
    public float flyspeed;
    public float accelerate;
    public int hiteffect;
    public float behitdelay;
    public int behitanchor;
    public int behitanchor2;
    public int behiteffect;
    public int behitdisp;
    public string behitad;
    public int bddis;
    public int scope;
    public int tarcamp;
    public int tararm;
    public int tarbase;
    public int tarcate;
    public int atkws;
    public int fallop;
    public int fallarea;
    public int tararea;
    public int tarnum;
    public int output;
    public int broken;
    public float cd;
    public int costmp;
    public int[] buff;
    public int[] tparam;
    public float[] aparam;
    public float[] oparam;
    /// <summary>
    /// Not read from the table; it is derived from tarcate at the end of the constructor.
    /// </summary>
    public enumCastFixType menumCastFixType;

    /// <summary>
    /// Copies the skill's row from SkillMgr's config. When no row exists it returns at once,
    /// leaving id and every int and float at 0, strings and arrays null, and menumCastFixType at
    /// its default, because the tarcate choice below never runs.
    /// </summary>
    public SkillDB(int skillid)
    {
        SkillSkillConfig cfg = SkillMgr.msInst.GetSkillCfg(skillid);
        if (cfg == null)
        {
            return;
        }
        id = cfg.id;
        type = cfg.type;
        process = cfg.process;
        dir = cfg.dir;
        bezier = cfg.bezier;
        qisad = cfg.qisad;
        atkanim = cfg.atkanim;
        atkeffect = cfg.atkeffect;
        chananim = cfg.chananim;
        procad = cfg.procad;
        procloop = cfg.procloop;
        chantime = cfg.chantime;
        atkdelay = cfg.atkdelay;
        flyanchor = cfg.flyanchor;
        flyeffect = cfg.flyeffect;
        flyeffect2 = cfg.flyeffect2;
        flyspeed = cfg.flyspeed;
        // Two table columns are read under other names: accelerate from flyaccel and tararm from
        // arm.
        accelerate = cfg.flyaccel;
        hiteffect = cfg.hiteffect;
        behitdelay = cfg.behitdelay;
        behitanchor = cfg.behitanchor;
        behitanchor2 = cfg.behitanchor2;
        behiteffect = cfg.behiteffect;
        behitdisp = cfg.behitdisp;
        behitad = cfg.behitad;
        bddis = cfg.bddis;
        scope = cfg.scope;
        tarcamp = cfg.tarcamp;
        tararm = cfg.arm;
        tarbase = cfg.tarbase;
        tarcate = cfg.tarcate;
        atkws = cfg.atkws;
        fallop = cfg.fallop;
        fallarea = cfg.fallarea;
        tararea = cfg.tararea;
        tarnum = cfg.tarnum;
        output = cfg.output;
        broken = cfg.broken;
        cd = cfg.cd;
        costmp = cfg.costmp;
        buff = cfg.buff;
        tparam = cfg.tparam;
        aparam = cfg.aparam;
        oparam = cfg.oparam;
        // 双选目标时朝向目标，点选位置时朝向位置
        if (tarcate == 2)
        {
            menumCastFixType = enumCastFixType.CFT_Actor;
        }
        else if (tarcate == 4)
        {
            menumCastFixType = enumCastFixType.CFT_Point;
        }
        else
        {
            // Every other tarcate value, such as 0, 1 or 3, faces a direction.
            menumCastFixType = enumCastFixType.CFT_Dir;
        }
    }

    /// <summary>
    /// Does not copy ori's fields. It reloads the table row for ori.id, so changes made to ori
    /// after construction are lost, and an ori whose row was missing (id 0) looks up skill 0.
    /// </summary>
    public SkillDB(SkillDB ori) : this(ori.id)
    {
    }
}

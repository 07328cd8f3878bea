using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Heroes and monsters made through ActorMgr fight on the player loop: normal attacks, a heal, a buff, the choice of target.
public class BattleTests
{
    const int Attack = 9001, Heal = 9002, Might = 9003, MightBuff = 9101;

    // The battle level's parts, the tables the actors read, and an actor model in a resources folder of its own.
    static string Field()
    {
        // Starts from an empty player loop so nothing left by an earlier test updates alongside
        // this field.
        PlayerLoop.Reset();
        // A fresh directory for each call, so two fields never share or delete each other's files.
        string root = Path.Combine(Path.GetTempPath(), "battle_" + System.Guid.NewGuid().ToString("N"));
        // Read before Resources.Root is replaced below, because the copies are taken from the
        // shipped folders.
        string shipped = Resources.Root;
        CopyDir(Path.Combine(shipped, "UI", "Prefab", "Battle"), Path.Combine(root, "UI", "Prefab", "Battle"));
        CopyDir(Path.Combine(shipped, "Config"), Path.Combine(root, "Config"));
        Directory.CreateDirectory(Path.Combine(root, "Actor"));
        // Each name becomes a child anchor of the model; only head_st gets a position (0 120 0),
        // the others stay at the origin.
        string[] anchors = { "catk", "patk1", "patk2", "eatk", "head", "face", "body", "foot_fg", "foot_bg", "head_st", "body_bg" };
        File.WriteAllText(Path.Combine(root, "Actor", "fighter.prefab"),
            "fighter\n  [SkeletonAnimation]\n    animationNames = [idle, move, attack1, hit1, dead]\n    animationLengths = [1, 1, 0.5, 0.3, 0.5]\n  [Anchor]\n"
            + string.Concat(System.Array.ConvertAll(anchors, a => "  " + a + "\n" + (a == "head_st" ? "    position = 0 120 0\n" : ""))));
        // Set only after the copies are made: CopyDir reads from the shipped root.
        Resources.Root = root;

        GameObject go = new GameObject("Battle");
        go.AddComponent<Events>();
        go.AddComponent<State>();
        go.AddComponent<Timer>();
        go.AddComponent<ResPool>();
        go.AddComponent<SkillMgr>();
        go.AddComponent<BuffMgr>();
        go.AddComponent<ActorMgr>();
        go.AddComponent<Scene>();
        Battle battle = go.AddComponent<Battle>();
        battle.mMapUiTrans = new GameObject("Map").transform;
        // Disabled so the Battle component gets no updates of its own; the actors are driven by
        // the managers on the player loop.
        battle.enabled = false;
        State.msInst.SetGameState(enumGameState.GS_PVE);

        // ConfigMgr outlives a test. Every entry below is replaced by a new object on each call,
        // so a test that edits an entry's cskill does not carry that into the next test.
        if (ConfigMgr.Instance == null) new ConfigMgr();
        ConfigMgr cfg = ConfigMgr.Instance;
        // The normal attack: one target within 300, at most once a second; the tests read each hit
        // as exactly the attacker's physical power.
        cfg.SkillSkill.configs[Attack] = new SkillSkillConfig { id = Attack, type = (int)enumSkillType.ST_Passive, process = 1, atkanim = (int)AnimType.An_Attack1,
            flyanchor = 1, tarbase = 1, tarcate = 2, tarcamp = 3, tararea = 1, tarnum = 1, scope = 300, cd = 1f, output = 1,
            buff = new int[2], tparam = new int[2], aparam = new float[2], oparam = new float[] { 1f, 0f } };
        // a heal of the caster's magic power on the own side's one that has lost most hp (tarbase 2, tarcate 5, tparam 1 1)
        cfg.SkillSkill.configs[Heal] = new SkillSkillConfig { id = Heal, type = (int)enumSkillType.ST_Passive, process = 1, atkanim = (int)AnimType.An_Attack1,
            flyanchor = 1, tarbase = 2, tarcate = 5, tarcamp = 2, tararea = 1, tarnum = 1, scope = 300, cd = 1f, output = 3,
            buff = new int[2], tparam = new int[] { 1, 1 }, aparam = new float[2], oparam = new float[] { 1f, 0f } };
        // a buff on the caster: for 3 s, each second its physical power bonus grows by 0.125 x the caster's magic power
        cfg.SkillSkill.configs[Might] = new SkillSkillConfig { id = Might, type = (int)enumSkillType.ST_Passive, process = 1, flyanchor = 1, tarbase = 1, tarcate = 1,
            tarcamp = 1, tararea = 1, tarnum = 1, cd = 5f, buff = new int[] { MightBuff, 0 }, tparam = new int[2], aparam = new float[2], oparam = new float[2] };
        // param[1] is in thousandths: 125 is the 0.125 factor, so with magic power 20 each tick
        // adds 2.5.
        cfg.SkillBuff.configs[MightBuff] = new SkillBuffConfig { id = MightBuff, persist = 3f, interval = 1f, effecttype = (int)_BEFlag.ES_PHurtChg, param = new float[] { 0f, 125f } };
        // 100 hp and 40 physical power: the numbers the first test counts with.
        cfg.HeroHero.configs[0] = new HeroHeroConfig { id = 0, model = "Actor/fighter", prof = 1, location = 1, hpbase = 100, phyatk = 40, view = 600, speed = 100, ava = new int[2] };
        // Star and stage coefficients of 1 leave the hero's base stats as they are.
        cfg.HeroStar.configs[1] = new HeroStarConfig { star = 1, coef = 1f };
        cfg.HeroStagecoef.configs[1] = new HeroStagecoefConfig { stage = 1, coef = 1f };
        HeroStageConfig stage = new HeroStageConfig { id = 0, stage = 1, cskill = Attack, cpskill = new HeroStageCpskillConfig[2], pskill = new HeroStagePskillConfig[8] };
        // Every slot is filled so none is null, each with stage 99.
        for (int i = 0; i < 8; i++) stage.pskill[i] = new HeroStagePskillConfig { stage = 99 };
        for (int i = 0; i < 2; i++) stage.cpskill[i] = new HeroStageCpskillConfig { stage = 99 };
        cfg.HeroStage.configs[1] = stage;
        // 60 hp and 25 power: two of the hero's 40-point hits kill it, and each of its hits takes
        // 25 from the hero.
        cfg.MonsterMonster.configs[2001] = new MonsterMonsterConfig { id = 2001, model = "Actor/fighter", prof = 1, location = 1, scale = 1f, hpbase = 60, phyatk = 25,
            view = 600, cskill = Attack, pskill = new int[8], cpskill = new int[2] };
        // Same model and hp as the hero, but healing with magic power 20.
        cfg.MonsterMonster.configs[2002] = new MonsterMonsterConfig { id = 2002, model = "Actor/fighter", prof = 1, location = 1, scale = 1f, hpbase = 100, phyatk = 40,
            magicatk = 20, view = 600, cskill = Heal, pskill = new int[8], cpskill = new int[2] };
        return root;
    }

    static Actor Hero(float x)
    {
        Actor hero = ActorMgr.msInst.CreateHero(ActorCamp.AC_SelfH, 1, 0, 1, 1, 1, 100);
        hero.SetStandPos(new Vector3(x, Scene.HeightGround(100), 100));
        hero.SetPosition(hero.GetStandPos());
        return hero;
    }

    // A monster that stands where it is put (ai 3).
    static Actor Monster(int resid, float x, float z)
    {
        Actor monster = ActorMgr.msInst.CreateMonster(ActorCamp.AC_Monster, 2, resid, 1, 1, 1, 3);
        Scene.msInst.InsertActor(monster, new Vector3(x, Scene.HeightGround(z), z));
        return monster;
    }

    /// <summary>
    /// Runs a test on a fresh field and always puts Resources.Root back and removes the copied
    /// files, even when an assertion throws.
    /// </summary>
    static void OnField(System.Action test)
    {
        string root = Field();
        try
        {
            test();
        }
        finally
        {
            PlayerLoop.Reset();
            Resources.Root = null;
            Directory.Delete(root, true);
        }
    }

    static void CopyDir(string from, string to)
    {
        Directory.CreateDirectory(to);
        // A missing source still leaves an empty directory. Only the files at the top level are
        // copied, not subfolders.
        if (!Directory.Exists(from)) return;
        foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
    }

    [Fact]
    public void NormalAttacksHurtByTheAttackersPowerAndTheKillerIsRewardedAsTheDeadLeaveTheField()
    {
        OnField(() =>
        {
            List<float> heroHp = new List<float>();
            List<Actor> died = new List<Actor>();
            Events.msInst.AddEventListener(enumGameEvent.GE_ActorBehit, p => heroHp.Add(((Actor)p).GetHp()));
            Events.msInst.AddEventListener(enumGameEvent.GE_ActorDie, p => died.Add((Actor)p));

            Actor hero = Hero(-100);
            // Made directly with ai 5 rather than through Monster, which gives ai 3.
            Actor monster = ActorMgr.msInst.CreateMonster(ActorCamp.AC_Monster, 2, 2001, 1, 1, 1, 5);
            Scene.msInst.InsertActor(monster, new Vector3(100, Scene.HeightGround(100), 100));

            PlayerLoop.RunFrames(60 * 6, 1f / 60f);

            // the monster hit the hero for its physical power (25) each time; the hero (40 a hit) killed the monster (60 hp) on its second hit
            Assert.NotEmpty(heroHp);
            // The hero's hp after each hit: 75, then 50, and so on.
            for (int i = 0; i < heroHp.Count; i++) Assert.Equal(100f - 25f * (i + 1), heroHp[i]);
            Assert.Equal(new[] { monster }, died);
            Assert.True(monster.IsDead());
            Assert.False(hero.IsDead());
            // the killer gains 50 mp; the dead is removed from the field once its death animation has played
            Assert.Equal(50f, hero.GetProperty().mfMpCur);
            Assert.Empty(ActorMgr.msInst.GetActors(ActorCamp.AC_Monster));
            float hp = hero.GetHp();
            // Two more seconds with no monster left: the hero's hp must not change.
            PlayerLoop.RunFrames(120, 1f / 60f);
            Assert.Equal(hp, hero.GetHp());
        });
    }

    [Fact]
    public void AHealerHealsTheMostHurtAllyByItsMagicPowerUpToFullHp()
    {
        OnField(() =>
        {
            Monster(2002, 200, 100);
            Actor a = Monster(2001, 100, 50), b = Monster(2001, 100, 150);
            // Both are under their 60 max: a has lost 15, b has lost 30.
            a.GetProperty().mfHpCur = 45;
            b.GetProperty().mfHpCur = 30;
            List<string> heals = new List<string>();
            // The last hp seen, so a heal is logged once, on the frame it lands.
            float ha = 45, hb = 30;
            for (int f = 0; f < 60 * 8; f++)
            {
                PlayerLoop.RunFrame(1f / 60f);
                if (a.GetHp() != ha) heals.Add("a " + (ha = a.GetHp()));
                if (b.GetHp() != hb) heals.Add("b " + (hb = b.GetHp()));
            }
            // 20 a heal (magic power 20) to whoever has lost most of 60: b 30→50, then a (15 lost) 45→60 (not 65), then b 50→60 (not 70)
            Assert.Equal(new[] { "b 50", "a 60", "b 60" }, heals);
        });
    }

    [Fact]
    public void ABuffTicksEachIntervalOfItsTimeAndIsUndoneWhenItEnds()
    {
        OnField(() =>
        {
            ConfigMgr.Instance.MonsterMonster.configs[2002].cskill = Might;
            Actor priest = Monster(2002, 100, 100);
            // each frame: the buff on or off and the physical power, in runs
            List<string> runs = new List<string>();
            string last = null;
            int n = 0;
            // 9 seconds at 32 frames a second, longer than the buff's 3 s.
            for (int f = 0; f < 32 * 9; f++)
            {
                PlayerLoop.RunFrame(1f / 32f);
                string now = (priest.CheckBuffEffect(_BEFlag.ES_PHurtChg) ? "on " : "off ") + priest.GetProperty().mfPHurt;
                // Run-length: a changed state closes the previous run as "state xN".
                if (now != last && last != null) { runs.Add(last + " x" + n); n = 0; }
                last = now;
                n++;
            }
            // The final run is added without a count, so "off 40" has to be the last run: the buff
            // is not cast again.
            runs.Add(last);
            // cast once (cd 5 s), 32 frames a second: on but no tick in its first second (the cast frame's update counts); each tick adds
            // 0.125 x magic power 20 = 2.5 to the bonus, power 40 x (1 + bonus / 5); the third tick at 3 s, then the buff ends and its 7.5 is taken back
            Assert.Equal(new[] { "on 40 x31", "on 60 x32", "on 80 x32", "on 100 x1", "off 40" }, runs.GetRange(1, 5));
        });
    }

    [Fact]
    public void AHeroAttacksTheNearestMonsterFirst()
    {
        OnField(() =>
        {
            ConfigMgr.Instance.MonsterMonster.configs[2001].cskill = 0; // monsters that never strike back
            Hero(-300);
            List<Actor> died = new List<Actor>();
            Events.msInst.AddEventListener(enumGameEvent.GE_ActorDie, p => died.Add((Actor)p));
            Actor[] ms = new Actor[3];
            // With the hero at -300 the distances are 700, 250 and 450.
            float[] xs = { 400, -50, 150 };
            for (int i = 0; i < 3; i++) ms[i] = Monster(2001, xs[i], 100);

            PlayerLoop.RunFrames(60 * 20, 1f / 60f);

            // the monsters (listed far, near, middle) are attacked nearest first from where the hero stands
            Assert.Equal(new[] { ms[1], ms[2], ms[0] }, died);
        });
    }
}

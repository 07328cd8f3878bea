using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// A hero and a monster made through ActorMgr fight on the player loop with their normal attacks.
public class BattleTests
{
    const int Attack = 9001;

    // The battle level's parts, the tables the two actors read, and an actor model in a resources folder of its own.
    static string Field()
    {
        PlayerLoop.Reset();
        string root = Path.Combine(Path.GetTempPath(), "battle_" + System.Guid.NewGuid().ToString("N"));
        string shipped = Resources.Root;
        CopyDir(Path.Combine(shipped, "UI", "Prefab", "Battle"), Path.Combine(root, "UI", "Prefab", "Battle"));
        CopyDir(Path.Combine(shipped, "Config"), Path.Combine(root, "Config"));
        Directory.CreateDirectory(Path.Combine(root, "Actor"));
        string[] anchors = { "catk", "patk1", "patk2", "eatk", "head", "face", "body", "foot_fg", "foot_bg", "head_st", "body_bg" };
        File.WriteAllText(Path.Combine(root, "Actor", "fighter.prefab"),
            "fighter\n  [SkeletonAnimation]\n    animationNames = [idle, move, attack1, hit1, dead]\n    animationLengths = [1, 1, 0.5, 0.3, 0.5]\n  [Anchor]\n"
            + string.Concat(System.Array.ConvertAll(anchors, a => "  " + a + "\n" + (a == "head_st" ? "    position = 0 120 0\n" : ""))));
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
        battle.enabled = false;
        State.msInst.SetGameState(enumGameState.GS_PVE);

        if (ConfigMgr.Instance == null) new ConfigMgr();
        ConfigMgr cfg = ConfigMgr.Instance;
        cfg.SkillSkill.configs[Attack] = new SkillSkillConfig { id = Attack, type = (int)enumSkillType.ST_Passive, process = 1, atkanim = (int)AnimType.An_Attack1,
            flyanchor = 1, tarbase = 1, tarcate = 2, tarcamp = 3, tararea = 1, tarnum = 1, scope = 300, cd = 1f, output = 1,
            buff = new int[2], tparam = new int[2], aparam = new float[2], oparam = new float[] { 1f, 0f } };
        cfg.HeroHero.configs[0] = new HeroHeroConfig { id = 0, model = "Actor/fighter", prof = 1, location = 1, hpbase = 100, phyatk = 40, view = 600, speed = 100, ava = new int[2] };
        cfg.HeroStar.configs[1] = new HeroStarConfig { star = 1, coef = 1f };
        cfg.HeroStagecoef.configs[1] = new HeroStagecoefConfig { stage = 1, coef = 1f };
        HeroStageConfig stage = new HeroStageConfig { id = 0, stage = 1, cskill = Attack, cpskill = new HeroStageCpskillConfig[2], pskill = new HeroStagePskillConfig[8] };
        for (int i = 0; i < 8; i++) stage.pskill[i] = new HeroStagePskillConfig { stage = 99 };
        for (int i = 0; i < 2; i++) stage.cpskill[i] = new HeroStageCpskillConfig { stage = 99 };
        cfg.HeroStage.configs[1] = stage;
        cfg.MonsterMonster.configs[2001] = new MonsterMonsterConfig { id = 2001, model = "Actor/fighter", prof = 1, location = 1, scale = 1f, hpbase = 60, phyatk = 25,
            view = 600, cskill = Attack, pskill = new int[8], cpskill = new int[2] };
        return root;
    }

    static void CopyDir(string from, string to)
    {
        Directory.CreateDirectory(to);
        if (!Directory.Exists(from)) return;
        foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
    }

    [Fact]
    public void NormalAttacksHurtByTheAttackersPowerAndTheKillerIsRewardedAsTheDeadLeaveTheField()
    {
        string root = Field();
        try
        {
            List<float> heroHp = new List<float>();
            List<Actor> died = new List<Actor>();
            Events.msInst.AddEventListener(enumGameEvent.GE_ActorBehit, p => heroHp.Add(((Actor)p).GetHp()));
            Events.msInst.AddEventListener(enumGameEvent.GE_ActorDie, p => died.Add((Actor)p));

            Actor hero = ActorMgr.msInst.CreateHero(ActorCamp.AC_SelfH, 1, 0, 1, 1, 1, 100);
            hero.SetStandPos(new Vector3(-100, Scene.HeightGround(100), 100));
            hero.SetPosition(hero.GetStandPos());
            Actor monster = ActorMgr.msInst.CreateMonster(ActorCamp.AC_Monster, 2, 2001, 1, 1, 1, 5);
            Scene.msInst.InsertActor(monster, new Vector3(100, Scene.HeightGround(100), 100));

            PlayerLoop.RunFrames(60 * 6, 1f / 60f);

            // the monster hit the hero for its physical power (25) each time; the hero (40 a hit) killed the monster (60 hp) on its second hit
            Assert.NotEmpty(heroHp);
            for (int i = 0; i < heroHp.Count; i++) Assert.Equal(100f - 25f * (i + 1), heroHp[i]);
            Assert.Equal(new[] { monster }, died);
            Assert.True(monster.IsDead());
            Assert.False(hero.IsDead());
            // the killer gains 50 mp; the dead is removed from the field once its death animation has played
            Assert.Equal(50f, hero.GetProperty().mfMpCur);
            Assert.Empty(ActorMgr.msInst.GetActors(ActorCamp.AC_Monster));
            float hp = hero.GetHp();
            PlayerLoop.RunFrames(120, 1f / 60f);
            Assert.Equal(hp, hero.GetHp());
        }
        finally
        {
            PlayerLoop.Reset();
            Resources.Root = null;
            Directory.Delete(root, true);
        }
    }
}

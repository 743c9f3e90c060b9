using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Level/Conf/0..N, one or more per GameMode the code handles, each unlocking the next; the endless
/// conf; Conf/Main/LocalDataConf (the chosen level, level 0 until one is chosen).
/// </summary>
public static partial class Assets
{
    static (string, float)[] W(params (string, float)[] weapons) => weapons;

    static void LevelAssets()
    {
        var l0 = Level("初出茅庐", new[] { GameMode.PVZ小地图 },
            (5, "低阶史莱姆", 2, null), (25, "僵尸", 2, W(("普通帽子", 50))));
        l0.startSimRes = Res((SimResType.食物, 300));
        l0.levelRewardRole = new List<RoleAbConf> { Roles["向日葵守护者"], Roles["咔咔"], Roles["卷心菜灵"] };

        var l1 = Level("大地图", new[] { GameMode.PVZ大地图 },
            (5, "僵尸", 3, W(("普通帽子", 50), ("近战武器", 50))), (20, "僵尸", 4, W(("路障帽子", 100))));
        l1.startSimRes = Res((SimResType.食物, 400));
        l1.banRoleList = new List<RoleAbConf> { Roles["咔咔"] };
        l1.levelRewardRole = new List<RoleAbConf> { Roles["兔兔机枪射手"], Roles["冰仙子"], Roles["兔兔反向射手"] };

        var l2 = Level("模拟经营", new[] { GameMode.Sim模拟 }, (60, "低阶史莱姆", 2, null));
        l2.startSimRes = Res((SimResType.食物, 200), (SimResType.木头, 100), (SimResType.黄金, 50));
        l2.simInitBuildConf = B.Asset<SimInitBuildConf>("Conf/Sim/SimInitBuildConf/0", c =>
            c.simBuildConfList = new List<SimBuildConf> { Builds["主城"], Builds["小金矿"], Builds["小树木"], Builds["小浆果丛"] });
        l2.levelRewardSimBuild = new List<SimBuildConf> { Builds["住房"], Builds["牧场"] };
        l2.levelRewardRole = new List<RoleAbConf> { Roles["坚果上将"], Roles["坚果下士"] };
        l2.levelRewardSimRole = new List<SimRoleConf> { Workers["伐木工人"] };

        var l3 = Level("小地图模拟", new[] { GameMode.Sim模拟小地图 }, (60, "僵尸", 2, null));
        l3.startSimRes = l2.startSimRes;
        l3.simInitBuildConf = l2.simInitBuildConf;
        l3.levelRewardRole = new List<RoleAbConf> { Roles["土豆维修工"] };

        var l4 = Level("胆小菇之梦", new[] { GameMode.胆小菇之梦, GameMode.PVZ小地图 }, (20, "僵尸", 2, null));
        l4.startSimRes = Res((SimResType.食物, 1000));
        l4.mustUseRoleList = new List<RoleAbConf> { Roles["兔兔豌豆射手"] };
        l4.levelRewardRole = new List<RoleAbConf> { Roles["胆小蘑菇头"] };

        var l5 = Level("我是僵尸", new[] { GameMode.我是僵尸, GameMode.PVZ小地图 });
        l5.startSimRes = Res((SimResType.食物, 500), (SimResType.木头, 200));
        l5.onlyCanChooseRoleList = new List<RoleAbConf> { Roles["僵尸"], Roles["低阶史莱姆"] };
        l5.mustUseRoleList = new List<RoleAbConf> { Roles["僵尸"] };
        l5.levelRewardRole = new List<RoleAbConf> { Roles["兔兔反向机枪"] };
        l5.initRoleConf = new List<RoleAndGrid>
        {
            new RoleAndGrid { roleAbConf = Roles["兔兔豌豆射手"], gridPosList = new List<Vector2> { new Vector2(0, 0), new Vector2(0, 2) } },
            new RoleAndGrid { roleAbConf = Roles["向日葵守护者"], gridPosList = new List<Vector2> { new Vector2(1, 1) } },
        };

        var l6 = Level("无尽模式", new[] { GameMode.无尽, GameMode.PVZ小地图 });
        l6.startSimRes = Res((SimResType.食物, 500));
        l6.levelRewardRole = new List<RoleAbConf> { Roles["星光"] };
        Endless = B.Asset<LevelEndlessConf>("Level/Endless/0", e =>
        {
            e.levelName = "无尽模式";
            e.levelTimeAdd = 6;
            e.levelLvAdd = 2;
            e.endlessWaveList = new List<EndlessWave>
            {
                new EndlessWave { levelMaxLv = 2, levelTime = 2, levelRoleList = new List<RoleAbConf> { Roles["低阶史莱姆"], Roles["僵尸"] }, levelWeaponList = new List<WeaponConf> { Weapons["普通帽子"], Weapons["近战武器"] } },
                new EndlessWave { levelMaxLv = 3, levelTime = 6, levelRoleList = new List<RoleAbConf> { Roles["僵尸"] }, levelWeaponList = Weapons.Values.ToList() },
            };
        });

        // Grounds for each role class: 我是僵尸 on the small map, the player sets the hand's enemies
        // (team2) against the preset roles; then levels that send the enemies in waves.
        Ground("射手靶场", new[] { "僵尸", "黏糊糊", "低阶史莱姆", "小蝙蝠" },
            ("兔兔豌豆射手", 3, 0), ("兔兔机枪射手", 3, 1), ("卷心菜灵", 3, 2), ("兔兔反向射手", 10, 3), ("兔兔反向机枪", 10, 4));
        Ground("投手靶场", new[] { "僵尸", "黏糊糊" },
            ("西瓜皮投手", 3, 0), ("黄油小玉", 3, 1), ("梦之天使", 5, 2), ("胆小蘑菇头", 2, 3), ("西部双枪女郎", 10, 4))
            .levelRewardRole = new List<RoleAbConf> { Roles["西瓜皮投手"], Roles["黄油小玉"], Roles["梦之天使"], Roles["西部双枪女郎"] };
        Ground("冰仙子", new[] { "僵尸" }, ("冰仙子", 2, 1), ("兔兔豌豆射手", 3, 1), ("西瓜皮投手", 3, 2));
        Ground("星光", new[] { "僵尸" }, ("星光", 3, 2));
        Ground("坚果军团", new[] { "僵尸" }, ("坚果上将", 4, 2));
        Ground("地雷与大嘴", new[] { "僵尸", "黏糊糊" }, ("土豆维修工", 5, 0), ("咔咔", 5, 1), ("大嘴公主", 5, 2), ("蒜泥儿", 5, 4))
            .levelRewardRole = new List<RoleAbConf> { Roles["大嘴公主"], Roles["蒜泥儿"] };
        Ground("糖果与樱桃", new[] { "僵尸", "黏糊糊" }, ("向日葵守护者", 1, 1), ("糖果甜心", 5, 1), ("樱桃小丑女", 5, 3))
            .levelRewardRole = new List<RoleAbConf> { Roles["糖果甜心"], Roles["樱桃小丑女"] };
        Water(Ground("触触", new[] { "僵尸" }, ("触触", 4, 2)), 2);
        var lily = Water(Level("水上乐园", new[] { GameMode.PVZ小地图 }, (30, "僵尸", 2, null)), 2);
        lily.startSimRes = Res((SimResType.食物, 500));
        lily.mustUseRoleList = new List<RoleAbConf> { Roles["冲浪莉莉"], Roles["兔兔豌豆射手"] };
        lily.levelRewardRole = new List<RoleAbConf> { Roles["冲浪莉莉"], Roles["触触"] };
        Ground("粽子", new[] { "僵尸" }, ("粽小叶", 3, 2)).levelRewardRole = new List<RoleAbConf> { Roles["粽小叶"] };
        Ground("百鬼演武", new[] { "僵尸", "低阶史莱姆", "黏糊糊", "幽魂", "巨犬精灵", "猪蹄宝" },
            ("向日葵守护者", 5, 0), ("向日葵守护者", 5, 1), ("向日葵守护者", 5, 2), ("向日葵守护者", 5, 3), ("向日葵守护者", 5, 4));
        var boss = Level("金池长老", new[] { GameMode.PVZ小地图 }, (0, "金池长老", 1, null));
        boss.startSimRes = Res((SimResType.食物, 500));
        boss.initRoleConf = Presets(("向日葵守护者", 2, 0), ("兔兔豌豆射手", 1, 2));
        var night = Level("百鬼夜行", new[] { GameMode.PVZ小地图 }, (10, "黏糊糊", 2, null), (10, "猪蹄宝", 1, null),
            (30, "巨犬精灵", 2, null), (30, "小蝙蝠", 2, W(("近战武器", 100))), (50, "幽魂", 2, W(("路障帽子", 50))));
        night.startSimRes = Res((SimResType.食物, 800));

        B.Asset<LocalDataConf>("Conf/Main/LocalDataConf", c => c.levelConf = Levels[0]);
    }

    static List<RoleAndGrid> Presets(params (string role, int col, int row)[] presets) =>
        presets.GroupBy(p => p.role).Select(g => new RoleAndGrid { roleAbConf = Roles[g.Key], gridPosList = g.Select(p => new Vector2(p.col, p.row)).ToList() }).ToList();

    /// <summary>A 我是僵尸 level on the small map: the hand's roles are set by the player, the presets stand at (col, row).</summary>
    static LevelConf Ground(string name, string[] hand, params (string role, int col, int row)[] presets)
    {
        var l = Level(name, new[] { GameMode.我是僵尸, GameMode.PVZ小地图 });
        l.startSimRes = Res((SimResType.食物, 5000), (SimResType.木头, 1000));
        l.onlyCanChooseRoleList = hand.Select(r => Roles[r]).ToList();
        l.mustUseRoleList = hand.Select(r => Roles[r]).ToList();
        l.initRoleConf = Presets(presets);
        return l;
    }

    /// <summary>Turns a whole row into water tiles.</summary>
    static LevelConf Water(LevelConf l, int row)
    {
        l.initGridConf.Add(new GridTypeAndGrid { gridConf = GridConfs[(int)GridType.水池], gridPosList = Enumerable.Range(0, Scenes.Cols).Select(c => new Vector2(c, row)).ToList() });
        return l;
    }
}

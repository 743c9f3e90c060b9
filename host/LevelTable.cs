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
        l0.levelRewardRole = new List<RoleAbConf> { Roles["向日葵守护者"], Roles["咔咔"] };

        var l1 = Level("大地图", new[] { GameMode.PVZ大地图 },
            (5, "僵尸", 3, W(("普通帽子", 50), ("近战武器", 50))), (20, "僵尸", 4, W(("路障帽子", 100))));
        l1.startSimRes = Res((SimResType.食物, 400));
        l1.levelRewardRole = new List<RoleAbConf> { Roles["兔兔机枪射手"] };

        var l2 = Level("模拟经营", new[] { GameMode.Sim模拟 }, (60, "低阶史莱姆", 2, null));
        l2.startSimRes = Res((SimResType.食物, 200), (SimResType.木头, 100), (SimResType.黄金, 50));
        l2.simInitBuildConf = B.Asset<SimInitBuildConf>("Conf/Sim/SimInitBuildConf/0", c =>
            c.simBuildConfList = new List<SimBuildConf> { Builds["主城"], Builds["小金矿"], Builds["小树木"], Builds["小浆果丛"] });
        l2.levelRewardSimBuild = new List<SimBuildConf> { Builds["住房"], Builds["牧场"] };
        l2.levelRewardSimRole = new List<SimRoleConf> { Workers["伐木工人"] };

        var l3 = Level("小地图模拟", new[] { GameMode.Sim模拟小地图 }, (60, "僵尸", 2, null));
        l3.startSimRes = l2.startSimRes;
        l3.simInitBuildConf = l2.simInitBuildConf;

        var l4 = Level("胆小菇之梦", new[] { GameMode.胆小菇之梦 }, (20, "僵尸", 2, null));
        l4.startSimRes = Res((SimResType.食物, 1000));
        l4.mustUseRoleList = new List<RoleAbConf> { Roles["兔兔豌豆射手"] };

        var l5 = Level("我是僵尸", new[] { GameMode.我是僵尸, GameMode.PVZ小地图 });
        l5.startSimRes = Res((SimResType.食物, 500), (SimResType.木头, 200));
        l5.onlyCanChooseRoleList = new List<RoleAbConf> { Roles["僵尸"], Roles["低阶史莱姆"] };
        l5.mustUseRoleList = new List<RoleAbConf> { Roles["僵尸"] };
        l5.initRoleConf = new List<RoleAndGrid>
        {
            new RoleAndGrid { roleAbConf = Roles["兔兔豌豆射手"], gridPosList = new List<Vector2> { new Vector2(0, 0), new Vector2(0, 2) } },
            new RoleAndGrid { roleAbConf = Roles["向日葵守护者"], gridPosList = new List<Vector2> { new Vector2(1, 1) } },
        };

        var l6 = Level("无尽模式", new[] { GameMode.无尽 });
        l6.startSimRes = Res((SimResType.食物, 500));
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

        B.Asset<LocalDataConf>("Conf/Main/LocalDataConf", c => c.levelConf = Levels[0]);
    }
}

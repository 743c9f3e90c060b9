/*
 * Fills the static tables of the sim: resource types are added to the list in ResTypes, and each
 * building, worker and animal gets a conf, stored by its name in Builds, Workers or Animals, plus
 * a prefab registered under a path. The path prefixes match the ones GameResMgr loads from
 * (SimBuild/Conf, SimRole/Conf, SimRole/Prefab, SimAnimal/Prefab), so later lookups by the same
 * name reach these entries. ResTypes must be assigned first, since the resource loop adds to its
 * simResTypeList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The simulation's assets: resource types, buildings with their prefabs, workers, animals.
/// </summary>
public static partial class Assets
{
    public static SimResTypeConf ResTypes;
    public static readonly Dictionary<string, SimBuildConf> Builds = new Dictionary<string, SimBuildConf>();
    public static readonly Dictionary<string, SimRoleConf> Workers = new Dictionary<string, SimRoleConf>();
    public static readonly Dictionary<string, AnimalConf> Animals = new Dictionary<string, AnimalConf>();

    static void SimAssets()
    {
        ResTypes = B.Asset<SimResTypeConf>("Conf/Sim/SimResTypeConf");
        // Each tuple links a work type to the resource it yields and the building types that
        // produce it; 能量 has none, so its buildTypeList is empty. Every resource conf starts at an
        // amount of 0 with weight 1.
        foreach (var (work, res, builds) in new[]
        {
            (SimWorkType.挖矿, SimResType.黄金, new[] { SimBuildType.金矿 }),
            (SimWorkType.食物, SimResType.食物, new[] { SimBuildType.浆果丛 }),
            (SimWorkType.伐木, SimResType.木头, new[] { SimBuildType.树木 }),
            (SimWorkType.能量, SimResType.能量, new SimBuildType[0]),
        })
            ResTypes.simResTypeList.Add(new SimResTypeClass
            {
                simWorkType = work, resType = res, img = B.Sprite(res.ToString()), buildTypeList = builds.ToList(),
                simResConf = B.Asset<SimResConf>("Conf/Sim/SimResConf/" + res, c => { c.simRes = new SimRes(res, 0); c.simResWeight = 1; }),
            });

        // After the name come the component type, building type, hp, isAsset, card cooldown,
        // yields, cost and neighbor offsets.
        Build("主城", typeof(主城), SimBuildType.主城, 1000, false, 0, Res(), Res(), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1));
        Build("小金矿", typeof(SimBuildCo), SimBuildType.金矿, 100, true, 5, Res((SimResType.黄金, 50)), Res((SimResType.木头, 20)));
        Build("小浆果丛", typeof(SimBuildCo), SimBuildType.浆果丛, 100, true, 5, Res((SimResType.食物, 50)), Res((SimResType.木头, 10)));
        Build("小树木", typeof(SimBuildCo), SimBuildType.树木, 100, true, 5, Res((SimResType.木头, 50)), Res((SimResType.食物, 10)));
        Build("住房", typeof(住房), SimBuildType.住房, 3, false, 5, Res(), Res((SimResType.木头, 50)), new Vector2(1, 0));
        Build("牧场", typeof(牧场), SimBuildType.牧场, 100, false, 5, Res(), Res((SimResType.木头, 30)), new Vector2(1, 0));

        Worker("稻草工人", SimWorkType.挖矿, SimWorkType.食物, SimWorkType.伐木);
        Worker("伐木工人", SimWorkType.伐木);

        foreach (var (name, age, marry) in new[] { ("羊", 40f, 10f), ("牛", 60f, 15f) })
        {
            Animals[name] = B.Asset<AnimalConf>("Conf/Sim/Animal/" + name, a =>
            {
                a.simAnimal = new SimAnimal(name, default, age, 1.5f, marry, 1);
                a.animalImg = B.Sprite(name);
            });
            var go = Resources.Register("SimAnimal/Prefab/" + name, B.Go(name));
            B.Go("look", go.transform).Add<SpriteRenderer>();
            go.Add<AnimalCo>();
        }
    }

    static void Build(string name, Type type, SimBuildType kind, float hp, bool isAsset, float cd, List<SimRes> yields, List<SimRes> cost, params Vector2[] neighbor)
    {
        var go = Resources.Register("SimBuild/Prefab/" + name, B.Go(name));
        go.tag = "SimBuild";
        // The sizes passed are 2 plus twice the largest neighbor offset on each axis, with
        // DefaultIfEmpty giving 0 when there are none: 主城 with (1,0), (0,1), (1,1) gets 4 by 4, 住房
        // with (1,0) gets 4 by 2, and 小金矿 gets 2 by 2. The step of 2 matches the cell spacing of
        // Scenes.SimX and SimY.
        go.Box(2 + 2 * neighbor.Select(n => n.x).DefaultIfEmpty().Max(), 2 + 2 * neighbor.Select(n => n.y).DefaultIfEmpty().Max(), "SimBuild");
        B.Go("look", go.transform).Add<SpriteRenderer>();
        var conf = B.Asset<SimBuildConf>("SimBuild/Conf/" + name, c =>
        {
            c.simBuild = new SimBuild(name, kind, go, hp, isAsset, yields);
            c.buildNeighbor = neighbor.ToList();
            c.buildImg = B.Sprite(name);
            c.cardCD = cd;
            c.resCostList = cost;
            c.buildIntro = name;
        });
        ((SimBuildCo)go.AddComponent(type)).simBuildConf = conf;
        Builds[name] = conf;
    }

    static void Worker(string name, params SimWorkType[] works)
    {
        // Every work the worker can do gets level 1, number 5 and time 2, in the order given;
        // every worker costs 20 food.
        var conf = B.Asset<SimRoleConf>("SimRole/Conf/" + name, c => c.simRoleAb = new SimRoleAb
        {
            roleName = name, roleImg = B.Sprite(name), moveSpeed = 3, carryResWeight = 10,
            resCostList = Res((SimResType.食物, 20)),
            workLevelList = works.Select(w => new SimWork(w, 1)).ToList(),
            workNumList = works.Select(w => new SimWork(w, 5)).ToList(),
            workTimeist = works.Select(w => new SimWork(w, 2)).ToList(),
        });
        Workers[name] = conf;
        var go = Resources.Register("SimRole/Prefab/" + name, B.Go(name));
        B.Go("look", go.transform).Add<SpriteRenderer>();
        go.Add<SimRoleCo>(s => s.simRole.simRoleConf = conf);
    }
}

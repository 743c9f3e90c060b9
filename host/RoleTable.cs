using System.Collections.Generic;
using UnityEngine;
using static RoleBuilder;

/// <summary>
/// A RoleAbConf and a prefab for every RoleCo subclass in src/ (the 兔兔 family shares one class under
/// four names): stats, costs, skills, the animation events that fire them and the inspector fields
/// each class reads.
/// </summary>
public static class RoleTable
{
    const float Row = 24; // a whole row of tiles, for shooters
    const SkillAimDisType Free = SkillAimDisType.无视目标, Rows = SkillAimDisType.跨行, All = SkillAimDisType.is360, Dir = SkillAimDisType.指定方向;

    static Bullet Lob(RoleBuilder r, string prefab = "大子弹", float boom = 0)
    {
        var b = r.Bullet(prefab, Row, 8);
        b.isParabola = true;
        b.isBoom = boom > 0;
        b.boomDis = boom;
        return b;
    }

    /// <summary>A bullet flying from the role's middle along (dx, dy).</summary>
    static Bullet Aimed(RoleBuilder r, float dx, float dy)
    {
        var b = r.Bullet("子弹", Row, 10, 0, 0.8f, dx, 0.8f + dy);
        b.isAppoint = true;
        return b;
    }

    static GameObject Prefab(string name, bool mesh = false)
    {
        var go = Assets.Vfx("SpecialVFX/" + name + "/" + name);
        if (mesh) go.Add<MeshRenderer>();
        return go;
    }

    public static void Register()
    {
        // Walkers with a bite (skill 0) and the weapon skills 1 (melee) and 2 (ranged).
        foreach (var (name, type, hp) in new[] { ("僵尸", typeof(僵尸), 100f), ("低阶史莱姆", typeof(低阶史莱姆), 60f), ("粽小子", typeof(粽小子), 60f) })
        {
            var r = new RoleBuilder(name, type, hp, 10, 1).Cost((SimResType.食物, 50))
                .Skill(1, 1.2f).Skill(1, 1.5f).Skill(1, 1.5f);
            if (type == typeof(低阶史莱姆)) r.Slots("body");
            r.Register();
        }

        foreach (var name in new[] { "兔兔豌豆射手", "兔兔机枪射手", "兔兔反向射手", "兔兔反向机枪" })
        {
            bool reverse = name.Contains("反向");
            var r = new RoleBuilder(name, typeof(兔兔豌豆射手), 100, 20, 0).Plant().Cost((SimResType.食物, 100)).Slots("m4a1_1", "m4a1_2", "gun1");
            if (reverse) r.Skill(1.5f, Row, 0.6f, 0.3f, SkillAimDisType.指定方向, SkillAimDisType.is360);
            else r.Skill(1.5f, Row);
            r.Skill(2, Row, 0.6f, 0.3f, SkillAimDisType.无视目标);
            var co = (兔兔豌豆射手)r.co;
            co.colorGreen = Color.green;
            co.colorBlue = Color.blue;
            float tx = reverse ? -1.5f : 1.5f;
            co.bulletGreen = r.Bullet("子弹", Row, 10, reverse ? -0.5f : 0.5f, 0.8f, tx, 0.8f);
            co.bulletBlue = r.Bullet("冰子弹", Row, 10, reverse ? -0.5f : 0.5f, 0.8f, tx, 0.8f);
            co.bulletGreen.isAppoint = co.bulletBlue.isAppoint = reverse;
            co.roleStatusList = Status(RoleStatusType.冰冻, 2, 3);
            r.Register();
        }

        {
            var r = new RoleBuilder("向日葵守护者", typeof(向日葵守护者), 80, 10, 0).Plant().Cost((SimResType.食物, 50), (SimResType.木头, 0))
                .Skill(5, 1, 0.6f, 0.3f, SkillAimDisType.无视目标).Skill(1, 1.2f);
            var co = (向日葵守护者)r.co;
            co.simResList = Assets.Res((SimResType.食物, 26));
            co.randomList = new List<float> { 1 };
            co.genPos = r.Point("生成点", 0, 1.2f).gameObject;
            r.Register();
        }

        {
            var r = new RoleBuilder("咔咔", typeof(咔咔), 80, 0, 0).Plant().Cost((SimResType.食物, 150)).Skill(5, 3);
            var co = (咔咔)r.co;
            co.flashVFX = r.Vfx("闪光");
            co.cloudVFX = Assets.Cloud;
            co.card = Assets.DropCard;
            r.Register();
        }

        // Plants: name, class, hp, damage, food cost.
        foreach (var (name, type, hp, damage, cost) in new[]
        {
            ("冰仙子", typeof(冰仙子), 100f, 15f, 150f), ("冲浪莉莉", typeof(冲浪莉莉), 60, 0, 25), ("坚果上将", typeof(坚果上将), 150, 0, 150),
            ("坚果下士", typeof(坚果下士), 60, 0, 50), ("卷心菜灵", typeof(卷心菜灵), 80, 20, 100), ("土豆维修工", typeof(土豆维修工), 60, 200, 25),
            ("触触", typeof(触触), 80, 200, 25), ("蒜泥儿", typeof(蒜泥儿), 100, 0, 50), ("大嘴公主", typeof(大嘴公主), 100, 1000, 150),
            ("糖果甜心", typeof(糖果甜心), 20, 0, 100), ("黄油小玉", typeof(黄油小玉), 80, 10, 100), ("西瓜皮投手", typeof(西瓜皮投手), 80, 40, 150),
            ("胆小蘑菇头", typeof(胆小蘑菇头), 60, 15, 25), ("樱桃小丑女", typeof(樱桃小丑女), 100, 300, 150), ("西部双枪女郎", typeof(西部双枪女郎), 100, 20, 125),
            ("星光", typeof(星光), 100, 20, 125), ("梦之天使", typeof(梦之天使), 40, 20, 175), ("粽小叶", typeof(粽小叶), 80, 0, 100),
        })
        {
            var r = new RoleBuilder(name, type, hp, damage, 0).Plant().Cost((SimResType.食物, cost));
            switch (r.co)
            {
                case 冰仙子 co: // shots that freeze, an icy pulse around it; turns the shooters beside it blue
                    r.Skill(2, Row).Void("fight1", 0.1f, 0).Skill(8, 3, 0.6f, 0.3f, Rows, All);
                    co.bullet = r.Bullet("冰子弹");
                    co.roleStatusList = Status(RoleStatusType.冰冻, 2, 3);
                    co.vfx1 = r.Vfx("备战");
                    co.vfx2 = r.Vfx("冰环");
                    break;
                case 冲浪莉莉: // a platform on water that land plants stand on
                    r.Plant(GridType.水池).Special(RoleSpecialType.平台);
                    r.conf.gridPlaneType = GridType.草地;
                    break;
                case 坚果上将 co: // heals the 坚果下士 around it, summons one into the tile ahead
                    r.Skill(2, 1, 0.6f, 0.3f, Free).Skill(4, 1, 0.6f, 0.3f, Free);
                    co.vfx = Prefab("治疗");
                    break;
                case 坚果下士: // fights with the weapon it holds
                    r.Skill(1.5f, 1.5f).Skill(1.5f, Row);
                    r.root.GetComponent<RoleWeaponCo>().initWeaponList = new List<LevelRoleWeapon> { new LevelRoleWeapon { weaponConf = Assets.Weapons["近战武器"], equipWeaponChance = 100 } };
                    break;
                case 卷心菜灵 co:
                    r.Skill(2, Row);
                    co.bullet = Lob(r);
                    break;
                case 土豆维修工 co: // arms (hides) after skill 1, then blows up what comes near
                    r.Skill(1, 1.5f).Skill(4, 1, 0.6f, 0.3f, Free);
                    co.爆炸特效 = r.Vfx("爆炸");
                    co.boomClip = AudioClip.Create("土豆爆炸", 22050, 1, 44100, false);
                    break;
                case 触触 co: // grabs what walks in the water next to it
                    r.Plant(GridType.水池).Skill(3, 1.5f);
                    co.chushou = Prefab("触手", true);
                    break;
                case 大嘴公主: // swallows (skill 0), chews until skill 1
                    r.Skill(1, 1.5f).Skill(5, 1, 0.6f, 0.3f, Free);
                    break;
                case 糖果甜心 co:
                    co.cloudVFX = Assets.Cloud;
                    co.candyVFX = r.Vfx("糖果");
                    break;
                case 黄油小玉 co: // event 0 rolls corn or butter, event 1 turns two butters into a boom corn (skill 1)
                    r.Skill(1.5f, Row).Void("fight1", 0.1f, 0).Void("fight1", 0.5f, 1).Skill(1.5f, Row).Void("fight2", 0.5f, 0);
                    co.bulletCorn = Lob(r);
                    co.bulletButter = Lob(r, "冰子弹");
                    co.bulletBoomCorn = Lob(r, "大子弹", 1.5f);
                    co.bulletForce = r.Bullet("子弹");
                    co.roleStatusList = Status(RoleStatusType.黄油, 4, 1);
                    co.butterRandom = 60;
                    break;
                case 西瓜皮投手 co:
                    r.Skill(3, Row);
                    co.bulletGreen = Lob(r, "大子弹", 1.5f);
                    co.bulletBlue = Lob(r, "冰子弹", 1.5f);
                    co.roleStatusList = Status(RoleStatusType.冰冻, 2, 3);
                    break;
                case 胆小蘑菇头 co: // shoots; hides (skill 1) while an enemy is within 3, comes out (skill 2) after
                    r.Skill(1.5f, Row).Skill(0.5f, 3, 0.3f, 0.1f, Free).Skill(0.5f, 3, 0.3f, 0.1f, Free);
                    co.bullet = r.Bullet("子弹");
                    break;
                case 樱桃小丑女 co:
                    r.Skill(0.5f, 3, 0.8f, 0.5f, Rows, All);
                    co.爆炸特效 = r.Vfx("爆炸");
                    break;
                case 西部双枪女郎 co: // one gun forward, one backward
                    r.Skill(1.5f, Row, 0.6f, 0.3f, Dir, All);
                    co.bullet1 = Aimed(r, 1, 0);
                    co.bullet2 = Aimed(r, -1, 0);
                    break;
                case 星光 co: // up, down, back and the two forward diagonals
                    r.Skill(1.5f, Row, 0.6f, 0.3f, Dir, Rows, All);
                    co.bullet1 = Aimed(r, 0, 1);
                    co.bullet2 = Aimed(r, 0, -1);
                    co.bullet3 = Aimed(r, -1, 0);
                    co.bullet4 = Aimed(r, 1, 1);
                    co.bullet5 = Aimed(r, 1, -1);
                    break;
                case 梦之天使 co: // revives once (die → fight3) in skin s2, which unlocks the charming shot (skill 1)
                    r.Skill(1.5f, Row).Skill(4, Row).Void("die", 0.3f, 0);
                    r.State("fight3", 1, "idle", (0.3f, "AnimReleaseVoid", 2), (0.8f, "AnimReleaseVoid", 3));
                    r.root.GetComponent<RoleSkillCo>().rebornNum = 1;
                    co.bullet1 = r.Bullet("子弹");
                    co.bullet2 = r.Bullet("冰子弹");
                    co.roleStatusList = Status(RoleStatusType.魅惑, 5, 1);
                    break;
                case 粽小叶 co: // summons 粽小子 (skin s2 from event 0), skill 1 turns it back to s1
                    r.Skill(4, 1, 0.8f, 0.3f, Free).Void("fight1", 0.5f, 0).Skill(3, 1, 0.6f, 0.3f, Free);
                    co.point = r.Point("召唤点", 1, 0).gameObject;
                    break;
            }
            r.Register();
        }

        // Enemies that walk in: name, class, hp, damage, speed.
        foreach (var (name, type, hp, damage, speed) in new[]
        {
            ("黏糊糊", typeof(黏糊糊), 120f, 10f, 0.6f), ("幽魂", typeof(幽魂), 150, 15, 0.8f), ("小蝙蝠", typeof(小蝙蝠), 60, 10, 1.2f),
            ("猪蹄宝", typeof(猪蹄宝), 120, 15, 1), ("巨犬精灵", typeof(巨犬精灵), 150, 15, 1.2f), ("金池长老", typeof(金池长老), 2000, 50, 0.5f),
        })
        {
            var r = new RoleBuilder(name, type, hp, damage, speed).Cost((SimResType.食物, hp / 2));
            switch (r.co)
            {
                case 黏糊糊:
                    r.Skill(1, 1.2f);
                    break;
                case 幽魂 co: // bite, a blast around itself, a blast ahead at vfx
                    r.Skill(1, 1.2f).Skill(4, 3, 0.6f, 0.3f, Rows, All).Skill(6, 3);
                    co.vfx = r.Vfx("幽火");
                    co.vfx.transform.localPosition = new Vector3(2, 0, 0);
                    break;
                case 小蝙蝠: // flies; every skill swings the weapon it holds
                    r.Special(RoleSpecialType.飞行).Skill(1, 1.2f).Skill(1, Row).Skill(1, 1.2f);
                    break;
                case 猪蹄宝: // charges in fast, slows after the first hit
                    r.Skill(1, 1.2f).Skill(1, 1.2f);
                    break;
                case 巨犬精灵: // bites; leaps over the tile of a placed role (skill 1, event 0 ends the leap)
                    r.Skill(1, 1.2f).Skill(1, 2, 0.6f, 0.05f).Void("fight2", 0.55f, 0);
                    break;
                case 金池长老 co: // boss: bite, two blasts, summons 8 僵尸 and leaps back to the last column (event 0)
                    r.Skill(1.5f, 1.5f).Skill(4, 3, 0.6f, 0.3f, Rows, All).Skill(6, 4).Skill(6, 1, 1.2f, 0.4f, Free).Void("fight4", 1, 0)
                        .Slots("head", "body", "legl", "legr", "handr_3", "handl_3");
                    r.conf.roleTypeList = new List<RoleTypeType> { RoleTypeType.Boss };
                    co.cloud = Assets.Cloud;
                    co.vfx = r.Vfx("金光");
                    co.vfx.transform.localPosition = new Vector3(2, 0, 0);
                    co.vfx2 = r.Vfx("召唤");
                    break;
            }
            r.Register();
        }
    }
}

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

    public static void Register()
    {
        // Walkers with a bite (skill 0) and the weapon skills 1 (melee) and 2 (ranged).
        foreach (var (name, type, hp) in new[] { ("僵尸", typeof(僵尸), 100f), ("低阶史莱姆", typeof(低阶史莱姆), 60f) })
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
            var r = new RoleBuilder("向日葵守护者", typeof(向日葵守护者), 80, 10, 0).Plant().Cost((SimResType.食物, 50))
                .Skill(5, 1, 0.6f, 0.3f, SkillAimDisType.无视目标).Skill(1, 1.2f);
            var co = (向日葵守护者)r.co;
            co.simResList = Assets.Res((SimResType.食物, 26));
            co.randomList = new List<float> { 1 };
            co.genPos = r.Point("生成点", 0, 1.2f).gameObject;
            r.Register();
        }

        {
            var r = new RoleBuilder("咔咔", typeof(咔咔), 80, 0, 0).Plant().Cost((SimResType.食物, 150)).Skill(8, 3);
            var co = (咔咔)r.co;
            co.flashVFX = r.Vfx("闪光");
            co.cloudVFX = Assets.Cloud;
            co.card = Assets.DropCard;
            r.Register();
        }
    }
}

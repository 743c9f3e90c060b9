/*
 * One script serves four pea-shooter variants, told apart by the configured role name. The
 * standard and reverse shooters fire single shots from a three-round clip that skill 1 refills.
 * The machine-gun variants fire a second shot 0.2 seconds later and never reload. A green or blue
 * mode, set through ChangeMode and switched from outside, for example by a neighbouring ice fairy,
 * picks the bullet prefab, whether status effects ride on the damage, and the gun slot tint.
 * JudgeSpecialAim enforces the clip and blocks both skills under the 胆小菇之梦 game mode, and the
 * reverse variants override the aim direction of skill 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Linq;
using TMPro;
using Spine.Unity;
using Random = UnityEngine.Random;

public class 兔兔豌豆射手: RoleCo
{
    public string mode;//绿蓝模式
    /// <summary>
    /// This is the tint applied to the gun slots. ChangeMode copies colorGreen or colorBlue into
    /// it.
    /// </summary>
    public Color color;
    public Color colorGreen;
    public Color colorBlue;
    public Bullet bulletGreen;
    public Bullet bulletBlue;//子弹
    /// <summary>
    /// Only blue-mode damage carries these statuses, so green shots apply none.
    /// </summary>
    public List<RoleStatus> roleStatusList;//附加状态

    /// <summary>
    /// Shots left in the clip. Only the standard and reverse shooters are limited by it, through
    /// JudgeSpecialAim.
    /// </summary>
    private int bulletNum;//道具：子弹数量

    // 相对独特的内容写在这

    // 在Start中添加东西
    public override void Start()
    {
        base.Start();
        roleSkillCo.skillList[0].skillCDCur = roleSkillCo.skillList[0].skillCDMax;//0技能为攻击

        mode = "green";
        
        bulletNum = 3;//道具：子弹

        // The role name selects the skin: s1 for the single shooters and s2 for the machine guns.
        // ChangeMode then reads curSkin to decide which gun slots to tint.
        if (roleAbCo.roleAbConf.roleName == "兔兔豌豆射手" || roleAbCo.roleAbConf.roleName == "兔兔反向射手")
        {
            roleSkillCo.curSkin = "s1";
            roleSkillCo.ChangeAllSkin("s1");
        }
        else if (roleAbCo.roleAbConf.roleName == "兔兔机枪射手" || roleAbCo.roleAbConf.roleName == "兔兔反向机枪")
        {
            roleSkillCo.curSkin = "s2";
            roleSkillCo.ChangeAllSkin("s2");
        }
        // This applies the initial green tint to the slots of the skin chosen above, so it has to
        // run after the skin is set.
        ChangeMode(mode);
    }

    // 添加发射技能的具体内容
    public override void ReleaseSkill(int index)
    {
        Damage damage;
        switch (index)
        {
            case 0://攻击
                // The mode picks bullet and statuses: green fires bulletGreen without statuses,
                // and blue fires bulletBlue with roleStatusList. Any other mode string fires
                // nothing but still spends a round below.
                if (mode == "green")
                {
                    damage = new Damage(gameObject, roleSkillCo.SkillJudgeDisReturnGo(index), roleAbCo.roleAb.damage, roleAbCo.roleAb.knockBack, DamageType.远程);
                    if (roleAbCo.roleAbConf.roleName == "兔兔机枪射手" || roleAbCo.roleAbConf.roleName == "兔兔反向机枪")
                    {
                        roleSkillListCo.NormalBulletAttack(damage, bulletGreen, roleSkillCo.skillList[index].skillAimDisTypeList);
                        // A coroutine on this component fires the same Damage object a second time
                        // 0.2 seconds later.
                        StartCoroutine(ToolMgr.Instance.RunActionIESecond(0.2f, () =>
                        {
                            roleSkillListCo.NormalBulletAttack(damage, bulletGreen, roleSkillCo.skillList[index].skillAimDisTypeList);
                        }));
                    }
                    else
                    {
                        roleSkillListCo.NormalBulletAttack(damage, bulletGreen, roleSkillCo.skillList[index].skillAimDisTypeList);
                    }
                }
                else if (mode == "blue")
                {
                    damage = new Damage(gameObject, roleSkillCo.SkillJudgeDisReturnGo(index), roleAbCo.roleAb.damage, roleAbCo.roleAb.knockBack, DamageType.远程, roleStatusList);
                    if (roleAbCo.roleAbConf.roleName == "兔兔机枪射手" || roleAbCo.roleAbConf.roleName == "兔兔反向机枪")
                    {
                        roleSkillListCo.NormalBulletAttack(damage, bulletBlue, roleSkillCo.skillList[index].skillAimDisTypeList);
                        StartCoroutine(ToolMgr.Instance.RunActionIESecond(0.2f, () =>
                        {
                            roleSkillListCo.NormalBulletAttack(damage, bulletBlue, roleSkillCo.skillList[index].skillAimDisTypeList);
                        }));
                    }
                    else
                    {
                        roleSkillListCo.NormalBulletAttack(damage, bulletBlue, roleSkillCo.skillList[index].skillAimDisTypeList);
                    }
                }
                // This decrements for every variant, but JudgeSpecialAim ignores the count for
                // machine guns. For example, a standard shooter goes 3, 2, 1, 0, and after that
                // only skill 1 can fire.
                bulletNum--;
                break;
            case 1://换弹夹
                // Reloading restores the full clip of 3, the same value Start sets.
                bulletNum = 3;
                break;
        }
    }

    public void ChangeMode(string _mode)
    {
        // Only "green" and "blue" change mode and colour. Any other value leaves both as they are
        // but still repaints the slots with the current colour.
        SkeletonMecanim anim = rolePlayer.GetComponent<SkeletonMecanim>();
        if (_mode == "green")
        {
            color = colorGreen;
            mode = "green";
        }
        else if(_mode == "blue" && mode!="red")
        {
            color = colorBlue;
            mode = "blue";
        }
        // The s1 skin has two gun slots and s2 has one. With any other skin nothing is tinted.
        if (roleSkillCo.curSkin == "s1")
        {
            anim.Skeleton.FindSlot("m4a1_1").SetColor(color);
            anim.Skeleton.FindSlot("m4a1_2").SetColor(color);
        }
        else if(roleSkillCo.curSkin == "s2")
        {
            anim.Skeleton.FindSlot("gun1").SetColor(color);
        }
    }

    // 添加判定技能aim是否合适的内容
    public override bool JudgeSpecialAim(GameObject aim, int i)
    {
        switch (i)
        {
            case 0://攻击
                // Under the 胆小菇之梦 game mode every variant can neither attack nor reload.
                if (GameMgr.instance.gameModeList.Contains(GameMode.胆小菇之梦))
                {
                    return false;
                }
                // Machine-gun variants may attack whatever bulletNum holds.
                if (roleAbCo.roleAbConf.roleName == "兔兔机枪射手" || roleAbCo.roleAbConf.roleName == "兔兔反向机枪")
                {
                    return true;
                }
                if(bulletNum > 0)
                {
                    return true;
                }
                return false;
            // Reload is allowed only for the clip-based variants and only when the clip is empty.
            // Since bulletNum > 0 allows skill 0 and bulletNum <= 0 allows skill 1, the two are
            // never available at once.
            case 1:
                if (GameMgr.instance.gameModeList.Contains(GameMode.胆小菇之梦))
                {
                    return false;
                }
                if (roleAbCo.roleAbConf.roleName == "兔兔机枪射手" || roleAbCo.roleAbConf.roleName == "兔兔反向机枪")
                {
                    return false;
                }
                if (bulletNum <= 0)
                {
                    return true;
                }
                return false;
            default:
                return true;
        }
    }
    
    // 添加每个索引的施法方向
    public override List<(Vector3, Vector3,float)> ReturnAppointDirection(int index)
    {
        // The reverse variants aim skill 0 from the green bullet's launch point to its target
        // point over the skill's range.
        if (roleAbCo.roleAbConf.roleName == "兔兔反向射手" || roleAbCo.roleAbConf.roleName == "兔兔反向机枪")
        {
            if (index == 0)
            {
                List<(Vector3, Vector3,float)> list = new List<(Vector3, Vector3,float)>();
                list.Add((bulletGreen.launchPoint.transform.position, bulletGreen.targetPoint.transform.position,roleSkillCo.skillList[index].skillDis));
                return list;
            }
        }
        // Every other case returns a single entry with zero vectors and zero distance.
        List<(Vector3, Vector3,float)> list2 = new List<(Vector3, Vector3,float)>();
        list2.Add((Vector3.zero, Vector3.zero, 0));
        return list2;
    }

    // 让角色强制释放一轮攻击
    public override void ForceAttack()
    {
        base.ForceAttack();
        // A forced attack passes a null target and uses the green bullet without statuses whatever
        // the mode. It aims across rows and in all directions, and it leaves the clip count
        // unchanged.
        Damage damage = new Damage(gameObject, null, roleAbCo.roleAb.damage, roleAbCo.roleAb.knockBack, DamageType.远程);
        if (roleAbCo.roleAbConf.roleName == "兔兔机枪射手" || roleAbCo.roleAbConf.roleName == "兔兔反向机枪")
        {
            roleSkillListCo.NormalBulletAttack(damage, bulletGreen, new List<SkillAimDisType>() { SkillAimDisType.跨行, SkillAimDisType.is360 });
            StartCoroutine(ToolMgr.Instance.RunActionIESecond(0.2f, () =>
            {
                roleSkillListCo.NormalBulletAttack(damage, bulletGreen, new List<SkillAimDisType>() { SkillAimDisType.跨行, SkillAimDisType.is360 });
            }));
        }
        else
        {
            roleSkillListCo.NormalBulletAttack(damage, bulletGreen, new List<SkillAimDisType>() { SkillAimDisType.跨行, SkillAimDisType.is360 });
        }
    }
}

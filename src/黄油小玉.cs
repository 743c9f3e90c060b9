/*
 * A ranged role with three modes held in mode: 1 fires corn bullets, 2 fires butter bullets
 * carrying roleStatusList, and 3 enables skill 1's boom corn shot at double damage. ReleaseVoid
 * moves between modes: each skill 0 call rolls RandomBool(butterRandom) to pick mode 2 or return
 * to mode 1. It also counts repeat butter rolls in num, which skill 1 needs to enter mode 3.
 * JudgeSpecialAim allows skill 0 only in modes 1 and 2, skill 1 only in mode 3, and neither in the
 * 胆小菇之梦 game mode.
 */
using System.Collections.Generic;
using UnityEngine;

public class 黄油小玉 : RoleCo
{
    int mode;
    public Bullet bulletCorn;
    public Bullet bulletButter;
    public Bullet bulletBoomCorn;
    public List<RoleStatus> roleStatusList;
    public int butterRandom;
    /// <summary>
    /// Counts butter rolls that came while already in mode 2; any non-butter roll resets it to 0.
    /// </summary>
    int num;

    public Bullet bulletForce;
    public override void Start()
    {
        base.Start();
        roleSkillCo.skillList[0].skillCDCur = roleSkillCo.skillList[0].skillCDMax;
        mode = 1;
        roleSkillCo.curSkin = "s1";
        roleSkillCo.ChangeAllSkin("s1");
        anim.SetBool("idle2", false);
    }
    #region 释放技能

    public override void ReleaseSkill(int index)
    {
        switch (index)
        {
            case 0:
                // In mode 3, skill 0 fires nothing.
                if (mode == 1)
                {
                    Damage damage = new(gameObject, roleSkillCo.SkillJudgeDisReturnGo(index), roleAbCo.roleAb.damage, roleAbCo.roleAb.knockBack, DamageType.远程);
                    roleSkillListCo.NormalBulletAttack(damage, bulletCorn,roleSkillCo.skillList[index].skillAimDisTypeList);
                }
                else if (mode == 2)
                {
                    Damage damage = new(gameObject, roleSkillCo.SkillJudgeDisReturnGo(index), roleAbCo.roleAb.damage, roleAbCo.roleAb.knockBack, DamageType.远程,roleStatusList);
                    roleSkillListCo.NormalBulletAttack(damage, bulletButter,roleSkillCo.skillList[index].skillAimDisTypeList);
                }
                break;
            case 1:
                Damage damage2 = new(gameObject, roleSkillCo.SkillJudgeDisReturnGo(index), roleAbCo.roleAb.damage * 2, roleAbCo.roleAb.knockBack, DamageType.远程);
                // The collection initializer appends 跨行 to a copy of skill 1's aim list, so the
                // skill's own list is not changed.
                List<SkillAimDisType> _skillAimDisTypeList = new(roleSkillCo.skillList[index].skillAimDisTypeList)
                    {SkillAimDisType.跨行};
                roleSkillListCo.NormalBulletAttack(damage2, bulletBoomCorn,_skillAimDisTypeList);
                break;
        }

    }

    public override void ReleaseVoid(int index)
    {
        switch (index)
        {
            case 0:
                if (GameMgr.instance.RandomBool(butterRandom))
                {
                    anim.SetBool("idle2", false);
                    // num rises only on a butter roll made while already in mode 2. Starting from
                    // mode 1, two butter rolls in a row give num 0, then 1.
                    if (mode == 2)
                    {
                        num += 1;
                    }
                    mode = 2;
                    roleSkillCo.curSkin = "s2";
                    roleSkillCo.ChangeAllSkin("s2");
                }
                else
                {
                    anim.SetBool("idle2", false);
                    num = 0;
                    mode = 1;
                    roleSkillCo.curSkin = "s1";
                    roleSkillCo.ChangeAllSkin("s1");
                }
                break;
            case 1:
                // Mode 3 needs at least one repeat butter roll and is not re-entered while already
                // active. On entry, skill 1's skillCDCur is set to 0.
                if (num >= 1 && mode != 3)
                {
                    mode = 3;
                    roleSkillCo.curSkin = "s3";
                    roleSkillCo.ChangeAllSkin("s3");
                    // idle2 is true only in mode 3, since both skill 0 branches clear it.
                    anim.SetBool("idle2", true);
                    roleSkillCo.skillList[1].skillCDCur = 0;
                }

                break;
        }

    }
    #endregion

    #region 特殊目标判定

    public override bool JudgeSpecialAim(GameObject aim, int i)
    {
        switch (i)
        {
            case 0:
                if (GameMgr.instance.gameModeList.Contains(GameMode.胆小菇之梦))
                {
                    return false;
                }
                else
                {
                    if (mode == 1 || mode == 2)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            case 1:
                if (GameMgr.instance.gameModeList.Contains(GameMode.胆小菇之梦))
                {
                    return false;
                }
                else
                {
                    if (mode == 3)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            default:
                return true;
        }
    }
    #endregion
    #region 强制攻击

    public override void ForceAttack()
    {
        base.ForceAttack();
        Damage _damage = new(gameObject, null, roleAbCo.roleAb.damage,roleAbCo.roleAb.knockBack,DamageType.远程);
        roleSkillListCo.NormalBulletAttack(_damage,bulletForce,new(){SkillAimDisType.跨行,SkillAimDisType.is360});
    }
    #endregion
}

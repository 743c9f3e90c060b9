/*
 * A ranged role that fires two bullets, bullet1 and bullet2, per attack. Its skill 0 is disabled
 * in the 胆小菇之梦 game mode. ReturnAppointDirection reports one launch-to-target line per bullet, and
 * ForceAttack fires both bullets without a target.
 */
using System.Collections.Generic;
using UnityEngine;

public class 西部双枪女郎 : RoleCo
{
    public Bullet bullet1;
    public Bullet bullet2;
    private int bulletNum;
    public override void Start()
    {
        base.Start();
        roleSkillCo.skillList[0].skillCDCur = roleSkillCo.skillList[0].skillCDMax;
    }
    #region 释放技能

    public override void ReleaseSkill(int index)
    {
        if (index == 0)
        {
            // One Damage object is built and passed to both NormalBulletAttack calls, so both
            // bullets carry the same attacker, target and numbers.
            Damage _damage = new(gameObject, roleSkillCo.SkillJudgeDisReturnGo(index), roleAbCo.roleAb.damage,roleAbCo.roleAb.knockBack,DamageType.远程);
            roleSkillListCo.NormalBulletAttack(_damage,bullet1,roleSkillCo.skillList[index].skillAimDisTypeList);
            roleSkillListCo.NormalBulletAttack(_damage,bullet2,roleSkillCo.skillList[index].skillAimDisTypeList);
        }
    }
    #endregion

    #region 特殊目标判定

    public override bool JudgeSpecialAim(GameObject aim, int i)
    {
        if (i == 0)
        {
            if (GameMgr.instance.gameModeList.Contains(GameMode.胆小菇之梦))
            {
                return false;
            }

            return true;
        }

        return true;
    }
    #endregion


    #region 返回指定攻击方向

    public override List<(Vector3, Vector3, float)> ReturnAppointDirection(int index)
    {
        if (index == 0)
        {
            // Each tuple holds the launch point, the target point and skill 0's skillDis, in
            // bullet1 then bullet2 order.
            List<(Vector3, Vector3, float)> _v3V3List = new()
            {
                (bullet1.launchPoint.transform.position, bullet1.targetPoint.transform.position,roleSkillCo.skillList[index].skillDis),
                (bullet2.launchPoint.transform.position, bullet2.targetPoint.transform.position,roleSkillCo.skillList[index].skillDis)
            };
            return _v3V3List;
        }

        // Other indices get a single all-zero entry, so the result is never an empty list.
        List<(Vector3, Vector3,float)> _v3V3List2 = new() { (Vector3.zero, Vector3.zero, 0) };
        return _v3V3List2;
    }
    #endregion
    
    #region 强制攻击

    public override void ForceAttack()
    {
        base.ForceAttack();
        Damage _damage = new(gameObject, null, roleAbCo.roleAb.damage,roleAbCo.roleAb.knockBack,DamageType.远程);
        // The target is null and the aim types are fixed to 跨行 and is360 instead of the skill's
        // own list.
        roleSkillListCo.NormalBulletAttack(_damage,bullet1,new(){SkillAimDisType.跨行,SkillAimDisType.is360});
        roleSkillListCo.NormalBulletAttack(_damage,bullet2,new(){SkillAimDisType.跨行,SkillAimDisType.is360});
    }

    #endregion
}

/*
 * A ranged unit that fires five bullets at once. Skill 0 and ForceAttack both send one shared
 * Damage through bullet1 to bullet5. ReturnAppointDirection supplies each bullet's launch point,
 * target point and skill 0 range. Skill 0 is refused while the 胆小菇之梦 game mode is active.
 */
using System.Collections.Generic;
using UnityEngine;

public class 星光 : RoleCo
{

    /// <summary>
    /// Each bullet exposes launchPoint and targetPoint transforms, which ReturnAppointDirection
    /// reads.
    /// </summary>
    public Bullet bullet1;
    public Bullet bullet2;
    public Bullet bullet3;
    public Bullet bullet4;
    public Bullet bullet5;

    public override void Start()
    {
        base.Start();
        // Sets skill 0's current cooldown value to its maximum at start.
        roleSkillCo.skillList[0].skillCDCur = roleSkillCo.skillList[0].skillCDMax;
    }

    public override void ReleaseSkill(int index)
    {

        if (index == 0)
        {
            // The same Damage instance is passed to all five bullets, each using skill 0's aim
            // types.
            Damage damage1 = new Damage(gameObject, roleSkillCo.SkillJudgeDisReturnGo(index), roleAbCo.roleAb.damage, roleAbCo.roleAb.knockBack, DamageType.远程);
            roleSkillListCo.NormalBulletAttack(damage1, bullet1, roleSkillCo.skillList[index].skillAimDisTypeList);
            roleSkillListCo.NormalBulletAttack(damage1, bullet2, roleSkillCo.skillList[index].skillAimDisTypeList);
            roleSkillListCo.NormalBulletAttack(damage1, bullet3, roleSkillCo.skillList[index].skillAimDisTypeList);
            roleSkillListCo.NormalBulletAttack(damage1, bullet4, roleSkillCo.skillList[index].skillAimDisTypeList);
            roleSkillListCo.NormalBulletAttack(damage1, bullet5, roleSkillCo.skillList[index].skillAimDisTypeList);
        }
    }

    public override bool JudgeSpecialAim(GameObject aim, int i)
    {
        if (i == 0)
        {
            // Checks the active game mode list, not the target.
            if (GameMgr.instance.gameModeList.Contains(GameMode.胆小菇之梦))
            {
                return false;
            }

            return true;
        }

        return true;
    }

    public override List<(Vector3, Vector3, float)> ReturnAppointDirection(int index)
    {

        if (index == 0)
        {
            // One entry per bullet, built from the transforms' current world positions, all with
            // skill 0's range.
            return new List<(Vector3, Vector3, float)>()
        {
           (bullet1.launchPoint.transform.position,bullet1.targetPoint.transform.position,roleSkillCo.skillList[index].skillDis),
           (bullet2.launchPoint.transform.position,bullet2.targetPoint.transform.position,roleSkillCo.skillList[index].skillDis),
           (bullet3.launchPoint.transform.position,bullet3.targetPoint.transform.position,roleSkillCo.skillList[index].skillDis),
           (bullet4.launchPoint.transform.position,bullet4.targetPoint.transform.position,roleSkillCo.skillList[index].skillDis),
           (bullet5.launchPoint.transform.position,bullet5.targetPoint.transform.position,roleSkillCo.skillList[index].skillDis),
        };
        }
        else
        {
            // Any other index yields a single all-zero entry.
            return new List<(Vector3, Vector3, float)>() { (Vector3.zero, Vector3.zero, 0) };
        }
    }

    public override void ForceAttack()
    {
        base.ForceAttack();
        // Fires with a null target, forcing the aim types 指定方向, 跨行 and is360 on every bullet
        // instead of the skill's own list.
        Damage damage1 = new Damage(gameObject, null, roleAbCo.roleAb.damage, roleAbCo.roleAb.knockBack, DamageType.远程);
        roleSkillListCo.NormalBulletAttack(damage1, bullet1, new List<SkillAimDisType>() { SkillAimDisType.指定方向, SkillAimDisType.跨行, SkillAimDisType.is360 });
        roleSkillListCo.NormalBulletAttack(damage1, bullet2, new List<SkillAimDisType>() { SkillAimDisType.指定方向, SkillAimDisType.跨行, SkillAimDisType.is360 });
        roleSkillListCo.NormalBulletAttack(damage1, bullet3, new List<SkillAimDisType>() { SkillAimDisType.指定方向, SkillAimDisType.跨行, SkillAimDisType.is360 });
        roleSkillListCo.NormalBulletAttack(damage1, bullet4, new List<SkillAimDisType>() { SkillAimDisType.指定方向, SkillAimDisType.跨行, SkillAimDisType.is360 });
        roleSkillListCo.NormalBulletAttack(damage1, bullet5, new List<SkillAimDisType>() { SkillAimDisType.指定方向, SkillAimDisType.跨行, SkillAimDisType.is360 });
    }
}

/*
 * A role whose skills toggle the animator's "idle2" flag: skill 0 fires a bullet at the current
 * target, skill 1 sets idle2, and skills 2 and 3 clear it. JudgeSpecialAim gates these so that
 * skill 0 works only outside idle2. Skill 1 can enter idle2 when a nearby target is found, and
 * skill 2 can leave it when no such target remains.
 */
using UnityEngine;

public class 胆小蘑菇头 : RoleCo
{
    public Bullet bullet;
    public override void Start()
    {
        base.Start();
        if (GameMgr.instance.gameModeList.Contains(GameMode.胆小菇之梦))
        {
            // In the 胆小菇之梦 game mode, skill 0's aim types are replaced by the single 无视目标 entry.
            roleSkillCo.skillList[0].skillAimDisTypeList = new(){ SkillAimDisType.无视目标};
        }
    }
    #region 释放技能

    public override void ReleaseSkill(int i)
    {
        switch (i)
        {
            case 0:
                Damage damage = new(gameObject, roleSkillCo.SkillJudgeDisReturnGo(i), roleAbCo.roleAb.damage,
                    roleAbCo.roleAb.knockBack, DamageType.远程);
                roleSkillListCo.NormalBulletAttack(damage, bullet,roleSkillCo.skillList[i].skillAimDisTypeList);
                break;
            case 1:
                anim.SetBool("idle2", true);
                break;
            case 2:
                anim.SetBool("idle2", false);
                break;
            case 3:
                anim.SetBool("idle2",false);
                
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
                if (anim.GetBool("idle2"))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            case 1:
                SpecialConditions _specialConditions = new();
                _specialConditions.find360 = true;
                _specialConditions.findOtherRow = true;
                _specialConditions.findFly = true;
                _specialConditions.findPlane = true;
                _specialConditions.findGround = true;
                GameObject _aim = roleMoveCo.FindNearestAim(gameObject, _specialConditions);
                // True only when not yet in idle2 and a target lies closer than skill 1's skillDis
                // and at most one row away. With skillDis 3, a target 2.5 away in the next row
                // qualifies.
                if (!anim.GetBool("idle2") &&
                    _aim && Vector3.Distance(transform.position, _aim.transform.position) < roleSkillCo.skillList[1].skillDis &&
                    GridMgr.instance.GetGridListRowDis(_aim.GetComponent<RoleCo>().roleMoveCo.gridList,roleMoveCo.gridList) <= 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            case 2:
                // Case 2 repeats the same all-flags search as case 1, so both cases judge the same
                // nearest target.
                SpecialConditions _specialConditions2 = new();
                _specialConditions2.find360 = true;
                _specialConditions2.findOtherRow = true;
                _specialConditions2.findFly = true;
                _specialConditions2.findPlane = true;
                _specialConditions2.findGround = true;
                GameObject _aim2 = roleMoveCo.FindNearestAim(gameObject, _specialConditions2);
                if (anim.GetBool("idle2"))
                {
                    // This is the exact negation of the case 1 range test and also uses skill 1's
                    // skillDis. With skillDis 3, a target exactly 3.0 away, a target two rows off,
                    // or no target at all lets idle2 be cleared.
                    if (!_aim2 ||
                        Vector3.Distance(transform.position, _aim2.transform.position) >= roleSkillCo.skillList[1].skillDis ||
                        GridMgr.instance.GetGridListRowDis(_aim2.GetComponent<RoleCo>().roleMoveCo.gridList,roleMoveCo.gridList) > 1)
                    {
                        return true;
                    }
                }
                return false;
            default:
                return true;
        }
    }
    #endregion
}

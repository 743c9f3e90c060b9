/*
 * A ranged unit with two skins. In s1 only skill 0 is usable: a damaging shot from bullet1. After
 * ReleaseVoid(2) switches to s2, skill 1 also fires bullet2 with zero damage, carrying
 * roleStatusList. ReBornVoid marks the unit dead, and ReleaseVoid(3) restores full hp and clears
 * isDead.
 */
using System.Collections.Generic;
using UnityEngine;

public class 梦之天使 : RoleCo
{
    public Bullet bullet1;
    public Bullet bullet2;
    /// <summary>
    /// Statuses attached to the zero-damage Damage that skill 1 sends.
    /// </summary>
    public List<RoleStatus> roleStatusList;

    public override void Start()
    {
        base.Start();
        roleSkillCo.curSkin = "s1";
        roleSkillCo.ChangeAllSkin("s1");
    }

    public override void ReleaseSkill(int index)
    {
        switch (index)
        {
            case 0:
                Damage damage1 = new Damage(gameObject, roleSkillCo.SkillJudgeDisReturnGo(index), roleAbCo.roleAb.damage, roleAbCo.roleAb.knockBack, DamageType.远程);
                roleSkillListCo.NormalBulletAttack(damage1, bullet1, roleSkillCo.skillList[index].skillAimDisTypeList);
                break;

            case 1:
                // Damage is 0, so this shot delivers only knockback and the statuses.
                Damage damage2 = new Damage(gameObject, roleSkillCo.SkillJudgeDisReturnGo(index), 0, roleAbCo.roleAb.knockBack, DamageType.远程, roleStatusList);
                roleSkillListCo.NormalBulletAttack(damage2, bullet2, roleSkillCo.skillList[index].skillAimDisTypeList);
                break;
        }
    }

    public override bool JudgeSpecialAim(GameObject aim, int i)
    {
        if (i == 1)
        {
            if (roleSkillCo.curSkin == "s2")
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        return true;
    }

    public override void ReBornVoid()
    {
        anim.SetBool("die", true);
        // Sets isDead without touching hp; ReleaseVoid(3) later resets hp to hpMax.
        roleAbCo.isDead = true;
    }

    public override void ReleaseVoid(int i)
    {

        switch (i)
        {
            default:
                break;
            case 0:
                // Only in skin s1, this clears the die flag and plays fight3, returning before the
                // switch ends.
                if (roleSkillCo.curSkin == "s1")
                {
                    anim.SetBool("die", false);
                    anim.Play("fight3");
                    return;
                }
                break;
            case 1:

                break;

            case 2:
                roleSkillCo.curSkin = "s2";
                roleSkillCo.ChangeAllSkin("s2");
                break;

            case 3:

                roleAbCo.roleAb.hp = roleAbCo.roleAb.hpMax;
                roleAbCo.isDead = false;
                break;


        }
    }
}

/*
 * A melee unit with a single-target hit and two area hits. Skill 1 searches around the unit
 * itself. Skill 2 searches around the vfx object's position but still uses skill 1's range. Both
 * area skills damage every enemy found, spawn the vfx, and play the heavy-hit sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class 幽魂 : RoleCo
{
    /// <summary>
    /// Serves both as the effect that is spawned and, for skill 2, as the centre point of the enemy
    /// search.
    /// </summary>
    public GameObject vfx;
    public override void Start()
    {
        base.Start();
    }

    public override void ReleaseSkill(int i)
    {
        switch (i)
        {
            case 0:
                Damage damage1 = new Damage(gameObject, roleSkillCo.SkillJudgeDisReturnGo(i), roleAbCo.roleAb.damage, roleAbCo.roleAb.knockBack, DamageType.近战);
                roleSkillListCo.NormalAttack(damage1);
                break;

            case 1:
                // find360 and findOtherRow widen the search to every direction and to other rows.
                SpecialConditions sepcialList1 = new SpecialConditions();
                sepcialList1.find360 = true;
                sepcialList1.findOtherRow = true;
                List<GameObject> gos1 = roleMoveCo.FindNearestAim(transform.position, "enemy", roleSkillCo.skillList[1].skillDis, sepcialList1);
                List<Damage> damageList1 = new List<Damage>();
                // Builds one full-damage melee Damage per target found. With no targets, AOEAttack
                // receives an empty list.
                for (int j = 0; j < gos1.Count; j++)
                {
                    Damage damage2 = new Damage(gameObject, gos1[j], roleAbCo.roleAb.damage, roleAbCo.roleAb.knockBack, DamageType.近战);
                    damageList1.Add(damage2);
                }
                roleSkillListCo.AOEAttack(damageList1);
                FightMgr.Instance.GenGoAndLaterDestroy(vfx, transform.position, 1);
                AudioMgr.Instance.PlayAudio(AudioType.重击);
                break;

            case 2:
                SpecialConditions sepcialList2 = new SpecialConditions();
                sepcialList2.find360 = true;
                sepcialList2.findOtherRow = true;
                // Searches around the vfx object's position instead of the unit's, with
                // skillList[1].skillDis as the radius.
                List<GameObject> gos2 = roleMoveCo.FindNearestAim(vfx.transform.position, "enemy", roleSkillCo.skillList[1].skillDis, sepcialList2);
                List<Damage> damageList2 = new List<Damage>();
                for (int j = 0; j < gos2.Count; j++)
                {
                    Damage damage2 = new Damage(gameObject, gos2[j], roleAbCo.roleAb.damage, roleAbCo.roleAb.knockBack, DamageType.近战);
                    damageList2.Add(damage2);
                }
                roleSkillListCo.AOEAttack(damageList2);
                FightMgr.Instance.GenGoAndLaterDestroy(vfx, vfx.transform.position, 1);
                AudioMgr.Instance.PlayAudio(AudioType.重击);
                break;

        }
    }

}

/*
 * A melee unit that toggles between two skills through the animator's idle2 flag. A hit from skill
 * 0 that leaves its target with hp at or below zero sets idle2. That blocks skill 0 and allows
 * skill 1, and skill 1 only clears idle2 to swap back.
 */
using UnityEngine;

public class 大嘴公主 : RoleCo
{
    Color color;

    public override void Start()
    {
        base.Start();
        // Sets skill 0's current cooldown value equal to its maximum when the unit starts.
        roleSkillCo.skillList[0].skillCDCur = roleSkillCo.skillList[0].skillCDMax;
    }

    public override void ReleaseSkill(int i)
    {

        switch (i)
        {
            case 0:
                Damage damage1 = new Damage(gameObject, roleSkillCo.SkillJudgeDisReturnGo(i), roleAbCo.roleAb.damage, roleAbCo.roleAb.knockBack, DamageType.近战);
                roleSkillListCo.NormalAttack(damage1);
                // The hp check happens after NormalAttack, so it sees the target's health after
                // this hit. A null aim falls to the else branch and plays fight2.
                if (damage1.aim && damage1.aim.GetComponent<RoleCo>().roleAbCo.roleAb.hp <= 0)
                {
                    anim.SetBool("idle2", true);
                }
                else
                {
                    anim.Play("fight2");
                }
                // Resets skill 1's current cooldown to 0 after every skill 0 release, whichever
                // branch ran.
                roleSkillCo.skillList[1].skillCDCur = 0;
                break;

            case 1:
                // Clearing idle2 makes JudgeSpecialAim allow skill 0 again and refuse skill 1.
                anim.SetBool("idle2", false);
                break;
        }

    }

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
                if (anim.GetBool("idle2"))
                {
                    return true;
                }
                else
                {
                    return false;
                }

            default:
                return true;
        }
    }
}

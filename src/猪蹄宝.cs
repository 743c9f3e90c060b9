/*
 * A melee unit with two modes held in mode. Mode 1 starts with extra speed and allows only skill
 * 0. Skill 0 hits with 2 extra knockback, then switches to mode 2, which sets speed to 0.8 and
 * allows only skill 1, a plain bite. Nothing shown switches back.
 */
using UnityEngine;

public class 猪蹄宝 : RoleCo
{
    /// <summary>
    /// 1 or 2; JudgeSpecialAim reads it to allow exactly one of skills 0 and 1.
    /// </summary>
    public int mode;
    public override void Start()
    {
        base.Start();
        mode = 1;
        anim.SetBool("idle2", false);
        anim.SetBool("die2", true);
        anim.SetBool("run2", true);
        // Raises the base speed by 2 and copies it to the live speed. A base of 1 becomes 3.
        roleAbCo.roleAbInit.speed += 2;
        roleAbCo.roleAb.speed = roleAbCo.roleAbInit.speed;
    }

    public override void ReleaseSkill(int i)
    {

        switch (i)
        {
            case 0:
                Damage damage1 = new Damage(gameObject, roleSkillCo.SkillJudgeDisReturnGo(i), roleAbCo.roleAb.damage, roleAbCo.roleAb.knockBack + 2, DamageType.近战);
                roleSkillListCo.NormalAttack(damage1);
                mode = 2;
                anim.SetBool("idle2", true);
                anim.SetBool("die2", false);
                anim.SetBool("run2", false);
                // Overwrites base and live speed with a fixed 0.8, regardless of the +2 applied in
                // Start.
                roleAbCo.roleAbInit.speed = 0.8f;
                roleAbCo.roleAb.speed = roleAbCo.roleAbInit.speed;
                AudioMgr.Instance.PlayAudio(AudioType.近战啃咬);
                break;
            case 1:
                Damage damage2 = new Damage(gameObject, roleSkillCo.SkillJudgeDisReturnGo(i), roleAbCo.roleAb.damage, roleAbCo.roleAb.knockBack, DamageType.近战);
                roleSkillListCo.NormalAttack(damage2);
                AudioMgr.Instance.PlayAudio(AudioType.近战啃咬);
                break;

        }


    }

    public override bool JudgeSpecialAim(GameObject aim, int i)
    {

        switch (i)
        {
            case 0:
                if (mode == 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }

            case 1:
                if (mode == 2)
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

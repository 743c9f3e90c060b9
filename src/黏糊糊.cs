/*
 * A melee role whose skill 0 hits the current target with its own damage and knockback and plays
 * the 近战啃咬 sound; Start sets skill 0's skillCDCur to skillCDMax.
 */
using UnityEngine;

public class 黏糊糊 : RoleCo
{
    public override void Start()
    {
        base.Start();
        roleSkillCo.skillList[0].skillCDCur = roleSkillCo.skillList[0].skillCDMax;
    }
    #region 释放技能

    public override void ReleaseSkill(int i)
    {
        if (i == 0)
        {
            Damage _damage = new(gameObject, roleSkillCo.SkillJudgeDisReturnGo(i), roleAbCo.roleAb.damage, roleAbCo.roleAb.knockBack,DamageType.近战);
            roleSkillListCo.NormalAttack(_damage);
            AudioMgr.Instance.PlayAudio(AudioType.近战啃咬);
        }
    }

    #endregion
}

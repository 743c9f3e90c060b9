/*
 * A ranged role with one attack. Skill 0 fires the bullet prefab at the target found by the
 * distance check, using current damage and knockback and no statuses. Start fills the attack
 * cooldown so the first shot is ready at once.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using TMPro;
using Random = UnityEngine.Random;

public class 卷心菜灵: RoleCo
{
    public Bullet bullet;//子弹

    // 相对独特的内容写在这

    // 在Start中添加东西
    public override void Start()
    {
        base.Start();
        roleSkillCo.skillList[0].skillCDCur = roleSkillCo.skillList[0].skillCDMax;//0技能为攻击
    }

    // 添加发射技能的具体内容
    public override void ReleaseSkill(int index)
    {
        switch (index)
        {
            case 0://攻击
                Damage damage0 = new Damage(gameObject, roleSkillCo.SkillJudgeDisReturnGo(index), roleAbCo.roleAb.damage, roleAbCo.roleAb.knockBack, DamageType.远程);
                roleSkillListCo.NormalBulletAttack(damage0, bullet, roleSkillCo.skillList[index].skillAimDisTypeList);
                break;
        }
    }
}

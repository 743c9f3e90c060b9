/*
 * A melee zombie that bites with skill 0, while skills 1 and 2 attack through its weapon
 * controller. JudgeSpecialAim gates those two skills by weapon type, and EquipWeapon binds them to
 * the equipped weapon.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using TMPro;
using Random = UnityEngine.Random;

public class 僵尸: RoleCo
{
    // 相对独特的内容写在这

    // 在Start中添加东西
    public override void Start()
    {
        base.Start();
        // Filling the attack cooldown makes the first bite ready as soon as the zombie starts.
        roleSkillCo.skillList[0].skillCDCur = roleSkillCo.skillList[0].skillCDMax;//0技能为攻击
        
    }

    // 添加发射技能的具体内容
    public override void ReleaseSkill(int i)
    {
        switch (i)
        {
            case 0://攻击
                // The target comes from the skill's distance check, and damage and knockback come
                // from the current ability values.
                Damage damage0 = new Damage(gameObject, roleSkillCo.SkillJudgeDisReturnGo(i), roleAbCo.roleAb.damage, roleAbCo.roleAb.knockBack, DamageType.近战);
                roleSkillListCo.NormalAttack(damage0);
                AudioMgr.Instance.PlayAudio(AudioType.近战啃咬);
                break;

            case 1:
                roleWeaponCo.WeaponAttack();
                break;

            case 2:
                roleWeaponCo.WeaponAttack();
                break;
        }
    }

    // 添加判定技能aim是否合适的内容
    public override bool JudgeSpecialAim(GameObject aim, int i)
    {
        switch (i)
        {
            // Skill 1 needs the melee weapon check to pass and skill 2 the ranged one. Other
            // indices always pass.
            case 1://攻击
                return roleWeaponCo.JudgeSpecialAimWeapon(WeaponType.近战);
            case 2://攻击
                return roleWeaponCo.JudgeSpecialAimWeapon(WeaponType.远程);
            default:
                return true;
        }
    }

    public override void EquipWeapon(RoleWeaponBody roleWeaponBody)
    {
        base.EquipWeapon(roleWeaponBody);
        // The equipped weapon takes over skills 1 and 2, the same indices ReleaseSkill sends to
        // WeaponAttack.
        roleWeaponCo.EquipWeaponChangeSkill(roleWeaponBody, 1, 2);
    }
}
